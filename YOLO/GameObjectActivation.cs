/*
 * Turns its own GameObject on and off under a label. IsActivated reads activeInHierarchy, so it
 * stays false after Activate while a parent is inactive.
 */
using UnityEngine;

namespace YOLO
{
	public class GameObjectActivation : MonoBehaviour, ICacheableComponent, ILabelledComponent
	{
		[SerializeField] private string label;

		public string Label => label;

		public bool IsActivated => gameObject.activeInHierarchy;

		public void Activate()
		{
			SetActivation(true);
		}
		
		public void Deactivate()
		{
			SetActivation(false);
		}

		public void SetActivation(bool activation)
		{
			gameObject.SetActive(activation);
		}
	}
}
