// Stand-in for DOTween (DG.Tweening): tweens and sequences.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration, pos; // pos: time inside the current loop
        internal int loops = 1, done; // done: completed loops
        internal LoopType loopType;
        internal Ease ease;
        internal bool unscaled, autoKill = true, playing = true, started, killed, ended;
        internal TweenCallback onComplete;

        internal Tween() => DOTween.Add(this);

        internal abstract void Start();
        // p: time inside a loop (0..duration); back: a Yoyo loop running backwards.
        internal abstract void Render(float p, bool back);
        // To the start values, zero-length tweens included.
        internal abstract void Rewind();
        internal virtual void NewLoop() { }

        internal float Full => duration * (loops < 0 ? 1 : loops);
        bool Back => loopType == LoopType.Yoyo && done % 2 == 1;

        void Begin()
        {
            if (!started) { started = true; Start(); }
        }

        // Eased fraction of a loop.
        internal float K(float p, bool back)
        {
            float k = duration > 0 ? p / duration : 1;
            if (back) k = 1 - k;
            switch (ease)
            {
                case Ease.OutQuad: return k * (2 - k);
                case Ease.InCubic: return k * k * k;
                case Ease.InQuart: return k * k * k * k;
                case Ease.OutQuart: k = 1 - k; return 1 - k * k * k * k;
                case Ease.InQuint: return k * k * k * k * k;
                case Ease.OutCirc: k -= 1; return (float)Math.Sqrt(1 - k * k);
            }
            // Every ease other than the six cases above runs linear in this stub, unlike DOTween,
            // which gives each of its non-linear eases its own curve.
            return k;
        }

        // Top-level tween: moves on by dt, through as many loop ends as dt covers.
        internal void Advance(float dt)
        {
            Begin();
            pos += dt;
            while (pos >= duration)
            {
                Render(duration, Back);
                if (killed) return;
                if (++done >= loops && loops >= 0) { Finish(); return; }
                pos -= duration;
                NewLoop();
                if (duration <= 0) return;
            }
            Render(pos, Back);
        }

        // Tween inside a sequence: goes to a position of its whole span (all loops).
        internal void Goto(float to)
        {
            Begin();
            int n = loops < 0 ? 1 : loops, l = duration > 0 ? (int)(to / duration) : 0;
            done = l < n ? l : n - 1;
            Render(to - done * duration, Back);
            if (to < Full) ended = false;
            else if (!ended) { ended = true; Call(onComplete); }
        }

        // A throwing callback is logged and the tween goes on, as DOTween's safe mode does.
        internal static void Call(TweenCallback c)
        {
            if (c != null) Engine.Guard(c.Invoke);
        }

        void Finish()
        {
            playing = false;
            ended = true;
            Call(onComplete);
            if (autoKill) Kill();
        }

        // Completing plays a finite tween to its end (its callbacks too) before it goes.
        public void Kill(bool complete = false)
        {
            if (complete && !killed && !ended && loops >= 0) Advance(Full - done * duration - pos);
            killed = true;
            DOTween.Remove(this);
        }

        public void Restart()
        {
            if (killed) return;
            done = 0;
            if (started) Rewind();
            pos = 0;
            ended = false;
            playing = true;
        }
    }

    public class Tweener : Tween
    {
        internal Func<bool, Action<float>> setup; // from-mode -> applies an eased fraction
        internal Action<float> apply;

        internal Tweener() => ease = Ease.OutQuad;

        internal override void Start() => apply = setup(false);
        internal override void Render(float p, bool back) => apply(K(p, back));
        internal override void Rewind() => apply(0);

        internal static Tweener Make<T>(object target, float duration, DOGetter<T> get, DOSetter<T> set, T end, Func<T, T, float, T> lerp) => new Tweener
        {
            target = target,
            duration = duration,
            setup = from =>
            {
                T a = get(), b = end;
                if (from) { set(end); b = a; a = end; }
                return k => set(lerp(a, b, k));
            }
        };

        internal static float L(float a, float b, float k) => a + (b - a) * k;
        internal static Vector3 LV(Vector3 a, Vector3 b, float k) => new Vector3(L(a.x, b.x, k), L(a.y, b.y, k), L(a.z, b.z, k));
        internal static Color LC(Color a, Color b, float k) => new Color(L(a.r, b.r, k), L(a.g, b.g, k), L(a.b, b.b, k), L(a.a, b.a, k));

        // Angles take the short way round.
        internal static Vector3 LA(Vector3 a, Vector3 b, float k) => new Vector3(A(a.x, b.x, k), A(a.y, b.y, k), A(a.z, b.z, k));
        static float A(float a, float b, float k)
        {
            float d = (b - a) % 360;
            if (d > 180) d -= 360;
            if (d < -180) d += 360;
            return a + d * k;
        }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at, last = -1; public Tween t; public TweenCallback cb; public bool fired; }

        List<Item> items = new List<Item>();
        float lastAt;

        Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                DOTween.Remove(t);
                duration = Math.Max(duration, at + t.Full);
            }
            items.Add(new Item { at = at, t = t, cb = cb });
            lastAt = at;
            return this;
        }

        public Sequence Append(Tween t) => Add(duration, t, null);
        public Sequence Join(Tween t) => Add(lastAt, t, null);
        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
        public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Add(atPosition, null, callback);

        public Sequence AppendInterval(float interval)
        {
            lastAt = duration;
            duration += interval;
            return this;
        }

        internal override void Start() => items = items.OrderBy(i => i.at).ToList();

        // Children are set only once reached in this loop, and only when their own time changes; callbacks fire going forward.
        internal override void Render(float p, bool back)
        {
            float s = K(p, back) * duration;
            for (int j = 0; j < items.Count && !killed; j++)
            {
                Item i = items[back ? items.Count - 1 - j : j];
                if (i.cb != null)
                {
                    if (!back && !i.fired && s >= i.at) { i.fired = true; Call(i.cb); }
                }
                else if (!i.t.killed && (s >= i.at || i.last >= 0))
                {
                    float l = Math.Min(Math.Max(s - i.at, 0), i.t.Full);
                    if (l == i.last) continue;
                    i.last = l;
                    if (DOTween.Gone(i.t.target)) i.t.killed = true;
                    else i.t.Goto(l);
                }
            }
        }

        internal override void Rewind()
        {
            for (int j = items.Count - 1; j >= 0; j--)
            {
                Item i = items[j];
                i.fired = false;
                i.last = -1;
                i.t?.Restart();
            }
        }

        internal override void NewLoop()
        {
            if (loopType == LoopType.Restart) Rewind();
            else foreach (Item i in items) i.fired = false;
        }
    }
}
