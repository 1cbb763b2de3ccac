/*
 * Drives one entry in a horizontally scrolling skin store. It draws the icon, lock overlay and
 * unlock progress for a map, cannon or bullet skin. Each frame it scales, shifts and fades itself
 * by its horizontal distance from its grandparent transform. Skin data arrives through
 * CurItemSkinBean, whose setter redraws the item at once; Start reads that data too, so it must be
 * assigned before the first frame. A click on the icon is forwarded to the bean's OnClick
 * callback, and the RefreshUIAfterNewMap notification re-runs the same redraw.
 */
using System;
using System.Linq;
using CNBData;
using CNBUtil;
using CNBView;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBGame
{
    public class CNBStoreItem : MonoBehaviour
    {
        public enum SkinType
        {
            Map,
            Cannon,
            Bullet
        }

        /// <summary>
        /// Plain data record for one store entry, and OnClick receives the item that was clicked.
        /// Type selects which progress counter ProcessUI reads, and UnlockNumber is the target that
        /// counter is divided by.
        /// </summary>
        public class StoreSkinBean
        {
            public SkinType SkinType;
            public int ID;
            public string Name;
            public string Description = string.Empty;
            public int Type;
            public int UnlockNumber;
            public int FireSpeedProperty;
            public int FirePowerProperty;
            public int CoinsProperty;
            public bool HasUnlock;

            public Action<CNBStoreItem> OnClick;
        }

        private Transform _transform;
        private Transform selectMask;

        private Color itemBlueBgChangeColor;
        private Color itemBlueBgNormalColor;

        /// <summary>
        /// Extra scale added on top of 1 as the item nears the reference point, so a fully centred
        /// item is drawn at 1.4.
        /// </summary>
        private Vector3 changeSize = new Vector3(0.4f,0.4f,0.4f);
        private Vector2 BulletItemSize = new Vector2(72, 120);
        private Vector2 CannonItemSize = new Vector2(140, 140);
        private Vector2 MaptItemSize = new Vector2(120, 120);
        /// <summary>
        /// Offset of the inner container while the item is far away. Update flips its sign so items
        /// on either side are pushed outward, and it shrinks to zero near the centre.
        /// </summary>
        private Vector2 ItemPos = new Vector2(-40, 0);

        [SerializeField]
        private GameObject storeIcon;

        [SerializeField]
        private GameObject lockBG;
        
        [SerializeField]
        private GameObject vipIcon;

        [SerializeField]
        private Image process;

        [SerializeField]
        private Image itemBg;
        
        [SerializeField]
        private Image itemBlueBg;

        [SerializeField]
        private ParticleSystem vipCannonEffect;

        [SerializeField]
        private Transform container; 
        
        private StoreSkinBean _curItemSkinBean;
        /// <summary>
        /// Assigning a bean redraws the item immediately through RefreshUI, so the bean must not be
        /// null at that point.
        /// </summary>
        public StoreSkinBean CurItemSkinBean
        {
            get
            {
                return _curItemSkinBean;
            }
            set
            {
                _curItemSkinBean = value;
                RefreshUI();
            }
        }
        
        void Start()
        {
            NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.RefreshUIAfterNewMap);
            
            _transform = transform;
            // The grandparent's world x is the point every distance in Update is measured from, so
            // the item must sit exactly two levels below it.
            selectMask = transform.parent.parent;
            
            storeIcon.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (_curItemSkinBean.OnClick != null)
                {
                    _curItemSkinBean.OnClick(this);
                }
            });

            itemBlueBgNormalColor = ColorUtil.HexToColor("#70c0ff");
            
            // Only the VIP cannon gets a distinct highlight colour. For every other skin the
            // highlight equals the normal colour, so the colour swap in Update has no visible
            // effect.
            if (_curItemSkinBean.ID == CNBSubscribeVIPManager.Instance.VipCannonID)
            {
                itemBlueBgChangeColor = ColorUtil.HexToColor("#9246f3");
                itemBg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("MainView", "cnb_store_vip_bg");
                itemBg.GetComponent<RectTransform>().sizeDelta = new Vector2(248, 248);
                vipIcon.SetActive(true);
                vipCannonEffect.Play();
            }
            else
            {
                itemBlueBgChangeColor = itemBlueBgNormalColor;
            }
            
            if (_curItemSkinBean.SkinType == SkinType.Map)
            {
                Destroy(storeIcon.GetComponent<Canvas>());
            }
        }

        private void OnDestroy()
        {
            NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.RefreshUIAfterNewMap);
        }

        void Update()
        {
            // flag is 1 when the item lies left of the reference point and -1 otherwise, which
            // decides the side the container is pushed to.
            var flag = _transform.position.x - selectMask.position.x < 0 ? 1 : -1;
            if (Mathf.Abs(_transform.position.x - selectMask.position.x) <= 1 &&
                Mathf.Abs(_transform.position.x - selectMask.position.x) >= 0.35f)
            {
                // t runs from 0 at distance 1 to 1 at distance 0.35. For example, a distance of
                // 0.675 gives t = 0.5, scale 1.2 and a container offset of 20 units outward.
                var t = (1 - Mathf.Abs(_transform.position.x - selectMask.position.x))/0.65f;
                _transform.localScale = Vector3.one + changeSize * t;
                container.localPosition = (flag * ItemPos) * (1-t);
            }
            else if (Mathf.Abs(_transform.position.x - selectMask.position.x) > 1)
            {
                _transform.localScale = Vector2.one;
                container.localPosition = flag * ItemPos;
            }
            else if (Mathf.Abs(_transform.position.x - selectMask.position.x) < 0.35f)
            {
                _transform.localScale = Vector3.one + changeSize;
                container.localPosition = Vector2.zero;
            }
            
            // Background alpha follows a separate band: between distances 0.2 and 1 it is (1 - d)
            // / 2, which gives 0.4 at d = 0.2 and 0 at d = 1. The zero-duration DOFade sets the
            // alpha without animating.
            if (Mathf.Abs(_transform.position.x - selectMask.position.x) <= 1 &&
                Mathf.Abs(_transform.position.x - selectMask.position.x) >= 0.2f)
            {
                itemBg.DOFade((1 - Mathf.Abs(_transform.position.x - selectMask.position.x))/2, 0);
            }
            else if (Mathf.Abs(_transform.position.x - selectMask.position.x) > 0.3f)
            {
                // Reached only when the distance exceeds 1, since the band above already covers
                // 0.2 to 1. Here the highlight drops back to the normal colour.
                itemBg.DOFade(0, 0);
                itemBlueBg.color = itemBlueBgNormalColor;
            }
            else if (Mathf.Abs(_transform.position.x - selectMask.position.x) < 0.2f)
            {
                // Within 0.2 of the reference point the background is fully opaque and the
                // highlight colour is applied.
                itemBg.DOFade(1, 0);
                itemBlueBg.color = itemBlueBgChangeColor;
            }
        }

        public void RefreshUI()
        {
            // Each branch sets the icon size and re-enables its button. The lock state comes from
            // HasUnlock for cannons and bullets, but from the skin manager's unlocked list for
            // maps.
            switch (_curItemSkinBean.SkinType)
            {
                case SkinType.Cannon:
                    storeIcon.GetComponent<RectTransform>().sizeDelta = CannonItemSize; 
                    storeIcon.GetComponent<Button>().enabled = true;
                    lockBG.SetActive(false);
                    // Cannon 200 always loads the unlocked icon regardless of HasUnlock. Other
                    // cannons load Name + "_icon_lock_" + ID while locked, so cannon 5 ends in
                    // "_icon_lock_5".
                    if (_curItemSkinBean.ID == 200)
                    {
                        storeIcon.GetComponent<Image>().sprite =
                            CNBSpriteLoadHelper.LoadSprite("StoreView",
                                _curItemSkinBean.Name + "_icon_" + _curItemSkinBean.ID);
                    }
                    else
                    {
                        storeIcon.GetComponent<Image>().sprite =
                            CNBSpriteLoadHelper.LoadSprite("StoreView",
                                _curItemSkinBean.HasUnlock
                                    ? _curItemSkinBean.Name + "_icon_" + _curItemSkinBean.ID
                                    : _curItemSkinBean.Name + "_icon_lock_" + _curItemSkinBean.ID);
                    }
                    
                    break;
                case SkinType.Map:
                    storeIcon.GetComponent<RectTransform>().sizeDelta = MaptItemSize; 
                    storeIcon.GetComponent<Button>().enabled = true;
                    lockBG.SetActive(!CNBSkinManager.Instance.UnlockedSkinIdList.Contains(_curItemSkinBean.ID));
                    // The progress bar is recomputed only while the map is still locked; once the
                    // map is unlocked the bar is left as it was.
                    if (!CNBSkinManager.Instance.UnlockedSkinIdList.Contains(_curItemSkinBean.ID))
                    {
                        ProcessUI();
                    }
                    storeIcon.GetComponent<Image>().sprite =
                        CNBSpriteLoadHelper.LoadSprite("StoreView", _curItemSkinBean.Name);
                    break;
                case SkinType.Bullet:
                    storeIcon.GetComponent<RectTransform>().sizeDelta = BulletItemSize; 
                    storeIcon.GetComponent<Button>().enabled = true;
                    lockBG.SetActive(false);
                    // Bullet sprites come from the "Bullet" atlas, with "_white" or "_lock_white"
                    // before the ID. Bullets never show the lock overlay.
                    storeIcon.GetComponent<Image>().sprite =
                        CNBSpriteLoadHelper.LoadSprite("Bullet",
                            _curItemSkinBean.HasUnlock
                                ? _curItemSkinBean.Name + "_white" + _curItemSkinBean.ID
                                : _curItemSkinBean.Name + "_lock_white" + _curItemSkinBean.ID);
                    break;
            }
        }

        public void RefreshUIAfterNewMap()
        {
            RefreshUI();
        }

        private void ProcessUI()
        {
            // Starts at 1, so a Type outside 3 to 9 still yields a fill of 1 / UnlockNumber.
            var curProcess = 1;
            switch (_curItemSkinBean.Type)
            {
                case 3:
                    curProcess = CNBDataMananger.Instance.PlayGames;
                    break;
                case 4:
                    curProcess = CNBGameData.Instance.BestScore;
                    break;
                case 5:
                    curProcess = Convert.ToInt32(CNBUpgradeManager.Instance.CurSpeedProperty());
                    break;
                case 6:
                    curProcess = CNBDataMananger.Instance.BlastBalls;
                    break;
                case 7:
                    curProcess = CNBDataMananger.Instance.GameDay;
                    break;
                case 8:
                    curProcess = CNBGameData.Instance.GameLevel;
                    break;
                case 9:
                    curProcess = CNBSkinManager.Instance.CannonUnlockCount;
                    break;
            }

            // Fill is progress over target. For example, Type 3 with 15 games played and
            // UnlockNumber 20 gives 0.75.
            process.fillAmount = curProcess / (float)_curItemSkinBean.UnlockNumber;
        }

        public void SelectCurItemEffect(Action action)
        {
            // The mask stays up for the delay given to DelayAction while the selection particle
            // plays as a child of this item. Closing the mask and running the callback both happen
            // only if this item stays active until the delay ends.
            CNBMaskUtil.ShowMask();
            Instantiate(AssetUtils.GetParticle("cnbStoreSelect"), transform);
            StartCoroutine(CNBCoroutineUtil.DelayAction(1, delegate
            {
                CNBMaskUtil.CloseMask();
                if (action != null)
                {
                    action.Invoke();
                }
            }));
        }
    }
}
