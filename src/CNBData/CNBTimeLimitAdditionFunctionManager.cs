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

        private const string UNITY_CNB_ADDITION_FUNCTION_TIME = "UNITY_CNB_ADDITION_FUNCTION_TIME";

        public Action<DoubleFunctionType, long> OnAdditionFunctionStart;
        public Action<DoubleFunctionType, long> OnAdditionFunctionRemainTimeChange;
        public Action<DoubleFunctionType> OnAdditionFunctionFinish;

        private Dictionary<DoubleFunctionType, float> _remainTime = new Dictionary<DoubleFunctionType, float>();
        private bool _isCountDown;

        private void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void Init()
        {
            foreach (DoubleFunctionType type in Enum.GetValues(typeof(DoubleFunctionType)))
            {
                _remainTime[type] = CNBPrefsHelper.Instance.GetValue(UNITY_CNB_ADDITION_FUNCTION_TIME + type, 0f);
                SetRunning(type, _remainTime[type] > 0);
            }
        }

        public long GetRemainTime(DoubleFunctionType type)
        {
            float remain;
            _remainTime.TryGetValue(type, out remain);
            return (long)Math.Ceiling(remain);
        }

        // 2 while the boost has time left, else 1.
        public float AdditionFunctionValue(DoubleFunctionType type)
        {
            return GetRemainTime(type) > 0 ? 2f : 1f;
        }

        // time is in hours; startNow starts the countdown (the game is Gaming).
        public void AddAdditionFunctionTime(DoubleFunctionType type, float time, bool startNow)
        {
            float remain;
            _remainTime.TryGetValue(type, out remain);
            bool isNew = remain <= 0;
            _remainTime[type] = remain + time * 3600f;
            CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_ADDITION_FUNCTION_TIME + type, _remainTime[type]);
            if (startNow)
            {
                _isCountDown = true;
            }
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
            foreach (var item in _remainTime)
            {
                SetRunning(item.Key, item.Value > 0);
            }
        }

        public void StopAllAdditionFunctionCountDown()
        {
            _isCountDown = false;
        }

        private void SetRunning(DoubleFunctionType type, bool running)
        {
            List<DoubleFunctionType> list = CNBGameData.Instance.doubleFunctionTypeList;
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
                long lastSecond = GetRemainTime(type);
                if (lastSecond <= 0)
                {
                    continue;
                }
                _remainTime[type] = Math.Max(0f, _remainTime[type] - Time.deltaTime);
                long second = GetRemainTime(type);
                if (second == lastSecond)
                {
                    continue;
                }
                CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_ADDITION_FUNCTION_TIME + type, _remainTime[type]);
                if (second > 0)
                {
                    OnAdditionFunctionRemainTimeChange?.Invoke(type, second);
                }
                else
                {
                    SetRunning(type, false);
                    OnAdditionFunctionFinish?.Invoke(type);
                }
            }
        }
    }
}
