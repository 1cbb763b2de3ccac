// Stand-in for ProCamera2D's shake (Com.LuisPedroFonseca.ProCamera2D): sends decaying offsets, one a frame, ending at zero.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class ShakePreset
    {
        public string Name;
        public float Strength;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        const int Steps = 6;
        static ProCamera2DShake instance;

        public static ProCamera2DShake Instance => instance ? instance : instance = FindObjectOfType<ProCamera2DShake>();

        public List<ShakePreset> ShakePresets = new List<ShakePreset>();
        public Action<Vector2> OnShakePositionChanged;
        readonly Queue<Vector2> offsets = new Queue<Vector2>();

        public void Shake(string presetName) => Shake(ShakePresets.Find(p => p.Name == presetName));

        // Frame-based, so it also runs while Time.timeScale is 0.
        public void Shake(ShakePreset preset)
        {
            offsets.Clear();
            for (int i = 0; i < Steps; i++)
            {
                float s = preset.Strength * (Steps - i) / Steps * (i % 2 == 0 ? 1 : -1);
                offsets.Enqueue(new Vector2(s, -s / 2));
            }
            offsets.Enqueue(Vector2.zero);
        }

        void Update()
        {
            if (offsets.Count > 0) OnShakePositionChanged?.Invoke(offsets.Dequeue());
        }
    }
}
