// Stand-in for DOTween (DG.Tweening): the three tweens that the scripts start, and killing them.
// They run with the engine's frames, linearly, and end on the exact value; onComplete runs at the
// end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        public Action onComplete;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal object target;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localPosition;
            return TweenRunner.Start(target, duration, k => target.localPosition = Vector3.LerpUnclamped(start, endValue, k));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localScale;
            return TweenRunner.Start(target, duration, k => target.localScale = Vector3.LerpUnclamped(start, endValue, k));
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            var start = target.GetColor(property);
            return TweenRunner.Start(target, duration, k => target.SetColor(property, new Color(
                Mathf.LerpUnclamped(start.r, endValue.r, k), Mathf.LerpUnclamped(start.g, endValue.g, k),
                Mathf.LerpUnclamped(start.b, endValue.b, k), Mathf.LerpUnclamped(start.a, endValue.a, k))));
        }

        /// <summary>
        /// Stops the target's tweens; with complete, each first jumps to its end and runs onComplete.
        /// </summary>
        public static void DOKill(this Component target, bool complete)
        {
            // DOTween's DOKill returns the number of tweens it killed, and its complete argument
            // defaults to false; here nothing is returned and complete must be given.
            TweenRunner.Kill(target, complete);
        }
    }

    /// <summary>
    /// The object that advances the tweens each frame, made when the first tween starts.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Start(object target, float duration, Action<float> apply)
        {
            if (instance == null)
            {
                instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            instance.tweens.Add(tween);
            return tween;
        }

        internal static void Kill(object target, bool complete)
        {
            if (instance == null)
            {
                return;
            }
            foreach (var tween in instance.tweens.Where(t => t.target == target).ToArray())
            {
                instance.tweens.Remove(tween);
                if (complete)
                {
                    instance.End(tween);
                }
            }
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                if (tween.elapsed >= tween.duration)
                {
                    tweens.Remove(tween);
                    End(tween);
                }
                else
                {
                    // The elapsed fraction is applied as it is, with no easing, whereas DOTween
                    // eases tweens with OutQuad by default, so values in mid-tween differ from the
                    // library's.
                    tween.apply(tween.elapsed / tween.duration);
                }
            }
        }

        void End(Tweener tween)
        {
            tween.apply(1);
            if (tween.onComplete != null)
            {
                tween.onComplete();
            }
        }
    }
}
