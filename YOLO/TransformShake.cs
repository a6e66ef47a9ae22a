/*
 * Jitters this Transform's local position around zero with Perlin noise scaled by shakeLevel.
 * Increase and Decrease adjust that level within 0 to maxShake, and Update lowers it by
 * recoverySpeed per second.
 */
using UnityEngine;

namespace YOLO
{
	public class TransformShake : MonoBehaviour, ICacheableComponent
	{
		[SerializeField] private float shakeLevel = 0.1f;
		[SerializeField] private float shakeIncrement = 0.1f;
		[SerializeField] private float shakeFrequency = 25;
		[SerializeField] private float maxShake = 1;
		[SerializeField] private float recoverySpeed = 0.5f;

		private float seed;
		
		private void Awake()
		{
			seed = Random.value;
		}

		private void Update()
		{
			float PseudoRandomValue(float variation)
			{
				// Noise in roughly 0..1 is mapped to -1..1. seed picks a separate row for each
				// instance, and variation keeps the x and y rows apart.
				return Mathf.PerlinNoise(seed + variation, Time.time * shakeFrequency) * 2 - 1;
			}
			
			if (shakeLevel > 0)
			{
				transform.localPosition = new Vector3(PseudoRandomValue(0), PseudoRandomValue(1), 0) * shakeLevel;
				// With the defaults, a level of 0.1 that drops by 0.5 per second reaches zero in
				// 0.2 s. After that Update stops writing the position and leaves the last offset
				// in place until Stop.
				shakeLevel = Mathf.Clamp(shakeLevel - recoverySpeed * Time.deltaTime, 0, maxShake);
			}
		}

		public void Increase(float shakeIncrementScale = 1.0f)
		{
			Increase(shakeIncrement, shakeIncrementScale);
		}
		
		private void Increase(float shakeIncrement, float shakeIncrementScale)
		{
			shakeLevel += shakeIncrement * shakeIncrementScale;
			shakeLevel = Mathf.Clamp(shakeLevel, 0, maxShake);
		}

		public void Decrease()
		{
			Decrease(shakeIncrement);
		}

		public void Decrease(float amount)
		{
			shakeLevel -= amount;
			shakeLevel = Mathf.Clamp(shakeLevel, 0, maxShake);
		}
		
		public void Stop()
		{
			shakeLevel = 0;
			transform.localPosition = Vector3.zero;
		}
	}
}
