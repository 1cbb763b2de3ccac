/*
 * Guide overlay that points a round-rect mask at the cannon store icon and bobs a hand above it;
 * tapping the icon closes this view, posts a package-display notification, logs the click, and
 * opens the store on the cannon skins behind a transition. Awake must run before SetTarget, since
 * it fills the references SetTarget uses.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    public class CNBCannonGuideView : MonoBehaviour
    {
        private Dictionary<string, GameObject> _allObjects = null;

        private Transform _guideHand;


        private RoundRectGuidanceController mask;

        private Image cannonIcon;
        private void Awake()
        {
            // Indexing this dictionary throws if a child named Mask, GuideHand or CannonStoreBG is
            // missing.
            _allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
            mask = _allObjects["Mask"].GetComponent<RoundRectGuidanceController>();
            _guideHand = _allObjects["GuideHand"].transform;
            cannonIcon = _allObjects["CannonStoreBG"].GetComponent<Image>();
        }

        public void SetTarget()
        {
            mask.Target = cannonIcon;
        }
        void Start()
        {
            _allObjects["CannonStoreBG"].GetComponent<Button>().onClick.AddListener(() =>
            {
                Singleton<CNBWindow.CNBTopWindow>.Instance.CloseView(nameof(CNBCannonGuideView));
                Hashtable hashtable = new Hashtable() { { "HideCoinsAdd", false }, { "DiamondAddStatu", false }, { "WithAnim", false } };
                NotificationCenter.DefaultCenter.PostNotification(this, CNBGame.CNBGameNotificationConst.OnUserPackageShowStateChange, hashtable);
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "cannon", null);
                MonoSingleton<CNBRoot.CNBTransitionMask>.Instance.PlayOnce(() =>
                {
                    var storeView = Singleton<CNBWindow.CNBNormalWindow>.Instance.ShowView("StoreView/CNBStoreView").GetComponent<CNBStoreView>();
                    storeView.Init(CNBGame.CNBStoreItem.SkinType.Cannon);
                    storeView.ShowVipRewardView = true;
                }, null);
            });
            // Both targets are fixed from the y at Start, so with y = 100 the hand moves to 180
            // over 1 s, back to 100 over 0.5 s, looping forever.
            DOTween.Sequence().Append(_guideHand.DOLocalMoveY(_guideHand.localPosition.y + 80, 1)).Append(_guideHand.DOLocalMoveY(_guideHand.localPosition.y, 0.5f)).SetLoops(-1);
        }

    }
}
