/*
 * Holds the string names under which game events are posted and observed through
 * NotificationCenter. The events run from game start and game over, through level progress, score,
 * skin and map changes, to the return to the main UI.
 */
namespace CNBGame
{
    /// <summary>
    /// NotificationCenter calls the observer's method named like the notification, so each value
    /// equals its name.
    /// </summary>
    public static class CNBGameNotificationConst
    {
        /// <summary>
        /// Changing a value here also means renaming every observer method that handles that
        /// notification.
        /// </summary>
        public const string OnGameStart = "OnGameStart";
        public const string OnGameContinue = "OnGameContinue";
        public const string OnGameOver = "OnGameOver";
        public const string OnLevelUpGrade = "OnLevelUpGrade";
        public const string OnGamingScoreChange = "OnGamingScoreChange";
        public const string OnUpGradeProcessChange = "OnUpGradeProcessChange";
        public const string OnCompleteLevel = "OnCompleteLevel";
        public const string OnCannonSkinChange = "OnCannonSkinChange";
        public const string OnMapSkinChange = "OnMapSkinChange";
        public const string RefreshUIAfterNewMap = "RefreshUIAfterNewMap";
        public const string OnUserPackageShowStateChange = "OnUserPackageShowStateChange";
        public const string OnBackToMainUI = "OnBackToMainUI";
    }
}
