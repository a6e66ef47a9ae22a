// Plain stand-in for DOTween (DG.Tweening), written only so that this project's code runs outside Unity: the
// tweens and settings that the code calls, advanced once a frame by the engine stand-in's Player.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Moves a Transform's vector from the value it has when the tween starts (after its delay) to an end value,
    /// or, for a punch, away from it and back. Loops of -1 go on for ever.
    /// </summary>
    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();

        internal Transform target;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 start, end;
        internal bool punch, snapping;
        internal int vibrato;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete;
        private float elapsed;
        private bool started, killed;

        /// <summary>With complete, the target jumps to the end value and OnComplete runs.</summary>
        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete();
            killed = true;
        }

        /// <summary>False once the tween has completed or been killed.</summary>
        public bool IsActive() => !killed;

        internal static void UpdateAll(float deltaTime)
        {
            int count = all.Count;
            for (int i = 0; i < count; i++) all[i].Update(deltaTime);
            all.RemoveAll(t => t.killed);
        }

        private void Update(float deltaTime)
        {
            if (killed) return;
            if (target == null)
            {
                killed = true;
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay) return;
            Start();
            float time = elapsed - delay;
            int loop = duration > 0 ? (int)(time / duration) : int.MaxValue;
            if (loops >= 0 && loop >= loops)
            {
                Complete();
                return;
            }
            float progress = time / duration - loop;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - progress : progress);
        }

        private void Start()
        {
            if (started) return;
            started = true;
            start = getter();
        }

        private void Complete()
        {
            Start();
            Apply(!punch && loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1);
            killed = true;
            onComplete?.Invoke();
        }

        private void Apply(float progress)
        {
            float t = Evaluate(progress);
            var value = punch ? start + end * ((float)Math.Sin(t * Math.PI * (2 * vibrato + 1)) * (1 - t)) : start + (end - start) * t;
            if (snapping) value = new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z));
            setter(value);
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        private static Tweener Make(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration,
            bool snapping = false, bool punch = false, int vibrato = 0)
        {
            var tweener = new Tweener { target = target, getter = getter, setter = setter, end = end, duration = duration,
                snapping = snapping, punch = punch, vibrato = vibrato };
            Tween.all.Add(tweener);
            return tweener;
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, () => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z),
                new Vector3(0, endValue, 0), duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, () => target.localPosition, v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z),
                new Vector3(0, endValue, 0), duration, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        /// <summary>
        /// This stub ignores elasticity in all three punches and moves along a damped sine. In
        /// DOTween, elasticity sets how far a punch swings back past its starting value.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
            Make(target, () => target.localPosition, v => target.localPosition = v, punch, duration, snapping, true, vibrato);

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, false, true, vibrato);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Make(target, () => target.localScale, v => target.localScale = v, punch, duration, false, true, vibrato);

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
