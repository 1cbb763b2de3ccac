using System;
using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// Final game over: the run's score and the best score; Home resets the game and opens the
    /// home view again.
    /// </summary>
    public class CNBGameOverResultView : MonoBehaviour
    {
        [SerializeField] private Text score;
        [SerializeField] private Text bestScore;

        private void Start()
        {
            int curScore = Convert.ToInt32(CNBGameController.Instance.CurScore);
            if (curScore > CNBGameData.Instance.BestScore)
            {
                CNBGameData.Instance.BestScore = curScore;
            }
            score.text = curScore.ToString();
            bestScore.text = "Best Score: " + CNBGameData.Instance.BestScore;
        }

        private void BackHome()
        {
            WindowManager.CloseView("CNBGameOverResultView");
            WindowManager.CloseView("CNBScoreView");
            CNBGameController.Instance.ResetGame();
            WindowManager.ShowView("HomeView/CNBHomeView");
        }
    }
}
