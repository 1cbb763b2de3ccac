using CNBData;
using CNBUtil;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// Level progress bar of the result screens: the cleared level, the next one and a fill
    /// between them.
    /// </summary>
    public class CNBResultProcess : MonoBehaviour
    {
        [SerializeField] private Image process;
        [SerializeField] private Text curLevel;
        [SerializeField] private Text nextLevel;

        /// <summary>
        /// GameLevel has already moved on, so the bar runs from GameLevel - 1 to GameLevel.
        /// </summary>
        public void OnLevelUp()
        {
            int level = CNBGameData.Instance.GameLevel;
            curLevel.text = (level - 1).ToString();
            nextLevel.text = level.ToString();
            process.fillAmount = 0;
        }

        public void MoveProcessWhenLevelUp()
        {
            CNBProgressBarAnimationUtil.ProgressAnimation(process, 0.5f);
        }
    }
}
