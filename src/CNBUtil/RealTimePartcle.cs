using UnityEngine;
using Debug = UnityEngine.Debug;

namespace CNBUtil
{
    //参考用https://forum.unity.com/threads/solved-i-want-some-quick-2d-particle-effects.502652/#post-3301365
    public class RealTimePartcle : MonoBehaviour
    {
        ParticleSystem _particle;
        private float _deltaTime;
        private float _timeAtLastFrame;
        private void Awake()
        {
            _particle = GetComponent<ParticleSystem>();
        }

        // The real clock is taken on each spawn, so the first step is one frame, not all the time
        // since startup or since the last use.
        private void OnEnable()
        {
            _timeAtLastFrame = Time.realtimeSinceStartup;
        }

        void Update()
        {
            if (_particle == null)
            {
                return;
            }
            
            // Measures frame time from the real clock, since Time.deltaTime is zero while paused.
            _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
            _timeAtLastFrame = Time.realtimeSinceStartup;
            // Only steps by hand when the game is paused; at any other time scale the system
            // updates itself.
            if ((Mathf.Abs(Time.timeScale) < 0.000001))
            {
                // Advances by the real frame time without restarting, so the effect keeps moving
                // during a pause.
                _particle.Simulate(_deltaTime, false, false);
                _particle.Play();
            }
        }
    }
}
