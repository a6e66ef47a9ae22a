/*
 * Finds the nearest GameObject, or the nearest one with a given component, whose collider lies on
 * the chosen layers within a radius of this object. Both searches run a physics overlap sphere,
 * compare squared distances to avoid square roots, and filter candidates through IsEligible. The
 * last radius used is kept only to draw the gizmo.
 */
using UnityEngine;

namespace YOLO
{
	public class Radar : MonoBehaviour, ICacheableComponent
	{
		[SerializeField] private float defaultRadius = 10;
		[SerializeField] private LayerMask layers;
		[SerializeField] private bool excludeSelf = true;
		[SerializeField] private bool activeInHierarchyOnly = true;

		private float lastRadius;

		public GameObject TryGetNearest()
		{
			return TryGetNearest(defaultRadius);
		}

		public GameObject TryGetNearest(float radius)
		{
			Collider[] colliders = OverlapSphere(radius);
			
			if (colliders.Length == 0)
			{
				return null;
			}

			float nearestDistance = float.MaxValue;
			GameObject nearestGameObject = null;

			for (int i = 0; i < colliders.Length; i++)
			{
				// Distance is taken to the collider's transform position, not to its surface. With
				// colliders 3 and 2 units away, the squares are 9 and 4, so the second wins; on
				// equal distances the earlier collider stays.
				float candidateDistance = (colliders[i].transform.position - transform.position).sqrMagnitude;

				if (candidateDistance < nearestDistance)
				{
					GameObject candidateGameObject = colliders[i].gameObject;

					if (IsEligible(candidateGameObject))
					{
						nearestGameObject = candidateGameObject;
						nearestDistance = candidateDistance;
					}
				}
			}

			return nearestGameObject;
		}

		public T TryGetNearest<T>() where T : Component
		{
			return TryGetNearest<T>(defaultRadius);
		}

		public T TryGetNearest<T>(float radius) where T : Component
		{
			Collider[] colliders = OverlapSphere(radius);
			
			if (colliders.Length == 0)
			{
				return default;
			}

			float nearestDistance = float.MaxValue;
			T nearestComponent = default;

			for (int i = 0; i < colliders.Length; i++)
			{
				float candidateDistance = (colliders[i].transform.position - transform.position).sqrMagnitude;

				if (candidateDistance < nearestDistance)
				{
					GameObject candidateGameObject = colliders[i].gameObject;

					if (IsEligible(candidateGameObject))
					{
						// GetComponent looks only on the collider's own GameObject, so if the
						// component sits on a parent or child, that collider is skipped.
						T candidateComponent = candidateGameObject.GetComponent<T>();

						if (candidateComponent != null)
						{
							nearestComponent = candidateComponent;
							nearestDistance = candidateDistance;
						}
					}
				}
			}

			return nearestComponent;
		}

		private Collider[] OverlapSphere(float radius)
		{
			lastRadius = radius;
			return Physics.OverlapSphere(transform.position, radius, layers);
		}

		private bool IsEligible(GameObject candidateGameObject)
		{
			// Only a collider on this same GameObject is excluded; one on a child still counts.
			if (candidateGameObject == gameObject && excludeSelf)
			{
				return false;
			}

			if (!candidateGameObject.activeInHierarchy && activeInHierarchyOnly)
			{
				return false;
			}

			return true;
		}

		private void OnDrawGizmos()
		{
			// The sphere has radius zero until a search has run.
			Gizmos.DrawWireSphere(transform.position, lastRadius);
		}
	}
}
