/*
 * Plays one audio clip as a one-shot on an AudioSource, with an optional volume scale from
 * randomVolumeRange, and stops that source when the owner is unspawned.
 */
using System;
using UnityEngine;

namespace YOLO
{
	public class AudioShotFX : MonoBehaviour, ICacheableComponent, ILabelledComponent, IEntityComponent
	{
		[SerializeField, DisableInPlayMode, Label] private string label;
		
		[Header("Play behaviour")]
		[SerializeField] private AudioClip audioClip;
		[SerializeField] private AudioSource audioSource;
		[SerializeField] private bool randomVolume;
		[SerializeField] private FloatRange randomVolumeRange;

		private void Awake()
		{
			// Uses an AudioSource on the same GameObject only when none was assigned. If neither
			// exists, Play and Stop skip the sound.
			if (audioSource == null)
			{
				audioSource = GetComponent<AudioSource>();
			}
		}

		public string Label => label;

		public void AfterSpawn() { }
		
		public void Play(Action onCompleteCallback = null)
		{
			if (audioSource != null)
			{
				if (randomVolume)
				{
					audioSource.PlayOneShot(audioClip, randomVolumeRange.FuzzyValue);
				}
				else
				{
					audioSource.PlayOneShot(audioClip);
				}
			}

			// Runs as soon as the one-shot starts, not when the clip ends, and it also runs when
			// there is no source.
			onCompleteCallback?.Invoke();
		}

		public void Stop()
		{
			if (audioSource != null)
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
