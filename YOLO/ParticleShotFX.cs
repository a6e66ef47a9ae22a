/*
 * Fires a ParticleSystem with a one-shot sound and can report when all its particles have died.
 * With makeOrphan set, Awake records the parent and local position, and Play detaches the effect
 * so it stays where it fired while the parent moves. AfterSpawn then puts it back under that
 * parent at that position.
 */
using System;
using System.Collections;
using UnityEngine;

namespace YOLO
{
	[RequireComponent(typeof(ParticleSystem))]
	public class ParticleShotFX : MonoBehaviour, ICacheableComponent, ILabelledComponent, IEntityComponent
	{
		[SerializeField, DisableInPlayMode, Label] private string label;
		
		[Header("Play behaviour")]
		[SerializeField, DisableInPlayMode] private bool makeOrphan;
		
		[Header("Stop behaviour")]
		[SerializeField] private bool stopChildren = true;
		[SerializeField] private ParticleSystemStopBehavior stopBehaviour;

		[Header("Audio")] 
		[SerializeField] private AudioClip audioClip;
		[SerializeField] private AudioSource audioSource;
		
		private ParticleSystem particles;
		private Transform makeOrphanDefaultParent;
		private Vector3 makeOrphanDefaultLocalPosition;
		
		private void Awake()
		{
			particles = GetComponent<ParticleSystem>();
	
			if (makeOrphan)
			{
				makeOrphanDefaultParent = gameObject.transform.parent;
				makeOrphanDefaultLocalPosition = transform.localPosition;
			}
			
			if (audioSource == null)
			{
				audioSource = GetComponent<AudioSource>();
			}
		}

		public string Label => label;

		public void AfterSpawn()
		{
			if (makeOrphan)
			{
				transform.parent = makeOrphanDefaultParent;
				transform.localPosition = makeOrphanDefaultLocalPosition;
			}
		}

		public void Play(Action onCompleteCallback = null) 
		{
			if (makeOrphan)
			{
				// Setting parent to null keeps the current world position.
				transform.parent = null;
			}
			
			particles.Play();

			if (audioSource != null && audioClip != null)
			{
				audioSource.PlayOneShot(audioClip);
			}
			
			if (onCompleteCallback != null)
			{
				// Each call with a callback starts its own waiter. Stop ends them all, so no
				// callback runs after Stop.
				StartCoroutine(WaitForEnding());

				IEnumerator WaitForEnding()
				{
					// IsAlive also counts child systems, so the wait lasts until they finish too.
					yield return new WaitWhile(() => particles.IsAlive());
					onCompleteCallback?.Invoke();
				}
			}
		}

		public void Stop()
		{
			StopAllCoroutines();
			particles.Stop(stopChildren, stopBehaviour);

			// The sound is cut only when particles are cleared; with StopEmitting the one-shot
			// keeps playing while the particles fade.
			if (audioSource != null && audioClip != null && stopBehaviour == ParticleSystemStopBehavior.StopEmittingAndClear)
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
