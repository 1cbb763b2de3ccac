// Stand-in for the framework helper library: Loom (worker-thread runs, main-thread queue).
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public static class Loom
{
    static readonly List<Action> queue = new List<Action>();

    static Loom() => Engine.Frame += Tick;

    public static void Initialize() { }

    // Runs the action on a worker thread and waits for it; an exception there is logged.
    public static void RunAsync(Action action)
    {
        Thread t = new Thread(() => Engine.Guard(action));
        t.Start();
        t.Join();
    }

    // Runs on the main thread at the next frame tick, even when queued from the main thread.
    public static void QueueOnMainThread(Action action)
    {
        lock (queue) queue.Add(action);
    }

    static void Tick(float dt, float udt)
    {
        Action[] run;
        lock (queue) { run = queue.ToArray(); queue.Clear(); }
        foreach (Action a in run) a();
    }
}
