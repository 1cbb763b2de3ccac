// Stand-in for DOTween (DG.Tweening): settings, control and shortcut extensions.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { if (!t.ended) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }

        // Jumps to the end value at once and tweens back to the current value.
        public static T From<T>(this T t) where T : Tweener
        {
            t.started = true;
            t.apply = t.setup(true);
            return t;
        }

        static Tweener F(object target, float duration, DOGetter<float> get, DOSetter<float> set, float end) =>
            Tweener.Make(target, duration, get, set, end, Tweener.L);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, duration, () => target.localScale, v => target.localScale = v, endValue, Tweener.LV);

        /// <summary>
        /// This stub ignores snapping; in DOTween, true rounds the moved value to whole numbers.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            F(target, duration, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue);

        /// <summary>
        /// As above, snapping is ignored here.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            F(target, duration, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, Tweener.LA);

        // The stand-in's world rotation is the local one.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            target.DOLocalRotate(endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            F(target, duration, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Tweener.Make(target, duration, () => target.color, c => target.color = c, endValue, Tweener.LC);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            F(target, duration, () => target.alpha, a => target.alpha = a, endValue);
    }
}
