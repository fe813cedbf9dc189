// Small working replacement for DOTween (namespace DG.Tweening): DOTween.To for int, float and
// Vector3 values, with eases, Yoyo loops and callbacks, ticked by Engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { OutQuad, InOutQuad, InOutCubic }

    public enum LoopType { Yoyo }

    public class Tween
    {
        private readonly Action begin;
        private readonly Action<float> apply;
        private readonly float duration;
        private float elapsed;
        private bool started;
        private Ease ease = Ease.OutQuad;
        private int loops = 1;
        private LoopType loopType;
        private TweenCallback onUpdate, onComplete;

        internal Tween(Action begin, Action<float> apply, float duration)
        {
            this.begin = begin;
            this.apply = apply;
            this.duration = duration;
        }

        public Tween SetEase(Ease value) { ease = value; return this; }
        public Tween SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public void Kill() { DOTween.tweens.Remove(this); }

        /// <summary>Advances by dt; the start value is read on the first step. True once complete.</summary>
        internal bool Step(float dt)
        {
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += dt;
            float total = duration * loops;
            bool done = elapsed >= total;
            float e = done ? total : elapsed;
            int loop = done ? loops - 1 : (int)(e / duration);
            float t = (e - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1 - t;
            apply(Evaluate(t));
            if (onUpdate != null)
                onUpdate();
            if (done && onComplete != null)
                onComplete();
            return done;
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
                default:
                    return t * (2 - t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Add(new Tween(() => start = getter(), t => setter(start + (endValue - start) * t), duration));
        }

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return Add(new Tween(() => start = getter(), t => setter((int)Math.Round(start + (endValue - start) * t)), duration));
        }

        public static Tween To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Add(new Tween(() => start = getter(), t => setter(start + (endValue - start) * t), duration));
        }

        private static Tween Add(Tween tween)
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Tick(float dt)
        {
            foreach (Tween tween in tweens.ToArray())
                if (tweens.Contains(tween) && tween.Step(dt))
                    tweens.Remove(tween);
        }
    }
}
