namespace CNBGame
{
    /// <summary>
    /// Idle comes first, so a new controller starts on the home screen.
    /// </summary>
    public enum CNBGameStatus
    {
        Idle,       // home screen
        Gaming,     // playing
        Wait,       // paused, or waiting for a revive decision
        GameOver,
        Guide,      // tutorial hint, time frozen
        UpGrade     // level-up screen
    }
}
