/*
 * Tweens a target Transform's local position with DOTween, plays an optional one-shot sound when
 * the move starts, and stops the tween on unspawn. The tweener field holds the running move. The
 * Play overloads skip while that move is active, and Stop kills it, either leaving the target
 * where it is or completing it with callbacks, depending on the stop setting.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace YOLO
{
	public class LocalMoveFX : MonoBehaviour, ICacheableComponent, ILabelledComponent, IEntityComponent
	{
		[SerializeField, DisableInPlayMode, Label] private string label;
		[SerializeField, DisableInPlayMode, MandatoryReference] private Transform target;
		
		[Header("Play behaviour")]
		[SerializeField] private Vector3 endValue = Vector3.one;
		[SerializeField] private float duration = 1.0f;
		[SerializeField] private bool snapping;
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
			Play(endValue, duration, snapping, onCompleteCallback);
		}

		public void Play(Vector3 customEndValue, float customDuration, Action onCompleteCallback = null)
		{
			Play(customEndValue, customDuration, snapping, onCompleteCallback);
		}

		public void Play(Vector3 customEndValue, float customDuration, bool customSnapping, Action onCompleteCallback = null)
		{
			// While a tween is live, further Play calls do nothing, even their callbacks. Once it
			// has finished or been stopped, Play starts a new one.
			if (tweener == null || !tweener.IsActive())
			{
				// The delay holds back only the movement; the sound below starts right away.
				tweener = target.transform.DOLocalMove(customEndValue, customDuration, customSnapping).SetEase(ease).SetDelay(delay);

				if (onCompleteCallback != null)
				{
					// With CompleteAndInvokeCallbacks, a later Stop also runs this callback, while
					// a plain kill drops it.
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
				// Kill(true) moves the target to the end value before the tween is removed.
				tweener.Kill(type == TweenerStopBehavior.CompleteAndInvokeCallbacks);
				tweener = null;
				
				// AudioSource.Stop halts the whole source, not only this clip. None of this runs
				// if an earlier Stop has already cleared tweener.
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
