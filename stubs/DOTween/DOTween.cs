// Stand-in for DOTween (DG.Tweening): tweens run on the engine's frames (a hidden runner object
// advances them in scaled time), apply their end value and then call OnComplete. Easing is linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutSine }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal TweenCallback onComplete;

        /// <summary>
        /// SetEase ignores its argument in this stub, so every tween moves at a constant rate. In
        /// DOTween the ease shapes the motion, and the default ease is OutQuad.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }

        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = target.anchoredPosition;
            return TweenRunner.Add(target, duration, t => target.anchoredPosition = new Vector2(Mathf.Lerp(from.x, endValue.x, t), Mathf.Lerp(from.y, endValue.y, t)));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return TweenRunner.Add(target, duration, t => target.localScale = new Vector3(Mathf.Lerp(from.x, endValue, t), Mathf.Lerp(from.y, endValue, t), Mathf.Lerp(from.z, endValue, t)));
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (!runner)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            runner.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var tween in tweens.ToList())
            {
                tween.elapsed += Time.deltaTime;
                if (!tween.target)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.apply(Math.Min(1f, tween.elapsed / tween.duration));
                if (tween.elapsed < tween.duration) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
