// Stand-in for DOTween (DG.Tweening): the three tweens that the scripts start. They run with the
// engine's frames, linearly, and end on the exact value; onComplete runs at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        public Action onComplete;
        internal float duration, elapsed;
        internal Action<float> apply;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localPosition;
            return TweenRunner.Start(duration, k => target.localPosition = Vector3.LerpUnclamped(start, endValue, k));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localScale;
            return TweenRunner.Start(duration, k => target.localScale = Vector3.LerpUnclamped(start, endValue, k));
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            var start = target.GetColor(property);
            return TweenRunner.Start(duration, k => target.SetColor(property, new Color(
                Mathf.LerpUnclamped(start.r, endValue.r, k), Mathf.LerpUnclamped(start.g, endValue.g, k),
                Mathf.LerpUnclamped(start.b, endValue.b, k), Mathf.LerpUnclamped(start.a, endValue.a, k))));
        }
    }

    /// <summary>
    /// The object that advances the tweens each frame, made when the first tween starts.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Start(float duration, Action<float> apply)
        {
            if (instance == null)
            {
                instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            var tween = new Tweener { duration = duration, apply = apply };
            instance.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                tween.apply(Mathf.Min(1, tween.elapsed / tween.duration));
                if (tween.elapsed >= tween.duration)
                {
                    tweens.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }
    }
}
