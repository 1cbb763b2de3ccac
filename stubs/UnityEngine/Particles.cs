// Stand-in for UnityEngine (engine): particle systems as data; nothing is emitted or drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        readonly AnimationCurve limitCurve = new AnimationCurve();

        public float startSpeed { get; set; }
        public MainModule main => new MainModule();
        public ShapeModule shape => new ShapeModule();
        public EmissionModule emission => new EmissionModule();
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime =>
            new LimitVelocityOverLifetimeModule { limitY = new MinMaxCurve { curve = limitCurve } };

        public void Play() { }
        public void Simulate(float t, bool withChildren, bool restart) { }

        public struct MainModule
        {
            public MinMaxCurve startLifetime;
            public float simulationSpeed;
        }

        public struct ShapeModule
        {
            public float radius;
        }

        public struct EmissionModule
        {
            public void SetBurst(int index, Burst burst) { }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            public MinMaxCurve limitY;
        }

        public struct MinMaxCurve
        {
            public AnimationCurve curve;
            public float constantMin, constantMax;
        }

        public struct Burst
        {
            public Burst(float time, short count) { }
        }
    }

    public class AnimationCurve
    {
        int keys;

        public int AddKey(float time, float value) => keys++;
    }
}
