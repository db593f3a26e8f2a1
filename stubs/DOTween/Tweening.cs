// Stand-in for DOTween: DOFade on Graphic and Material, SetDelay and OnComplete. Tweens advance
// each frame in game time on a hidden kept object; a zero duration ends at the next frame, and a
// tween whose target was destroyed is dropped silently.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tweener
    {
        internal UnityEngine.Object target;
        internal Func<float> get;
        internal Action<float> set;
        internal float from, to, duration, delay, elapsed, born = Time.time;
        internal bool started;
        internal Action complete;

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnComplete(Action action) { complete = action; return this; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenRunner.Add(target, () => target.color.a, a => target.color.a = a, endValue, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return TweenRunner.Add(target, () => target.color.a, a => target.color.a = a, endValue, duration);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(UnityEngine.Object target, Func<float> get, Action<float> set, float to, float duration)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("DOTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                tweens = new List<Tweener>();
                runner = go.AddComponent<TweenRunner>();
            }
            Tweener t = new Tweener { target = target, get = get, set = set, to = to, duration = duration };
            tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.born == Time.time) continue;
                if ((t.elapsed += Time.deltaTime) < t.delay) continue;
                if (!t.started)
                {
                    t.started = true;
                    t.from = t.get();
                }
                float k = t.duration <= 0 ? 1 : Math.Min(1, (t.elapsed - t.delay) / t.duration);
                t.set(t.from + (t.to - t.from) * k);
                if (k >= 1)
                {
                    tweens.Remove(t);
                    t.complete?.Invoke();
                }
            }
        }
    }
}
