using CNBData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBGame
{
    /// <summary>
    /// A bouncing coin or gem pickup. The cart collects it on contact; with the magnet it flies to
    /// the cart by itself. Uncollected, it blinks out after CoinCollectionExitTime.
    /// </summary>
    public class CNBGameCoinCollection : CNBGameBaseObject
    {
        // Time a magnet pickup takes to reach the cart.
        private const float MagnetFlyTime = 0.5f;

        [SerializeField]
        public Image image;

        private Rigidbody2D _rb;

        private CNBGameCoinCollectionLauncher.DropType _type;

        private int _value;

        private bool _hasMagnet;

        private float _magnetTime;

        private float _appearTime;

        private int _jumpTimes;

        private void Awake()
        {
            GameObjectType = CNBGameObjectType.Collection;
            _rb = GetComponent<Rigidbody2D>();
        }

        public void Launch(CNBGameCoinCollectionLauncher.DropType type, int value, Vector2 velocity, bool hasMagnet)
        {
            _type = type;
            _value = value;
            _hasMagnet = hasMagnet;
            _magnetTime = 0;
            _jumpTimes = 0;
            // Real time, like the tools, so the pickup expires even while the game is paused.
            _appearTime = Time.realtimeSinceStartup;
            gameObject.layer = CNBGameController.CNBCollectionLayer;
            // A pooled pickup may come back from a blink half faded.
            DOTween.Kill(image);
            Color color = image.color;
            color.a = 1f;
            image.color = color;
            _rb.drag = 0;
            _rb.gravityScale = hasMagnet ? 0 : CNBGameDataSetting.CoinCollectionFallDownGravityScale;
            _rb.velocity = hasMagnet ? Vector2.zero : velocity;
        }

        private void Update()
        {
            if (_hasMagnet)
            {
                // Closes the rest of the gap to the cart evenly over the fly time left, following
                // the cart as it moves.
                float deltaTime = Time.deltaTime;
                if (_magnetTime + deltaTime >= MagnetFlyTime)
                {
                    Collect();
                    return;
                }
                Vector2 gap = (Vector2)CNBGunCarriage.Instance.transform.position - (Vector2)transform.position;
                transform.position = transform.position + (Vector3)(gap * (deltaTime / (MagnetFlyTime - _magnetTime)));
                _magnetTime += deltaTime;
            }
            else if (Time.realtimeSinceStartup - _appearTime >= CNBGameDataSetting.CoinCollectionExitTime)
            {
                // Blinks once for 2 s (8 yoyo loops end on full alpha), then goes back to the pool.
                _appearTime = float.PositiveInfinity;
                image.DOFade(0f, 0.25f).SetLoops(8, LoopType.Yoyo).SetEase(Ease.InQuint).SetUpdate(true)
                    .OnComplete(() => TrashMan.despawn(gameObject));
            }
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            CNBGameBaseObject baseObject = other.gameObject.GetComponent<CNBGameBaseObject>();
            if (baseObject == null)
            {
                return;
            }
            if (baseObject.GameObjectType == CNBGameObjectType.GunCarriage)
            {
                Collect();
                return;
            }
            CNBBorder border = baseObject as CNBBorder;
            if (border != null && border.BorderType == CNBBorderType.Bottom && _jumpTimes < CNBGameDataSetting.CoinCollectionMaxBouncingTimes)
            {
                // Same bounce as the tools: each bounce keeps a smaller share of the speed, and
                // drag settles the pickup after the third.
                _rb.velocity = new Vector2(_rb.velocity.x * CNBGameDataSetting.CoinCollectionBouncingSpeedPercentX[_jumpTimes], other.relativeVelocity.y * CNBGameDataSetting.CoinCollectionBouncingSpeedPercentY[_jumpTimes]);
                _jumpTimes++;
                if (_jumpTimes == 3)
                {
                    _rb.drag = 0.8f;
                }
            }
        }

        /// <summary>
        /// Coins go through AddCoin, doubled while the Coins boost runs; gems add diamonds to this
        /// game's count and to the saved total.
        /// </summary>
        private void Collect()
        {
            if (_type == CNBGameCoinCollectionLauncher.DropType.Coin)
            {
                float boost = MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.AdditionFunctionValue(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.Coins);
                CNBGameController.Instance.AddCoin((int)(_value * boost));
            }
            else
            {
                CNBGameController.Instance.CurDiamond += _value;
                CNBDataMananger.Instance.Diamond += _value;
            }
            HQSound.PlaySound("CNBGetCoinDiamondAudio");
            DOTween.Kill(image);
            TrashMan.despawn(gameObject);
        }
    }
}
