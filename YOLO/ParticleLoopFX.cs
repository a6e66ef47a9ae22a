/*
 * Runs the ParticleSystem on this GameObject together with a looping sound, and stops both on
 * request or on unspawn. Awake fetches the particle system, so it must run before Play or Stop.
 */
using UnityEngine;

namespace YOLO
{
	[RequireComponent(typeof(ParticleSystem))]
	public class ParticleLoopFX : MonoBehaviour, ICacheableComponent, ILabelledComponent, IEntityComponent
	{
		[SerializeField, DisableInPlayMode, Label] private string label;

		[Header("Stop behaviour")] 
		[SerializeField] private bool stopChildren = true;
		[SerializeField] private ParticleSystemStopBehavior stopBehaviour;

		[Header("Audio")] 
		[SerializeField] private AudioClip audioClip;
		[SerializeField] private AudioSource audioSource;
		
		private ParticleSystem particles;

		private void Awake()
		{
			particles = GetComponent<ParticleSystem>();

			if (audioSource == null)
			{
				audioSource = GetComponent<AudioSource>();
			}
		}
		
		public string Label => label;
		
		public void AfterSpawn() { }

		public void Play()
		{
			particles.Play();
			
			if (audioSource != null && audioClip != null)
			{
				// Replaces the source's clip and loop setting, and calling Play again restarts the
				// sound from the start.
				audioSource.loop = true;
				audioSource.clip = audioClip;
				audioSource.Play();
			}
		}

		public void Stop()
		{
			StopAllCoroutines();
			// stopChildren decides whether child systems stop too, and stopBehaviour whether live
			// particles are cleared or left to fade.
			particles.Stop(stopChildren, stopBehaviour);
			
			if (audioSource != null && audioClip != null)
			{
				audioSource.Stop();
			}
		}

		public void BeforeUnspawn()
		{
			Stop();
		}
	}
}
