using UnityEngine;
using UnityEngine.UI;

namespace CNBGame
{
    /// <summary>
    /// A pooled bullet that flies straight up. It goes back to the pool after it hits a brick or
    /// leaves the top of the screen.
    /// </summary>
    public class CNBBullet : CNBGameBaseObject
    {
        private Rigidbody2D _rb;

        private Image _image;

        private bool _hit;

        private void Awake()
        {
            GameObjectType = CNBGameObjectType.Bullet;
            _rb = GetComponent<Rigidbody2D>();
            _image = GetComponent<Image>();
        }

        public void Launch(Sprite sprite)
        {
            _hit = false;
            gameObject.layer = CNBGameController.CNBBulletLayer;
            _image.sprite = sprite;
            _rb.gravityScale = 0;
            _rb.velocity = Vector2.up * CNBGameDataSetting.BulletMoveUpSpeed;
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            CNBGameBaseObject target = other.gameObject.GetComponent<CNBGameBaseObject>();
            if (target != null && target.GameObjectType == CNBGameObjectType.Brick)
            {
                // The brick's own handler reads this bullet's anchored position for the hit
                // effect, so the bullet stops and leaves the collision layer now and is
                // despawned in LateUpdate.
                _hit = true;
                gameObject.layer = CNBGameController.CNBIsolateLayer;
                _rb.velocity = Vector2.zero;
            }
        }

        private void LateUpdate()
        {
            // The launcher's origin is the screen centre, so the top edge is at half the height.
            if (_hit || transform.localPosition.y > CNBGameDataSetting.ScreenBorderSize.y / 2f + 100f)
            {
                TrashMan.despawn(gameObject);
            }
        }
    }
}
