/*
 * Coroutine that waits the given seconds of real time, ignoring Time.timeScale, then calls the
 * callback when it isn't null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CNBUtil
{
    public class CNBCoroutineUtil
    {
        public static IEnumerator DelayAction(float time, Action callback)
        {
            yield return new WaitForSecondsRealtime(time);
            if (callback != null) callback();
        }
    }
}
