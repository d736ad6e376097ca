// Replacement for DOTween (not available here): the playing tweens, advanced once a frame by a hidden behaviour as DOTween does in Unity.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return Play(new Tweener(duration, () => t => setter(startValue + (endValue - startValue) * t)));
        }

        public static Sequence Sequence() => Play(new Sequence());

        public static void KillAll()
        {
            foreach (Tween tween in tweens)
                tween.killed = true;
            tweens.Clear();
        }

        static T Play<T>(T tween) where T : Tween
        {
            // A new scene (Engine.Reset) drops the runner: start over with a new one.
            if (runner == null || runner.removed)
            {
                KillAll();
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => tweens.Remove(tween);

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || tween.paused)
                    continue;
                float dt = deltaTime * tween.timeScale;
                if (tween.Run(ref dt))
                    tween.killed = true;
            }
            tweens.RemoveAll(tween => tween.killed);
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void LateUpdate() => DOTween.Update(Time.deltaTime);
    }
}
