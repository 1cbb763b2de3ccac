using CNBData;
using CNBUtil;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// One upgrade on the home screen: shows the next level's price and buys that level with
    /// coins, or shows the not-enough colour and image. The fire speed control opens the upgrade
    /// guide over itself the first time an upgrade can be bought.
    /// </summary>
    public class CNBUpgradeButton : MonoBehaviour
    {
        [SerializeField] private CNBUpgradeManager.GameUpgradeType upgradeType;
        [SerializeField] private Text price;
        private Image _image;
        private Sprite _sprite;
        private GameObject _guide;

        private void Start()
        {
            _image = GetComponent<Image>();
            _sprite = _image.sprite;
            GetComponent<Button>().onClick.AddListener(Upgrade);
            CNBDataMananger.Instance.OnCoinChange += Refresh;
            Refresh();
        }

        private void OnDestroy()
        {
            CNBDataMananger.Instance.OnCoinChange -= Refresh;
        }

        private void Refresh()
        {
            int cost = CNBUpgradeManager.Instance.NextPrice(upgradeType);
            bool enough = CNBDataMananger.Instance.Coin >= cost;
            price.text = cost.ToString();
            price.color = enough ? Color.white : ColorUtil.HexToColor(CNBDataMananger.UNITY_CNB_BUTTON_FALSE_COLOR);
            _image.sprite = enough ? _sprite : CNBSpriteLoadHelper.LoadSprite("MainView", CNBDataMananger.UNITY_CNB_BUTTON_FALSE_IMG);
            if (enough && upgradeType == CNBUpgradeManager.GameUpgradeType.fire_speed && !CNBGameData.Instance.HasShowUpGradeGuide)
            {
                _guide = AssetUtils.AddViewByPrefab(AssetUtils.GetView("CNBUpgradeGuideView"), gameObject);
                CNBGameData.Instance.HasShowUpGradeGuide = true;
            }
        }

        private void Upgrade()
        {
            int cost = CNBUpgradeManager.Instance.NextPrice(upgradeType);
            if (CNBDataMananger.Instance.Coin < cost)
            {
                return;
            }
            Destroy(_guide);
            // The level rises before the coins change, so the refresh shows the next price.
            CNBGameData.Instance.UpgradeFunction(upgradeType);
            CNBDataMananger.Instance.Coin -= cost;
            NotificationCenter.DefaultCenter.PostNotification(this, "OnCannonPropertyUpgrade");
        }
    }
}
