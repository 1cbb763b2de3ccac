/*
 * Spawns a pooled brick-fall dust effect at the given position, keeps it under this singleton's
 * transform and tunes it for the brick's size tier.
 */
using UnityEngine;

namespace CNBGame
{
    public class CNBBrickFallToTheGroundEffectLauncher : MonoSingleton<CNBBrickFallToTheGroundEffectLauncher>
    {
        public void LaunchBrickFallToTheGroundEffect(Vector3 position, CNBBrick.CNBBrickSize size)
        {
            GameObject cnbBrickFallEffect =
                TrashMan.spawn(CNBGameViewConst.BrickFallEffect, position, new Quaternion());
            // With false, the effect keeps its spawned position as local coordinates under this
            // launcher.
            cnbBrickFallEffect.transform.SetParent(transform, false);
            cnbBrickFallEffect.GetComponent<CNBBrickFallEffect>().Launch(size);
        }
    }
}
