// Stand-in for the Gift SDK network layer (GiftUnityNetwork): errors, callbacks and delayed answers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GiftUnityNetwork
{
    public delegate void RequestSuccess<T>(T output);
    public delegate void RequestFail(NetworkError error);

    public class NetworkError
    {
        public int code;
    }

    // Answers a request on a later frame: queued in one frame, moved to ready at its end, run at the end of the next.
    internal static class Deferred
    {
        static List<Action> pending = new List<Action>(), ready = new List<Action>();

        static Deferred() => Engine.Frame += Tick;

        internal static void Later(Action answer) => pending.Add(answer);

        static void Tick(float dt, float unscaledDt)
        {
            List<Action> run = ready;
            ready = pending;
            pending = new List<Action>();
            foreach (Action a in run) Engine.Guard(a);
        }

        // Fails with code -1 when offline at answer time, else with refuse when non-zero, else succeeds with make().
        internal static void Answer<T>(RequestSuccess<T> onSuccess, RequestFail onFail, Func<T> make, int refuse = 0)
        {
            Later(() =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable) refuse = -1;
                if (refuse != 0) onFail(new NetworkError { code = refuse });
                else onSuccess(make());
            });
        }
    }
}
