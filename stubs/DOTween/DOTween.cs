// Stand-in for DOTween (DG.Tweening): DOTween.Sequence, Sequence.Append, SetEase (Ease.Linear,
// Ease.OutQuart) and the Transform shortcuts DOScale and DOLocalMoveY. There is no animation: a tween
// brings its target to its end value at once, so a sequence's tweens land in append order.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuart
    }

    public abstract class Tween
    {
    }

    public sealed class Tweener : Tween
    {
        internal Tweener() { }
    }

    public sealed class Sequence : Tween
    {
        internal Sequence() { }

        public Sequence Append(Tween t)
        {
            return this;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            target.localScale = new Vector3(endValue, endValue, endValue);
            return new Tweener();
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 p = target.localPosition;
            p.y = endValue;
            target.localPosition = p;
            return new Tweener();
        }
    }
}
