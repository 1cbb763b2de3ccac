/**
 * CNBSpinGuideView: View for showing Spin.
 * 展示Spin的界面视口
 */

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CNBWindow;
using DG.Tweening;
using CNBCommon;
using CNBRoot;
using CNBUtil;

namespace CNBView
{
    public class CNBSpinGuideView : MonoBehaviour
    {
        private Dictionary<string, GameObject> _allObjects;
        private GameObject _guideHand;
        private GameObject _guideOval;
        private CircleRectMaskController mask;
        private bool _swipeLeft;
        private Image spinContainer;

        void Awake()
        {
            // Children are looked up by name in the collected dictionary; a missing GuideHand,
            // GuideOval, Mask or LuckySpin entry throws KeyNotFoundException.
            _allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
            _guideHand = _allObjects["GuideHand"];
            _guideOval = _allObjects["GuideOval"];
            mask = _allObjects["Mask"].GetComponent<CircleRectMaskController>();
            spinContainer = _allObjects["LuckySpin"].GetComponent<Image>();
        }

        /// <summary>
        /// Must run after Awake, because mask and spinContainer are only assigned there.
        /// </summary>
        public void SetTarget()
        {
            mask.Target = spinContainer;
        }

        // Use this for initialization
        void Start()
        {
            // Tapping the spin button closes this guide first, then opens the spin view inside the
            // transition mask callback.
            CustomEventListener.Get(_allObjects["LuckySpin"]).onClick = delegate(GameObject go)
            {
                Singleton<CNBTopWindow>.Instance.CloseView("CNBSpinGuideView");
                MonoSingleton<CNBTransitionMask>.Instance.PlayOnce(delegate()
                {
                    Singleton<CNBNormalWindow>.Instance.ShowView("Spin/CNBSpinView");
                }, null);
            };

            // The hand loop that follows captures the start X once: it moves 80 units right in 1
            // s, back in 0.5 s, and repeats forever (-1 loops).
            _guideOval.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

            (DOTween.Sequence()
                .Append(_guideHand.transform.DOLocalMoveX(_guideHand.transform.localPosition.x + 80f, 1f))
                .Append(_guideHand.transform.DOLocalMoveX(_guideHand.transform.localPosition.x, 0.5f))
                ).SetLoops(-1);
        }
    }
}
