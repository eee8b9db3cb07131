// Stand-in for the DOTween asset: a tween moves its target's value linearly to the end value over its
// duration on the frame loop (driven by one kept [DOTween] object), calling OnUpdate each frame and
// OnComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback onUpdate, onComplete;
        internal float duration, elapsed;
        internal bool killed;
        internal abstract void Apply(float t);
        public bool IsActive() => !killed;
    }

    public abstract class Tweener : Tween { }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly T end;
        private T start;
        private bool begun;

        internal ValueTweener(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }

        internal override void Apply(float t)
        {
            if (!begun) { start = getter(); begun = true; }
            setter(lerp(start, end, t));
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static Runner runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(tween);
            return tween;
        }


        private sealed class Runner : MonoBehaviour
        {
            private void Update()
            {
                foreach (var t in tweens.ToArray())
                {
                    if (t.killed) { tweens.Remove(t); continue; }
                    t.elapsed += Time.deltaTime;
                    // Progress here is linear, while DOTween's default ease is OutQuad, so there a
                    // tween of the same duration moves fast early and slows near the end.
                    float k = t.duration <= 0f ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
                    t.Apply(k);
                    t.onUpdate?.Invoke();
                    if (k >= 1f)
                    {
                        tweens.Remove(t);
                        t.killed = true;
                        t.onComplete?.Invoke();
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            DOTween.Add(new ValueTweener<float>(() => target.localPosition.x,
                x => { if (target != null) target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z); },
                endValue, duration, Mathf.Lerp));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(new ValueTweener<Vector3>(() => target.localScale,
                s => { if (target != null) target.localScale = s; }, endValue, duration, Vector3.Lerp));
    }

    public static class TweenSettingsExtensions
    {
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
