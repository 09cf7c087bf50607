// Stand-in for DOTween (DG.Tweening): tweens, sequences, loops, eases and the shortcuts the
// scripts call. Not the real library: plain in-memory tweens that DOTween.Update advances each
// frame (Engine.Tick calls it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum Ease
    {
        Linear,
        OutQuad,
        InOutExpo
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal object target;
        internal object owner;
        internal bool started;
        internal bool playing = true;
        internal bool complete;
        internal bool killed;
        internal bool autoKill = true;
        internal float elapsed;

        protected Tween()
        {
            DOTween.tweens.Add(this);
        }

        internal virtual float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // Start values are read when the tween first renders.
        internal virtual void Begin()
        {
        }

        // Shows the tween at a time inside one loop (already turned round for Yoyo's odd loops).
        internal abstract void Apply(int loop, float time);

        // Shows the tween at a position of its whole timeline (all loops).
        internal void Goto(float position)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            int loop = duration > 0 ? (int)(position / duration) : 0;
            if (loops > 0 && loop >= loops)
            {
                loop = loops - 1;
            }
            float time = Math.Clamp(position - loop * duration, 0f, duration);
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                time = duration - time;
            }
            Apply(loop, time);
            if (onUpdate != null)
            {
                Engine.Call(() => onUpdate());
            }
        }

        internal virtual bool TargetGone()
        {
            return target is UnityEngine.Object o && o == null;
        }

        internal void Kill()
        {
            killed = true;
            playing = false;
        }

        internal void Play()
        {
            if (!complete && !killed)
            {
                playing = true;
            }
        }

        internal void Pause()
        {
            playing = false;
        }

        // Back to the start values, paused.
        internal void Rewind()
        {
            if (started)
            {
                Goto(0);
            }
            elapsed = 0;
            complete = false;
            playing = false;
        }

        // Rewinding already puts the start values back, so reading them again changes nothing.
        internal void Restart()
        {
            Rewind();
            Play();
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void MakeFrom();
    }

    internal class Tweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T start;
        private T end;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            Engine.Call(() => start = getter());
        }

        internal override void Apply(int loop, float time)
        {
            float f = duration > 0 ? time / duration : 1f;
            float k = loopType == LoopType.Incremental ? loop : 0;
            T value = lerp(start, end, k + DOTween.Evaluate(ease, f));
            Engine.Call(() => setter(value));
        }

        // Jumps to the end value now and tweens back to the current value.
        internal override void MakeFrom()
        {
            T current = getter();
            start = end;
            end = current;
            started = true;
            setter(start);
        }
    }

    public sealed class Sequence : Tween
    {
        private class Item
        {
            public Tween tween;
            public float start;
            public float lastPosition = -1;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastStart;
        private float lastTime;

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastStart, t);
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        private Sequence Insert(float at, Tween t)
        {
            // A nested tween plays only inside this sequence's timeline.
            DOTween.tweens.Remove(t);
            items.Add(new Item { tween = t, start = at });
            lastStart = at;
            // A tween that loops for ever (loops -1) makes the sequence's duration infinite here,
            // whereas DOTween plays such a nested tween only once.
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Apply(int loop, float time)
        {
            // Going back, later items go first so earlier ones leave their values last.
            bool back = time < lastTime;
            lastTime = time;
            for (int n = 0; n < items.Count; n++)
            {
                Item it = items[back ? items.Count - 1 - n : n];
                if (!it.tween.started && time < it.start)
                {
                    continue;
                }
                float position = Math.Clamp(time - it.start, 0f, it.tween.FullDuration);
                if (position != it.lastPosition)
                {
                    it.lastPosition = position;
                    it.tween.Goto(position);
                }
            }
        }

        internal override bool TargetGone()
        {
            return items.Any(i => i.tween.TargetGone());
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        /// <summary>
        /// The fixed seed, which Reset restores, makes every run shake the same way; DOTween itself
        /// draws its shake offsets from Unity's random generator.
        /// </summary>
        internal static System.Random shakeRandom = new System.Random(1);

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new Tweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new Tweener<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new Tweener<Color>(getter, setter, endValue, duration, Color.LerpUnclamped);
        }

        // Reveals the end text char by char over the start text.
        public static Tweener To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
        {
            return new Tweener<string>(getter, setter, endValue, duration, (a, b, t) =>
            {
                a = a ?? "";
                b = b ?? "";
                int n = (int)Math.Round(b.Length * Math.Clamp(t, 0f, 1f));
                return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            });
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return To(() => getter().a, x =>
            {
                Color c = getter();
                c.a = x;
                setter(c);
            }, endValue, duration);
        }

        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, object target,
            Func<Vector3, Vector3, float, Vector3> lerp = null)
        {
            return new Tweener<Vector3>(getter, setter, endValue, duration, lerp ?? Vector3.LerpUnclamped) { target = target };
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills every tween, without callbacks.
        public static void Clear(bool destroy = false)
        {
            // The destroy argument is ignored here; in DOTween, true also destroys DOTween's own
            // object and resets its settings.
            foreach (Tween t in tweens)
            {
                t.Kill();
            }
            tweens.Clear();
        }

        internal static void Reset()
        {
            Clear();
            shakeRandom = new System.Random(1);
        }

        internal static void Update(float deltaTime)
        {
            // A snapshot: callbacks may start or kill tweens.
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.TargetGone())
                {
                    t.Kill();
                    continue;
                }
                if (!t.playing)
                {
                    continue;
                }
                t.elapsed += deltaTime;
                float full = t.FullDuration;
                bool done = t.elapsed >= full;
                t.Goto(done ? full : t.elapsed);
                if (done && !t.killed)
                {
                    t.playing = false;
                    t.complete = true;
                    if (t.autoKill)
                    {
                        t.Kill();
                    }
                    if (t.onComplete != null)
                    {
                        Engine.Call(() => t.onComplete());
                    }
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    return t < 0.5f
                        ? 0.5f * (float)Math.Pow(2, 20 * t - 10)
                        : 1 - 0.5f * (float)Math.Pow(2, 10 - 20 * t);
                default:
                    return t * (2 - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        // loops -1 plays for ever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.MakeFrom();
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration, target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration, target);
        }

        // Tweens the euler angles as numbers, so half turns and Incremental loops add up.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween's DOLocalRotate defaults to RotateMode.Fast, which takes the shortest way
            // round, so a target more than 180 degrees off turns the other way there than it does
            // here.
            return DOTween.To(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration, target);
        }

        // Random offsets in x and y, vibrato a second, each turned about half round (give or take
        // randomness degrees) and shrinking to nothing: it ends exactly where it began.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            var angles = new double[Math.Max(1, (int)Math.Round(vibrato * duration))];
            for (int i = 0; i < angles.Length; i++)
            {
                double turn = 180 + (DOTween.shakeRandom.NextDouble() * 2 - 1) * randomness;
                angles[i] = (i > 0 ? angles[i - 1] : 0) + turn * Math.PI / 180;
            }
            Tweener t = DOTween.To(() => target.position, v => target.position = v, default, duration, target, (a, b, f) =>
            {
                if (f >= 1)
                {
                    return a;
                }
                double angle = angles[(int)(f * angles.Length)];
                float size = strength * (1 - f);
                Vector3 p = a + new Vector3((float)Math.Cos(angle) * size, (float)Math.Sin(angle) * size, 0);
                return snapping ? new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z) : p;
            });
            return t.SetEase(Ease.Linear);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            Tweener t = target.transform.DOShakePosition(duration, strength, vibrato, randomness, snapping);
            t.target = target;
            return t;
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Target(DOTween.To(() => target.color, c => target.color = c, endValue, duration), target);
        }

        public static Tweener DOBlendableColor(this SpriteRenderer target, Color endValue, float duration)
        {
            // DOTween's blendable tween adds its change on top of the other blendable colour
            // tweens on the same renderer; here it sets the colour outright like DOColor, so
            // whichever tween writes last in a frame wins.
            return target.DOColor(endValue, duration);
        }

        public static Tweener DOColor(this Camera target, Color endValue, float duration)
        {
            return Target(DOTween.To(() => target.backgroundColor, c => target.backgroundColor = c, endValue, duration), target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Target(DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration), target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Target(DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration), target);
        }

        private static Tweener Target(Tweener t, object target)
        {
            t.target = target;
            return t;
        }
    }
}
