/*
 * Ends the run when the gun carriage touches a brick while the game is in the Gaming state. It
 * then shakes the camera with the last shake preset, vibrates if the player's setting allows it,
 * clears bullets, moves the carriage to the invincible layer and reports game over with that
 * brick.
 */
using UnityEngine;
using CNBGame;
using Com.LuisPedroFonseca.ProCamera2D;

namespace CNBGameGunCarriage
{
    public class CNBGunCarriageColliderBase : CNBGame.CNBGameBaseObject
    {
        private void Awake()
        {
            GameObjectType = CNBGameObjectType.GunCarriage;
        }
        private void OnCollisionEnter2D(Collision2D other)
        {
            var target = other.gameObject.GetComponent<CNBGameBaseObject>();
            // The status check makes contacts after the game has left Gaming do nothing.
            if (target != null && target.GameObjectType == CNBGameObjectType.Brick && MonoSingleton<CNBGameController>.Instance.CurGameStatus == CNBGameStatus.Gaming)
            {
                ShakePreset shakePreset = ProCamera2DShake.Instance.ShakePresets[ProCamera2DShake.Instance.ShakePresets.Count - 1];
                ProCamera2DShake.Instance.Shake(shakePreset);
                if (Singleton<CNBData.CNBDataMananger>.Instance.VibrateStatu)
                {
                    Handheld.Vibrate();
                }
                MonoSingleton<CNBBulletLauncher>.Instance.ClearScene();
                MonoSingleton<CNBGunCarriage>.Instance.ChangeLayer(CNBGameController.CNBGunCarriageInvincibleLayer);
                MonoSingleton<CNBGameController>.Instance.GameOver(true, target as CNBGame.CNBBrick);
            }
        }
    }
}
