using UnityEngine;

namespace CNBGame
{
    /// <summary>
    /// Plays the burst where a brick broke, scaled to the brick's size. The bursts are pooled
    /// children of this object, which shares the brick launcher's origin.
    /// </summary>
    public class CNBBrickSplitLauncher : MonoSingleton<CNBBrickSplitLauncher>
    {
        public void LaunchBrickSplitEffect(Vector3 position, CNBBrick.CNBBrickSize size)
        {
            GameObject effect = TrashMan.spawn(CNBGameViewConst.BrickSplitEffect, position, default(Quaternion));
            effect.transform.SetParent(transform, false);
            // Size S plays at scale 1; larger sizes grow with the brick.
            effect.transform.localScale = Vector3.one * (CNBGameDataSetting.BrickSizeList[(int)size] / CNBGameDataSetting.BrickSizeList[0]);
            effect.GetComponent<ParticleSystem>().Play();
            TrashMan.despawnAfterDelay(effect, 1f);
        }
    }
}
