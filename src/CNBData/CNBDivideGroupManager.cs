namespace CNBData
{
    /// <summary>
    /// A/B test groups. No group folder is assigned, so every config keeps its own path.
    /// </summary>
    public class CNBDivideGroupManager : Singleton<CNBDivideGroupManager>
    {
        public string AdjustResourcePath(string configName)
        {
            return configName;
        }
    }
}
