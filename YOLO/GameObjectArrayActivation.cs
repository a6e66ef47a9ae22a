/*
 * Gives every GameObject in elements the same active state, in array order, under a label. An
 * empty array does nothing, and a null entry stops the loop with an exception.
 */
using UnityEngine;

namespace YOLO
{
	public class GameObjectArrayActivation : MonoBehaviour, ICacheableComponent, ILabelledComponent
	{
		[SerializeField] private string label;
		[SerializeField] private GameObject[] elements;

		public string Label => label;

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
			for (int i = 0; i < elements.Length; i++)
			{
				elements[i].SetActive(activation);
			}
		}
	}
}
