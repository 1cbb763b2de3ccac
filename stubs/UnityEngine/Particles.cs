// Stand-in for UnityEngine (engine): particle systems as data; nothing is emitted or drawn.
namespace UnityEngine
{
    /// <summary>
    /// Empty here; in Unity Play starts emission and Simulate advances it.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        MinMaxCurve startLifetime, limitY = new MinMaxCurve { curve = new AnimationCurve() };
        float simulationSpeed = 1;

        public float startSpeed { get; set; }
        public MainModule main => new MainModule { ps = this };
        public ShapeModule shape => new ShapeModule();
        public EmissionModule emission => new EmissionModule();
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime => new LimitVelocityOverLifetimeModule { ps = this };

        public void Play() { }
        public void Simulate(float t, bool withChildren, bool restart) { }

        // Modules write through to their system; a curve read from one is a copy, as in Unity.
        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
        }

        public struct ShapeModule
        {
            /// <summary>
            /// A plain field on a fresh copy, so a value set here never reaches the system, unlike
            /// Unity's write-through modules.
            /// </summary>
            public float radius;
        }

        public struct EmissionModule
        {
            public void SetBurst(int index, Burst burst) { }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve limitY { get => ps.limitY.Copy(); set => ps.limitY = value.Copy(); }
        }

        public struct MinMaxCurve
        {
            public AnimationCurve curve;
            public float constantMin, constantMax;

            internal MinMaxCurve Copy() => new MinMaxCurve { curve = new AnimationCurve { length = curve.length }, constantMin = constantMin, constantMax = constantMax };
        }

        public struct Burst
        {
            public Burst(float time, short count) { }
        }
    }

    public class AnimationCurve
    {
        public int length { get; internal set; }

        public int AddKey(float time, float value) => length++;
    }
}
