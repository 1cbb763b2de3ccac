/*
 * A window shown when a map background is unlocked. initData logs and tracks the gain, and fills
 * the tip, the progress count and the icon from the condition model. It also moves the model's ID
 * from the skin manager's ready list to its unlocked list and attaches the two button handlers.
 * Both buttons close the window and, after the close animation, post RefreshUIAfterNewMap and call
 * OnCloseWindow; ok also makes the map current and posts OnMapSkinChange first.
 */
using System;
using System.Collections.Generic;
using CNBData;
using CNBEventLgger;
using CNBGame;
using CNBUtil;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    public class CNBUnlockMapView : CNBWindowBase
    {
        [SerializeField] private Image mapIcon;
        [SerializeField] private Button ok;
        [SerializeField] private Button back;
        [SerializeField] private Text tip;
        [SerializeField] private Text num;

        /// <summary>
        /// Optional callback run after the close animation from either button; null means no
        /// callback.
        /// </summary>
        public System.Action OnCloseWindow = null;

        void Awake()
        {
            OnAwake();
        }

        // Use this for initialization
        void Start()
        {
            OnStart();
        }

        public void initData(CNBBackgroundConditionModel model)
        {
            //Log Event
            Singleton<EventLogger>.Instance.OnGameBonus(0d, 1, 1, "bg_" + model.ID);

            //Refresh UI
            int cur = 1;
            // model.Type picks which stored counter is shown as progress, and an unlisted type
            // keeps 1. For type 10, UnlockNumber is set to 1 on the passed model, so the count
            // reads 1/1.
            switch (model.Type)
            {
                case 3:
                    cur = Singleton<CNBDataMananger>.Instance.PlayGames;
                    break;
                case 4:
                    cur = MonoSingleton<CNBGameData>.Instance.BestScore;
                    break;
                case 5:
                    cur = Convert.ToInt32(Singleton<CNBUpgradeManager>.Instance.CurSpeedProperty());
                    break;
                case 6:
                    cur = Singleton<CNBDataMananger>.Instance.BlastBalls;
                    break;
                case 7:
                    cur = Singleton<CNBDataMananger>.Instance.GameDay;
                    break;
                case 8:
                    cur = MonoSingleton<CNBGameData>.Instance.GameLevel;
                    break;
                case 9:
                    cur = Singleton<CNBSkinManager>.Instance.CannonUnlockCount;
                    break;
                case 10:
                    model.UnlockNumber = 1;
                    break;

            }

            // Description is a format string whose {0} receives UnlockNumber, e.g. "Play {0}
            // games" with 50 gives "Play 50 games".
            tip.text = string.Format(model.Description, model.UnlockNumber);
            num.text = string.Format("{0}/{1}", cur, model.UnlockNumber);
            mapIcon.sprite = CNBSpriteLoadHelper.LoadSprite("StoreView", model.Name);

            Singleton<CNBXiCustionTrackHelper>.Instance.TrackGainItem(CNBGameType.normal, new CNBPropItemModel()
            {
                item_type = CNBPropItemType.background,
                item_name = model.ID.ToString()
            });

            // The unlock is recorded when the window is filled, not when a button is pressed, so
            // closing with back still keeps the map unlocked.
            Singleton<CNBSkinManager>.Instance.ReadyUnlockSkinDic.Remove(model.ID);
            Singleton<CNBSkinManager>.Instance.AddUnlockedSkinName(model.ID);

            //Add Events
            back.onClick.AddListener(() =>
            {
                // Assigned before Close so it is in place when the close animation completes.
                this.AfterCloseAnim = delegate ()
                {
                    NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.RefreshUIAfterNewMap);
                    if(this.OnCloseWindow != null)
                    {
                        this.OnCloseWindow();
                    }
                };
                this.Close();
            });
            ok.onClick.AddListener(() =>
            {
                this.AfterCloseAnim = delegate ()
                {
                    // The current map ID is changed before OnMapSkinChange is posted, so listeners
                    // read the new ID.
                    Singleton<CNBDataMananger>.Instance.CurrentMapSkinID = model.ID;
                    NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnMapSkinChange);
                    NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.RefreshUIAfterNewMap);
                    if (this.OnCloseWindow != null)
                    {
                        this.OnCloseWindow();
                    }
                };
                this.Close();
            });

        }

    }
}
