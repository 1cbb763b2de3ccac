/*
 * Sets a particle system's speed, speed limit, emitter radius, lifetime, simulation speed and
 * burst count for one brick size tier, then plays it. Larger tiers give faster, wider and
 * longer-lived dust; XL also bursts more particles.
 */
using UnityEngine;

namespace CNBGame
{
    public class CNBBrickFallEffect : MonoBehaviour
    {
        public void Launch(CNBBrick.CNBBrickSize size)
        {
            // Unity's module structs write through to the particle system when their properties
            // are set.
            ParticleSystem.LimitVelocityOverLifetimeModule limitVelocityOverLifetimeModule =
                GetComponent<ParticleSystem>().limitVelocityOverLifetime;
            ParticleSystem.ShapeModule shapeModule = GetComponent<ParticleSystem>().shape;
            ParticleSystem.MinMaxCurve startLifeTime = GetComponent<ParticleSystem>().main.startLifetime;
            ParticleSystem.MainModule mainModule = GetComponent<ParticleSystem>().main;
            ParticleSystem.EmissionModule emissionModule = GetComponent<ParticleSystem>().emission;
            ParticleSystem.MinMaxCurve limitY = limitVelocityOverLifetimeModule.limitY;
            // A size outside S–XL changes nothing, and the effect still plays with its current
            // settings.
            switch (size)
            {
                case CNBBrick.CNBBrickSize.S:
                    GetComponent<ParticleSystem>().startSpeed = 5f;
                    // Adds a key at time 0 to the Y speed-limit curve; the key value grows with
                    // the tier.
                    limitY.curve.AddKey(0,3f);
                    shapeModule.radius = 1;
                    startLifeTime.constantMax = 2.5f;
                    startLifeTime.constantMin = 0.5f;
                    mainModule.simulationSpeed = 2.5f;
                    // Burst 0 emits 7 particles at time 0 for S, M and L, and 9 for XL.
                    emissionModule.SetBurst(0,new ParticleSystem.Burst(0,7));
                    break;
                case CNBBrick.CNBBrickSize.M:
                    GetComponent<ParticleSystem>().startSpeed = 10f;
                    limitY.curve.AddKey(0,12f);
                    shapeModule.radius = 5;
                    startLifeTime.constantMax = 2.8f;
                    startLifeTime.constantMin = 0.7f;
                    mainModule.simulationSpeed = 2.8f;
                    emissionModule.SetBurst(0,new ParticleSystem.Burst(0,7));
                    break;
                case CNBBrick.CNBBrickSize.L:
                    GetComponent<ParticleSystem>().startSpeed = 15f;
                    limitY.curve.AddKey(0,21f);
                    shapeModule.radius = 10;
                    startLifeTime.constantMax = 3f;
                    startLifeTime.constantMin = 0.7f;
                    mainModule.simulationSpeed = 3f;
                    emissionModule.SetBurst(0,new ParticleSystem.Burst(0,7));
                    break;
                case CNBBrick.CNBBrickSize.XL:
                    GetComponent<ParticleSystem>().startSpeed = 22f;
                    limitY.curve.AddKey(0, 30f);
                    shapeModule.radius = 15;
                    startLifeTime.constantMax = 3.5f;
                    startLifeTime.constantMin = 1f;
                    mainModule.simulationSpeed = 3.2f;
                    emissionModule.SetBurst(0,new ParticleSystem.Burst(0,9));
                    break;
            }
            // The curves are copies of the module's values, so they are written back.
            limitVelocityOverLifetimeModule.limitY = limitY;
            mainModule.startLifetime = startLifeTime;
            GetComponent<ParticleSystem>().Play();
        }
    }
}
