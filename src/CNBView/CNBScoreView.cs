/*
 * Keeps the in-game score display in step with the game through notifications. Start registers six
 * notification names, then calls four of the handlers once so the labels start from current
 * values, and OnDestroy removes the same six. The score text comes from CNBGameController's
 * current score, the progress bar's X scale from its upgrade progress, and the level labels from
 * CNBGameData's level. When progress gets close to 1, a tween sequence sweeps a highlight and
 * switches the next-level badge to its completed look. OnCompleteLevel then resets the bar and the
 * badge for the new level, and game over or continue open other windows through WindowManager.
 */
using System;
using System.Collections;
using CNBData;
using CNBGame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CNBUtil;

namespace CNBView
{
    public class CNBScoreView : MonoBehaviour
    {
        /// <summary>
        /// Sprite names loaded from the "MainView" group through CNBSpriteLoadHelper for the
        /// next-level badge: the first is used once progress completes, the second after a level
        /// resets.
        /// </summary>
        public const string CNB_Score_Process_Icon = "cnb_process_icon";
        public const string CNB_Score_Process_Icon_Unable = "cnb_process_icon_unable";
        /// <summary>
        /// Hex colors in RRGGBBAA form, parsed by ColorUtil.HexToColor, for the next-level label's
        /// text and outline in its completed and not-completed looks.
        /// </summary>
        private const string CompleteLevelTextColor = "#FFFFE9FF";
        private const string CompleteLevelTextOutLineColor = "#D85C00FF";
        private const string NotCompleteLevelTextOutLineColor = "#5B5A5AFF";

        [SerializeField] private Text score;
        [SerializeField] private Text curLevel;
        [SerializeField] private Text nextLevel;
        [SerializeField] private Image nextLevelImg;
        /// <summary>
        /// Progress bar whose local X scale is set to the upgrade progress fraction; Y and Z stay
        /// at 1.
        /// </summary>
        [SerializeField] private Transform process;

        /// <summary>
        /// lines slides along X during the level-up sweep and is snapped back to -115 at its end;
        /// flash fades in and out over it.
        /// </summary>
        [SerializeField] private Transform lines;
        [SerializeField] private Image flash;
        // Use this for initialization
        void Start()
        {
            NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnGameOver);
            NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnGamingScoreChange);
            NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnUpGradeProcessChange);
            NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnGameContinue);
            NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnCompleteLevel);
            NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnCannonSkinChange);

            // Handlers are called directly once so the view shows current values before any
            // notification arrives; OnGameOver and OnGameContinue are left out because they open
            // windows.
            OnGamingScoreChange();
            OnUpGradeProcessChange();
            OnCompleteLevel();
            OnCannonSkinChange();

        }

        private void OnDestroy()
        {
            // Undoes each registration made in Start, name for name.
            NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnGameOver);
            NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnGamingScoreChange);
            NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnUpGradeProcessChange);
            NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnGameContinue);
            NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnCompleteLevel);
            NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnCannonSkinChange);
        }

        public void OnGameOver()
        {
            WindowManager.ShowView("CNBGameOverResultView", 10);
        }

        public void OnGameContinue(NotificationCenter.Notification notification)
        {
            CNBContinueView view = WindowManager.ShowView("CNBContinueView", 10).GetComponent<CNBContinueView>(); ;
            Hashtable data = notification.data;
            // The revive count is passed on only when the player is subscribing and the
            // notification data carries a CNBRevivalTimes entry; otherwise SetViewUI is not
            // called.
            if(Singleton<CNBSubscribeVIPManager>.Instance.IsSubscribing && data != null && data.ContainsKey("CNBRevivalTimes"))
            {
                view.SetViewUI(Convert.ToInt32(data["CNBRevivalTimes"]));
            }
        }

        public void OnGamingScoreChange()
        {
            // A fractional score is rounded by Convert.ToInt32 to the nearest integer with ties to
            // even (12.5 shows 12, 13.5 shows 14), not truncated.
            score.text = Convert.ToInt32(MonoSingleton<CNBGameController>.Instance.CurScore).ToString();
        }

        public void OnUpGradeProcessChange()
        {
            float updateScore = MonoSingleton<CNBGameController>.Instance.CurUpGradeProcess;
            // Tweens the X scale to the progress over 0.2 s, so a progress of 0.5 gives a
            // half-length bar.
            process.DOScale(new Vector3(updateScore, 1, 1), 0.2f);

            // The tolerance is 0.01, so 0.995 starts the level-up animation and 0.98 does not; the
            // scale tween above runs in both cases.
            if (Math.Abs(1 - updateScore) < 0.01f)//增加判断，只有当接近于1时才做动画
            {
                DoLevelUpIconAnimation();
            }
        }

        public void OnCompleteLevel()
        {
            curLevel.text = MonoSingleton<CNBGameData>.Instance.GameLevel.ToString();
            nextLevel.text = (MonoSingleton<CNBGameData>.Instance.GameLevel + 1).ToString();
            // Set directly rather than tweened, so the bar empties at once for the new level.
            process.localScale = new Vector3(0, 1, 1);
            // Puts back the not-completed badge (the unable icon, white text and the not-complete
            // outline), undoing what DoLevelUpIconAnimation set.
            nextLevelImg.sprite = CNBSpriteLoadHelper.LoadSprite("MainView", CNB_Score_Process_Icon_Unable);
            nextLevel.color = Color.white;
            nextLevel.GetComponent<Outline>().effectColor = ColorUtil.HexToColor(NotCompleteLevelTextOutLineColor);
            
        }

        private void DoLevelUpIconAnimation()
        {
            // Timeline: lines moves to local X 100 over 0.55 s. At 0.23 s flash fades up to 0.9
            // alpha in 0.1 s and the callback switches the badge. From 0.36 s flash fades out over
            // 0.3 s, ending at 0.66 s, when lines snaps to X -115 so the next sweep starts from
            // the same place. SetUpdate(true) runs it on unscaled time, so it still plays when
            // Time.timeScale is 0.
            DOTween.Sequence().Append(lines.DOLocalMoveX(100f, 0.55f)).Insert(0.23f, flash.DOFade(0.9f, 0.1f)).Insert(0.36f, flash.DOFade(0f, 0.3f)).InsertCallback(0.23f, delegate()
            {
                nextLevelImg.sprite = CNBSpriteLoadHelper.LoadSprite("MainView", CNB_Score_Process_Icon);
                nextLevel.color = ColorUtil.HexToColor(CompleteLevelTextColor);
                nextLevel.GetComponent<Outline>().effectColor = ColorUtil.HexToColor(CompleteLevelTextOutLineColor);
            }).Append(lines.DOLocalMoveX(-115f, 0f)).SetEase(Ease.Linear).SetUpdate(true).SetAutoKill();
        }

        public void OnCannonSkinChange()
        {
            // The score color follows the current map skin ID: white on a background the skin
            // manager reports as black, otherwise the fixed hex color below.
            if (Singleton<CNBSkinManager>.Instance.BGIsBlack(Singleton<CNBData.CNBDataMananger>.Instance.CurrentMapSkinID))//如果是黑背景
            {
                score.color = Color.white;
            }
            else
            {
                score.color = ColorUtil.HexToColor("#444444FF");
            }
        }
    }
}
