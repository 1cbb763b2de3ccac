/*
 * Shows a time-limited boost as an icon with an mm:ss countdown that turns red in its last five
 * seconds. Init picks the sprite for the boost type and subscribes to the manager's finish and
 * remaining-time events, which OnDestroy unsubscribes. Time updates for other boost types are
 * ignored. When its own type finishes, the widget removes that type from the game data list and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CNBGame
{
    public class CNBStatusWidget : MonoBehaviour
    {
        private Image icon;
        [SerializeField]
        private Text timeText;

        private string redColor = "#ff4f4fFF";

        private CountDownController countDownController;

        private CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType curType;

        /// <summary>
        /// Guards against a second finish event arriving before Destroy takes effect, which would
        /// remove and destroy twice.
        /// </summary>
        private bool hasDestory;

        /// <summary>
        /// -1 means no time has been set yet, which keeps Update from colouring the text red.
        /// </summary>
        private int remindTime = -1;
        public void Init(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type, long time)
        {
            // InitSpinRewardIcon can also be called alone to set icon and time without adding
            // handlers.
            InitSpinRewardIcon(type, time);
            MonoSingleton<CNBData.CNBTimeLimitAdditionFunctionManager>.Instance.OnAdditionFunctionFinish += OnAdditionFunctionFinish;
            MonoSingleton<CNBData.CNBTimeLimitAdditionFunctionManager>.Instance.OnAdditionFunctionRemainTimeChange += OnAdditionFunctionRemainTimeChange;
        }
        public void InitSpinRewardIcon(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type,long time)
        {
            icon = GetComponent<Image>();
            curType = type;
            switch (type)
            {
                case CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.Coins:
                    icon.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Spin", "cnb_spin_icon_double_coins");
                    break;
                case CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.FireSpeed:
                    icon.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Spin", "cnb_spin_icon_double_fire_speed");
                    break;
                case CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.MagnetForce:
                    icon.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Spin", "cnb_spin_icon_magnet_force");
                    break;
            }
            remindTime = (int)time;
            RefreshTime(remindTime);
        }
        
        private void OnDestroy()
        {
            MonoSingleton<CNBData.CNBTimeLimitAdditionFunctionManager>.Instance.OnAdditionFunctionFinish -= OnAdditionFunctionFinish;
            MonoSingleton<CNBData.CNBTimeLimitAdditionFunctionManager>.Instance.OnAdditionFunctionRemainTimeChange -= OnAdditionFunctionRemainTimeChange;
        }

        public void RefreshTime(long second)
        {
            remindTime = (int)second;
            // Only turns the text white above five seconds; Update handles the red side every
            // frame.
            if (remindTime > 5)
            {
                timeText.color = Color.white;
            }
            // Hours are split off but not printed: 3725 s gives 1 hour, 125 s left, 2 minutes, and
            // the text 02:05.
            int hourNum = (int)(second / 3600);
            second -= hourNum * 60 * 60;
            int minNum = (int)(second / 60);
            second -= minNum * 60;
            if (timeText)
            {
                timeText.text = string.Format("{0:D2}:{1:D2}", minNum, second);
            }
        }

        private void Update()
        {
            if (remindTime <= 5 && remindTime != -1)
            {
                timeText.color = ColorUtil.HexToColor(redColor);
            }
        }

        private void OnAdditionFunctionFinish(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type)
        {
            if (curType == type&&!hasDestory)
            {
                if(MonoSingleton<CNBData.CNBGameData>.Instance.doubleFunctionTypeList.Contains(type)){
                    MonoSingleton<CNBData.CNBGameData>.Instance.doubleFunctionTypeList.Remove(type);
                }
                hasDestory = true;
                Destroy(gameObject);
            }
        }

        private void OnAdditionFunctionRemainTimeChange(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type, long time)
        {
            if (curType == type)
            {
                RefreshTime(time);
            }
        }
    }
}
