// Stand-in for DOTween (DG.Tweening): the static entry point and the top-level tween list, advanced by the engine each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public enum Ease { Linear, OutQuad, InCubic, InQuart, OutQuart, InQuint, OutCirc }
    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() => Engine.Frame += Update;

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);
        internal static bool Gone(object o) => o is Object u && u == null;

        // Tweens made during this update start on the next one.
        static void Update(float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !t.playing) continue;
                if (Gone(t.target)) t.Kill();
                else Engine.Guard(() => t.Advance(t.unscaled ? unscaledDt : dt));
            }
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(null, duration, getter, setter, endValue, Tweener.L);

        // Kills the top-level tweens whose target is this object (not those inside a sequence);
        // complete first sends them to their end.
        public static void Kill(object targetOrId, bool complete = false)
        {
            foreach (Tween t in tweens.ToArray())
                if (ReferenceEquals(t.target, targetOrId)) t.Kill(complete);
        }
    }
}
