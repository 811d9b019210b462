// A small working replacement for DOTween: Transform.DOMove and Image.DOBlendableColor tween over
// the frames on scaled time, with DOTween's default OutQuad ease.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Action<float, float> apply;
        internal bool active => elapsed < duration;
    }
    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static float Ease(float t) => 1 - (1 - t) * (1 - t);

        internal static Tweener Add(Object target, float duration, Action<float, float> apply)
        {
            var t = new Tweener { target = target, duration = Math.Max(duration, 1e-6f), apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.target == null) { tweens.Remove(t); continue; }
                float from = Ease(Math.Min(t.elapsed / t.duration, 1));
                t.elapsed += dt;
                float to = Ease(Math.Min(t.elapsed / t.duration, 1));
                t.apply(from, to);
                if (!t.active) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub; in DOTween, true rounds the moved values to whole
        /// numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var start = target.position;
            return DOTween.Add(target, duration, (_, e) => target.position = start + (endValue - start) * e);
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Adds its share of the change each frame, so blendable tweens on one image combine.</summary>
        public static Tweener DOBlendableColor(this Image target, Color endValue, float duration)
        {
            var delta = endValue - target.color;
            return DOTween.Add(target, duration, (from, to) => target.color = target.color + delta * (to - from));
        }
    }
}
