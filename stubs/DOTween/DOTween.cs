// Stand-in for DOTween (DG.Tweening): tweens move their value over their duration on the engine's clock, from
// the value they find at their first step, set the end value, then call OnComplete. Sequences run joined
// tweens together. Easing is linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object Target;
        internal float Duration;
        internal int Loops = 1;
        internal bool Started;
        internal bool Done;
        internal TweenCallback StartCallback;
        internal TweenCallback CompleteCallback;

        /// <summary>Advances the tween; true once it has completed.</summary>
        internal abstract bool Step(float deltaTime);

        protected bool Finish()
        {
            Done = true;
            if (CompleteCallback != null) Engine.Guard(() => CompleteCallback());
            return true;
        }

        protected void Begin()
        {
            Started = true;
            if (StartCallback != null) Engine.Guard(() => StartCallback());
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> _setup;
        private Action<float> _apply;
        private float _elapsed;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            Target = target;
            Duration = duration;
            _setup = setup;
            DOTween.Running.Add(this);
        }

        internal override bool Step(float deltaTime)
        {
            if (!Started)
            {
                _apply = _setup();
                Begin();
            }

            _elapsed += deltaTime;
            if (Loops < 0 || _elapsed < Duration * Loops)
            {
                _apply(Duration <= 0 ? 1f : _elapsed % Duration / Duration);
                return false;
            }

            _apply(1f);
            return Finish();
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _tweens = new List<Tween>();

        internal Sequence()
        {
            DOTween.Running.Add(this);
        }

        public Sequence Join(Tween tween)
        {
            DOTween.Running.Remove(tween);
            _tweens.Add(tween);
            return this;
        }

        internal override bool Step(float deltaTime)
        {
            if (!Started) Begin();
            foreach (var tween in _tweens.Where(t => !t.Done).ToList()) tween.Step(deltaTime);
            return _tweens.All(t => t.Done) && Finish();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Running = new List<Tween>();

        static DOTween()
        {
            Engine.Stepped += Update;
            Engine.Resetting += Running.Clear;
        }

        public static void Init()
        {
        }

        public static Sequence Sequence() => new Sequence();

        public static bool IsTweening(object target) => Running.Any(t => t.Target == target && !t.Done);

        internal static int Kill(object target) => Running.RemoveAll(t => t.Target == target);

        private static void Update()
        {
            foreach (var tween in Running.ToList())
            {
                if (!Running.Contains(tween)) continue;
                if (tween.Target is UnityEngine.Object target && target == null || tween.Step(Time.deltaTime))
                    Running.Remove(tween);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.CompleteCallback = action;
            return tween;
        }

        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.StartCallback = action;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;

        /// <summary>-1 repeats for ever.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.Loops = loops;
            return tween;
        }

        /// <summary>Only for a yield statement, which no caller uses.</summary>
        public static YieldInstruction WaitForElapsedLoops(this Tween tween, int elapsedLoops) => null;
    }

    public static class ShortcutExtensions
    {
        private static Tweener Float(object target, float duration, Func<float> get, float end, Action<float> set) =>
            new Tweener(target, duration, () =>
            {
                var start = get();
                return t => set(Mathf.Lerp(start, end, t));
            });

        public static Tweener DOFade(this Graphic graphic, float endValue, float duration) =>
            Float(graphic, duration, () => graphic.color.a, endValue, a => graphic.color.a = a);

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration) =>
            Float(group, duration, () => group.alpha, endValue, a => group.alpha = a);

        public static Tweener DOMoveX(this Transform transform, float endValue, float duration) =>
            Float(transform, duration, () => transform.position.x, endValue,
                x => transform.position = new Vector3(x, transform.position.y, transform.position.z));

        public static Tweener DOMoveY(this Transform transform, float endValue, float duration) =>
            Float(transform, duration, () => transform.position.y, endValue,
                y => transform.position = new Vector3(transform.position.x, y, transform.position.z));

        /// <summary>
        /// The snapping argument is ignored; DOTween rounds the value to whole numbers when it is
        /// true.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform transform, float endValue, float duration,
            bool snapping = false) =>
            Float(transform, duration, () => transform.localPosition.y, endValue,
                y => transform.localPosition.y = y);

        public static Tweener DOLocalMove(this Transform transform, Vector3 endValue, float duration) =>
            new Tweener(transform, duration, () =>
            {
                var start = transform.localPosition;
                return t => transform.localPosition = new Vector3(Mathf.Lerp(start.x, endValue.x, t),
                    Mathf.Lerp(start.y, endValue.y, t), Mathf.Lerp(start.z, endValue.z, t));
            });

        /// <summary>
        /// Every axis starts from the x scale and all three get the same value, so a scale that was
        /// not uniform jumps to x's size on the first step; DOTween tweens each axis from its own
        /// start value.
        /// </summary>
        public static Tweener DOScale(this Transform transform, float endValue, float duration) =>
            Float(transform, duration, () => transform.localScale.x, endValue,
                s => transform.localScale = new Vector3(s, s, s));

        /// <summary>
        /// Only the z angle is tweened, lerped as a plain number, and the mode is ignored; DOTween
        /// tweens the whole rotation, and with Fast it never turns beyond 360 degrees.
        /// </summary>
        public static Tweener DORotate(this Transform transform, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast) =>
            Float(transform, duration, () => transform.eulerAngles.z, endValue.z,
                z => transform.localEulerAngles.z = z);

        /// <summary>
        /// The complete argument is ignored, so matching tweens are dropped without reaching their
        /// end value or calling OnComplete; DOTween, given true, first completes them.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
