// Stand-in for the DOTween animation library (DG.Tweening). With no frame clock nothing animates:
// each tween sets its end value at once (a shake and a full turn end where they began), and an
// appended callback runs at once, in order. Loops, eases and targets are taken and change nothing.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        InSine,
        OutSine,
        InCubic,
        InOutBack
    }

    public enum RotateMode
    {
        FastBeyond360
    }

    public class Tween
    {
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        public Sequence Append(Tween tween)
        {
            return this;
        }

        public Sequence Join(Tween tween)
        {
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            callback();
            return this;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Every tween has already ended, so there is nothing left to kill.
        /// </summary>
        public static int Kill(object target)
        {
            return 0;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
            return new Tweener();
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            return new Tweener();
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            target.localPosition = endValue;
            return new Tweener();
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tweener();
        }
    }
}
