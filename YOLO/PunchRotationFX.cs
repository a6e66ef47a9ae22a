/*
 * Punches a target Transform's rotation with DOTween, swinging it by the punch angles and back,
 * and can play a one-shot clip on start. It follows the same cache, spawn and stop pattern as the
 * position punch, with the short Play overloads filling gaps from serialized values before
 * reaching the full overload, but the rotation tween takes no snapping flag.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace YOLO
{
	public class PunchRotationFX : MonoBehaviour, ICacheableComponent, ILabelledComponent, IEntityComponent
	{
		[SerializeField, DisableInPlayMode, Label] private string label;
		[SerializeField, DisableInPlayMode, MandatoryReference] private Transform target;
		
		[Header("Play behaviour")]
		[SerializeField] private Vector3 punch = Vector3.one * 90f;
		[SerializeField] private float duration = 1.0f;
		[SerializeField] private int vibrato = 1;
		[SerializeField] private float elasticity = 10;
		[SerializeField] private Ease ease;
		[SerializeField] private float delay;

		[Header("Stop behaviour")]
		[SerializeField] private TweenerStopBehavior type;

		[Header("Audio")]
		[SerializeField] private AudioClip audioClip;
		[SerializeField] private AudioSource audioSource;

		private Tweener tweener;

		public string Label => label;

		private void Awake()
		{
			if (audioSource == null)
			{
				audioSource = GetComponent<AudioSource>();
			}
		}

		public void AfterSpawn() { }

		public void Play(Action onCompleteCallback = null)
		{
			Play(punch, duration, vibrato, elasticity, onCompleteCallback);
		}

		public void Play(Vector3 customPunch, float customDuration, Action onCompleteCallback = null)
		{
			Play(customPunch, customDuration, vibrato, elasticity, onCompleteCallback);
		}

		public void Play(Vector3 customPunch, float customDuration, int customVibrato, float customElasticity, Action onCompleteCallback = null)
		{
			// A second Play while a punch is running is ignored,
			// callback included.
			if (tweener == null || !tweener.IsActive())
			{
				// Ease and delay come from the serialized fields on every call; only punch,
				// duration, vibrato and elasticity can be overridden per Play.
				tweener = target.transform.DOPunchRotation(customPunch, customDuration, customVibrato, customElasticity).SetEase(ease).SetDelay(delay);

				if (onCompleteCallback != null)
				{
					tweener.OnComplete(() => onCompleteCallback());
				}
				
				if (audioSource != null && audioClip != null)
				{
					audioSource.PlayOneShot(audioClip);
				}
			}
		}

		public void Stop()
		{
			if (tweener != null)
			{
				// With complete set to true, OnComplete fires and the rotation settles back to its
				// start.
				tweener.Kill(type == TweenerStopBehavior.CompleteAndInvokeCallbacks);
				// Clearing the reference lets the next Play start a new tween without consulting
				// the killed one.
				tweener = null;
				
				if (audioSource != null && audioClip != null)
				{
					audioSource.Stop();
				}
			}
		}

		public void BeforeUnspawn()
		{
			Stop();
		}
	}
}
