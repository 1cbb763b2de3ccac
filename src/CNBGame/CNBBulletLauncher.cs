using CNBData;
using UnityEngine;

namespace CNBGame
{
    /// <summary>
    /// Fires bullets up from the cart while a finger is down during play. Bullets are pooled
    /// children of this object, whose origin must be the screen centre like the brick launcher's.
    /// </summary>
    public class CNBBulletLauncher : MonoSingleton<CNBBulletLauncher>
    {
        // Muzzle height above the cart's origin.
        private const float MuzzleY = 94f;

        // Half the gap between the two lines used from BulletLaunchSplitLinesFireSpeed on.
        private const float LineOffset = 12f;

        private bool _fingerDown;

        private bool _firing;

        private float _shots;

        private int _line;

        private Sprite _bulletSprite;

        private void Awake()
        {
            instance = this;
            gameObject.AddComponent<FingerDownDetector>().MessageTarget = gameObject;
            gameObject.AddComponent<FingerUpDetector>().MessageTarget = gameObject;
        }

        public void Init()
        {
            ClearScene();
            _bulletSprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Bullet", "cnb_bullet_" + CNBDataMananger.Instance.CurrentBulletSkinID);
        }

        public void ClearScene()
        {
            // Each despawn moves the child under the pool, so child 0 is always the next one.
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                TrashMan.despawn(transform.GetChild(0).gameObject);
            }
        }

        /// <summary>
        /// The finger is tracked in any status, so a finger still down when play starts fires at
        /// once. Touches in the top 10% of the screen (the pause button) do not count. The level-up
        /// view forwards its tap here too, so a second call for the same touch changes nothing.
        /// </summary>
        public void OnFingerDown(FingerDownEvent downEvent)
        {
            if (downEvent.Finger.Position.y <= Screen.height * 0.9f)
            {
                _fingerDown = true;
            }
        }

        public void OnFingerUp(FingerUpEvent upEvent)
        {
            _fingerDown = false;
        }

        private void Update()
        {
            bool fire = _fingerDown && CNBGameController.Instance.CurGameStatus == CNBGameStatus.Gaming;
            if (fire != _firing)
            {
                _firing = fire;
                if (fire)
                {
                    CNBGunCarriage.Instance.StartFire(true);
                }
                else
                {
                    CNBGunCarriage.Instance.StopFire();
                }
            }
            // Bullets per second: the upgraded fire speed, doubled by the FireSpeed boost.
            float rate = CNBGameData.Instance.CurFireSpeed * CNBGameDataSetting.BaseBulletFireSpeed
                * MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.AdditionFunctionValue(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.FireSpeed);
            // Scaled time, so nothing fires while time is stopped. Out of fire at most one shot
            // is kept ready, so a new touch fires at once but tapping is no faster than holding.
            _shots += Time.deltaTime * rate;
            if (!fire)
            {
                _shots = Mathf.Min(_shots, 1f);
                return;
            }
            while (_shots >= 1f)
            {
                _shots -= 1f;
                Fire(rate >= CNBGameDataSetting.BulletLaunchSplitLinesFireSpeed);
            }
        }

        private void Fire(bool twoLines)
        {
            Vector3 cart = CNBGunCarriage.Instance.transform.position;
            Vector3 origin = transform.position;
            float x = cart.x - origin.x;
            if (twoLines)
            {
                // From the split speed on, shots alternate between a left and a right line.
                _line = 1 - _line;
                x += (_line * 2 - 1) * LineOffset;
            }
            GameObject bullet = TrashMan.spawn(CNBGameViewConst.Bullet, new Vector3(x, cart.y - origin.y + MuzzleY, 0f), default(Quaternion));
            bullet.transform.SetParent(transform, false);
            bullet.GetComponent<CNBBullet>().Launch(_bulletSprite);
        }
    }
}
