// Stand-in for DOTween (DG.Tweening): linear float tweens run each frame by a hidden object of their
// own, kept across loads; scaled time unless SetUpdate(true).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear }

    public class Tweener
    {
        internal Func<float> getter;
        internal Action<float> setter;
        internal object target;
        internal float from, to, duration, elapsed;
        bool independent, killed;
        TweenCallback onComplete;

        /// <summary>
        /// The ease is ignored, so every tween runs linearly, unlike DOTween, which shapes the
        /// progress by the chosen ease curve.
        /// </summary>
        public Tweener SetEase(Ease ease) => this;
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener SetUpdate(bool isIndependentUpdate) { independent = isIndependentUpdate; return this; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            if (complete) { setter(to); onComplete?.Invoke(); }
        }

        /// <summary>False once it has ended.</summary>
        internal bool Update()
        {
            if (killed) return false;
            elapsed += independent ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < duration) { setter(from + (to - from) * elapsed / duration); return true; }
            Kill(true);
            return false;
        }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var t = new Tweener { getter = getter, setter = setter, from = getter(), to = endValue, duration = duration };
            TweenRunner.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var t = DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration);
            t.target = target;
            return t;
        }

        public static void DOKill(this Component target)
        {
            foreach (var t in TweenRunner.tweens.Where(t => ReferenceEquals(t.target, target))) t.Kill();
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener t)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<TweenRunner>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray()) if (!t.Update()) tweens.Remove(t);
        }
    }
}
