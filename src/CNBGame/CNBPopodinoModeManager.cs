namespace CNBGame
{
    /// <summary>
    /// Switches the whole game into Popodino (grid) mode. Login sets it from the remote review-mode
    /// switch.
    /// </summary>
    public class CNBPopodinoModeManager : Singleton<CNBPopodinoModeManager>
    {
        public bool PopodinoModeEnable { get; set; }
    }
}
