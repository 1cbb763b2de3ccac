/*
 * A guide overlay for upgrading fire speed: Awake finds the hand and the oval by child name, and
 * Start logs a level-start event and then bounces the hand without end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CNBCommon;
using DG.Tweening;
using CNBData;

namespace CNBView
{
    public class CNBUpgradeGuideView : MonoBehaviour
    {
        private Dictionary<string, GameObject> _allObjects;
        private GameObject _guideHand;
        private GameObject _guideOval;
        private bool _swipeLeft;

        // Use this for initialization
        void Awake()
        {
            _allObjects = GameUIUtils.CollectAllGameObjects(gameObject);

            _guideHand = _allObjects["GuideHand"];
            _guideOval = _allObjects["GuideOval"];
        }

        void Start()
        {
            Singleton<EventLogger>.Instance.OnStartGameLevel("upgrade_fire_speed");

            // Yoyo loop between the current X and 150 in 0.2 s legs; unscaled time keeps it moving
            // when Time.timeScale is 0.
            _guideHand.transform.DOLocalMoveX(150f, 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).Play();
        }
    }
}
