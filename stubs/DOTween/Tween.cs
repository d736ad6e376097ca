// Replacement for DOTween (not available here): tweens that interpolate values frame by frame, eases, sequences.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only these eases, and Unset falls through to linear. DOTween has many more
    /// eases and treats Unset as its default ease.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InElastic, OutElastic }

    public abstract class Tween
    {
        public float timeScale = 1f;
        public object id;
        public float duration;
        public float elapsed;
        public int loops = 1;
        /// <summary>
        /// Tweens start with a linear ease in this stub, whereas DOTween's default ease is OutQuad.
        /// </summary>
        public Ease ease = Ease.Linear;
        public float amplitude;
        public float period;
        public Action onComplete;

        internal bool killed;
        internal bool paused;
        internal int completedLoops;

        public bool IsActive() => !killed;

        public void Pause() => paused = true;

        public void Play() => paused = false;

        public void Kill(bool complete = false)
        {
            if (complete)
                Complete();
            killed = true;
        }

        // Jumps to the end of the current loop, running what lies on the way, then kills the tween.
        public void Complete()
        {
            if (killed)
                return;
            loops = completedLoops + 1;
            float dt = float.PositiveInfinity;
            Run(ref dt);
            killed = true;
        }

        // Plays dt seconds, loop after loop; true when the last loop ended (dt then holds what is left).
        internal bool Run(ref float dt)
        {
            while (true)
            {
                float before = dt;
                if (!Advance(ref dt) || killed)
                    return false;
                if (loops >= 0 && ++completedLoops >= System.Math.Max(1, loops))
                {
                    onComplete?.Invoke();
                    return true;
                }
                Rewind();
                // A loop that takes no time waits for the next frame.
                if (dt >= before)
                {
                    dt = 0;
                    return false;
                }
            }
        }

        // Plays one loop; true when it ended.
        internal abstract bool Advance(ref float dt);

        internal abstract void Rewind();

        internal float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)System.Math.Cos(t * System.Math.PI / 2);
                case Ease.OutSine:
                    return (float)System.Math.Sin(t * System.Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float)System.Math.Cos(System.Math.PI * t) - 1f);
                case Ease.InElastic:
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f)
                        return t <= 0f ? 0f : 1f;
                    double p = period == 0f ? duration * 0.3 : period;
                    double a = amplitude;
                    double s;
                    if (a < 1)
                    {
                        a = 1;
                        s = p / 4;
                    }
                    else
                        s = p / (2 * System.Math.PI) * System.Math.Asin(1 / a);
                    if (ease == Ease.InElastic)
                    {
                        t -= 1f;
                        return -(float)(a * System.Math.Pow(2, 10 * t) * System.Math.Sin((t * duration - s) * 2 * System.Math.PI / p));
                    }
                    return (float)(a * System.Math.Pow(2, -10 * t) * System.Math.Sin((t * duration - s) * 2 * System.Math.PI / p) + 1);
                default:
                    return t;
            }
        }
    }

    // One value over time: begin runs when the tween starts (so it reads the start value then) and returns the setter of the eased factor.
    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;
        bool started;

        internal Tweener(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
        }

        internal static Tweener Callback(Action action) => new Tweener(0f, () => t => action());

        internal override bool Advance(ref float dt)
        {
            if (!started)
            {
                started = true;
                apply = begin?.Invoke();
            }
            elapsed += dt;
            bool end = elapsed >= duration;
            dt = end ? elapsed - duration : 0f;
            if (end)
                elapsed = duration;
            apply?.Invoke(duration > 0f ? Evaluate(elapsed / duration) : 1f);
            return end;
        }

        internal override void Rewind() => elapsed = 0f;
    }

    public class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int index;

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            steps.Add(tween);
            duration += tween.duration * System.Math.Max(1, tween.loops);
            return this;
        }

        internal override bool Advance(ref float dt)
        {
            while (index < steps.Count)
            {
                if (!steps[index].Run(ref dt) || killed)
                    return false;
                index++;
            }
            elapsed = duration;
            return true;
        }

        internal override void Rewind()
        {
            index = 0;
            elapsed = 0f;
            foreach (Tween step in steps)
            {
                step.completedLoops = 0;
                step.Rewind();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease, float amplitude, float period) where T : Tween
        {
            tween.ease = ease;
            tween.amplitude = amplitude;
            tween.period = period;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.id = id;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
