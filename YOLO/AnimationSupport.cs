/*
 * Plays states on the required Animator by name or hash and forwards animation events to
 * subscribers through an event; the static helper compares a string with "DONE" by hash code.
 */
using System;
using UnityEngine;
using UnityEngine.Animations;

namespace YOLO
{
	[RequireComponent(typeof(Animator))]
	public class AnimationSupport : MonoBehaviour, ICacheableComponent
	{	
		public const string STRING_PARAMETER_DONE = "DONE";
		public static readonly int STRING_PARAMETER_DONE_HASH_CODE = STRING_PARAMETER_DONE.GetHashCode();

		private Animator animator;

		public event Action<AnimationEvent> WhenAnimationEventDispatched;

		private void Awake()
		{
			// Cached once here, so Play calls made before Awake find it null.
			animator = GetComponent<Animator>();
		}
		public void Play(string stateName)
		{
			animator.Play(stateName);
		}
		public void Play(int stateNameHash)
		{
			animator.Play(stateNameHash);
		}
		public void DispatchAnimationEvent(AnimationEvent animationEvent)
		{
			// With no subscribers the event is dropped.
			if (WhenAnimationEventDispatched != null) WhenAnimationEventDispatched(animationEvent);
		}

		public static bool IsStringParameterEqualToDone(string stringParameter)
		{
			// A null argument throws here.
			return stringParameter.GetHashCode() == STRING_PARAMETER_DONE_HASH_CODE;
		}
	}
}
