// Stand-in for the DOTween plug-in (DG.Tweening): the tweens, eases and chain methods the game calls.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine,
        OutCubic
    }

    public delegate void TweenCallback();

    /// <summary>
    /// A running tween: waits its delay, then takes its start value and moves to the end value over
    /// its duration along its ease. Advanced each frame by the runner object.
    /// </summary>
    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool started;
        internal bool unscaledTime;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;

        /// <summary>False once the tween has ended or its target is gone.</summary>
        internal bool Step(float dt)
        {
            if (!TargetAlive())
            {
                return false;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return true;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
            Apply(Evaluate(ease, t));
            if (t < 1f)
            {
                return true;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return false;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutSine:
                    return (1f - Mathf.Cos(t * Mathf.PI)) * 0.5f;
                case Ease.OutCubic:
                    float u = 1f - t;
                    return 1f - u * u * u;
                default:
                    return t;
            }
        }

        internal abstract bool TargetAlive();
        internal abstract void Begin();
        internal abstract void Apply(float k);
    }

    /// <summary>Tweens one Vector3 value of a target through a getter and a setter.</summary>
    public class Tweener : Tween
    {
        readonly Object target;
        readonly System.Func<Vector3> getter;
        readonly System.Action<Vector3> setter;
        readonly Vector3 endValue;
        Vector3 startValue;

        internal Tweener(Object target, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            DOTweenRunner.Add(this);
        }

        internal override bool TargetAlive()
        {
            return target != null;
        }

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float k)
        {
            setter(startValue + (endValue - startValue) * k);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>True: the tween runs on unscaled time, so it plays while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaledTime = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>
    /// The hidden object that drives every live tween: made with the first tween, kept across
    /// scene loads, and its Update steps each tween by the frame's time.
    /// </summary>
    internal class DOTweenRunner : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner instance;

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(tween);
        }

        void Update()
        {
            // Tweens added by a callback during this pass start on the next frame.
            Tween[] live = tweens.ToArray();
            foreach (Tween tween in live)
            {
                if (!tween.Step(tween.unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
