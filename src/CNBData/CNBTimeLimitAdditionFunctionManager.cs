/*
 * Init loads each boost's saved seconds and rebuilds its entry in
 * CNBGameData.doubleFunctionTypeList. AddAdditionFunctionTime extends a boost and raises Start or
 * RemainTimeChange. Update counts down by scaled time, but only between
 * StartAllAdditionFunctionCountDown and StopAllAdditionFunctionCountDown; it saves and notifies
 * only when the whole-second count changes, and raises Finish at zero. Other code reads the
 * multiplier through AdditionFunctionValue.
 */
namespace CNBData
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    /// <summary>
    /// Timed boosts: double coins, double fire speed and magnet. Each keeps its remaining seconds,
    /// saved in storage, and counts down only while the game is Gaming. The object survives
    /// scene loads.
    /// </summary>
    public class CNBTimeLimitAdditionFunctionManager : MonoSingleton<CNBTimeLimitAdditionFunctionManager>
    {
        public enum DoubleFunctionType
        {
            Coins,
            FireSpeed,
            MagnetForce
        }

        /// <summary>
        /// Prefix of the per-boost storage keys; the enum name is appended, so the Coins boost is
        /// kept under UNITY_CNB_ADDITION_FUNCTION_TIME plus Coins.
        /// </summary>
        private const string UNITY_CNB_ADDITION_FUNCTION_TIME = "UNITY_CNB_ADDITION_FUNCTION_TIME";

        public Action<DoubleFunctionType, long> OnAdditionFunctionStart;
        public Action<DoubleFunctionType, long> OnAdditionFunctionRemainTimeChange;
        public Action<DoubleFunctionType> OnAdditionFunctionFinish;

        // Remaining seconds, by DoubleFunctionType.
        private float[] _remainTime = new float[3];
        /// <summary>
        /// Starts false and Init does not set it, so nothing counts down until
        /// StartAllAdditionFunctionCountDown is called.
        /// </summary>
        private bool _isCountDown;

        public void Init()
        {
            foreach (DoubleFunctionType type in Enum.GetValues(typeof(DoubleFunctionType)))
            {
                _remainTime[(int)type] = CNBPrefsHelper.Instance.GetValue(UNITY_CNB_ADDITION_FUNCTION_TIME + type, 0f);
                // Restores list membership from storage, so a boost saved with time left is listed
                // as running again after a restart.
                SetRunning(type, _remainTime[(int)type] > 0);
            }
        }

        public long GetRemainTime(DoubleFunctionType type)
        {
            // Rounded up, so 0.2 s left still reads as 1 and the boost stays active until the
            // remainder reaches exactly 0.
            return (long)Math.Ceiling(_remainTime[(int)type]);
        }

        // 2 while the boost has time left, else 1.
        public float AdditionFunctionValue(DoubleFunctionType type)
        {
            return GetRemainTime(type) > 0 ? 2f : 1f;
        }

        // time is in hours. startNow (Gaming) needs nothing: the countdown already runs then.
        public void AddAdditionFunctionTime(DoubleFunctionType type, float time, bool startNow)
        {
            // Checked before adding, so a stopped boost raises Start and a running one raises
            // RemainTimeChange; for example, 0.5 hours adds 1800 s.
            bool isNew = GetRemainTime(type) == 0;
            SaveRemainTime(type, _remainTime[(int)type] + time * 3600f);
            if (isNew)
            {
                SetRunning(type, true);
                OnAdditionFunctionStart?.Invoke(type, GetRemainTime(type));
            }
            else
            {
                OnAdditionFunctionRemainTimeChange?.Invoke(type, GetRemainTime(type));
            }
        }

        public void StartAllAdditionFunctionCountDown()
        {
            _isCountDown = true;
        }

        public void StopAllAdditionFunctionCountDown()
        {
            _isCountDown = false;
        }

        private void SaveRemainTime(DoubleFunctionType type, float remain)
        {
            _remainTime[(int)type] = remain;
            CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_ADDITION_FUNCTION_TIME + type, remain);
        }

        private void SetRunning(DoubleFunctionType type, bool running)
        {
            List<DoubleFunctionType> list = CNBGameData.Instance.doubleFunctionTypeList;
            // Removing before adding keeps each type in the list at most once, whatever its
            // earlier state.
            list.Remove(type);
            if (running)
            {
                list.Add(type);
            }
        }

        private void Update()
        {
            if (!_isCountDown)
            {
                return;
            }
            foreach (DoubleFunctionType type in Enum.GetValues(typeof(DoubleFunctionType)))
            {
                // Saves and events happen only when the rounded-up second drops: 9.98 s still
                // reads 10 and changes nothing, while 9.02 to 8.99 goes from 10 to 9 and saves and
                // reports 9.
                long lastSecond = GetRemainTime(type);
                if (lastSecond == 0)
                {
                    continue;
                }
                _remainTime[(int)type] = Math.Max(0f, _remainTime[(int)type] - Time.deltaTime);
                long second = GetRemainTime(type);
                if (second == lastSecond)
                {
                    continue;
                }
                SaveRemainTime(type, _remainTime[(int)type]);
                if (second > 0)
                {
                    OnAdditionFunctionRemainTimeChange?.Invoke(type, second);
                }
                else
                {
                    // The remainder saved just above is 0, so after a restart Init leaves this
                    // boost stopped.
                    SetRunning(type, false);
                    OnAdditionFunctionFinish?.Invoke(type);
                }
            }
        }
    }
}
