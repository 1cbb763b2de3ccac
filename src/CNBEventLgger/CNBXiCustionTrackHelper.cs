/*
 * Each Track method builds a label: the current level for a level start, or the JSON of the model
 * for a level end or an item gain. It then passes the event name, the game mode name and that
 * label to EventLogger. Calls made before PreTrackInit are dropped, not queued.
 */
using CNBData;
using LitJson;

namespace CNBEventLgger
{
    /// <summary>
    /// Custom level and item events, recorded through EventLogger once PreTrackInit has run.
    /// </summary>
    public class CNBXiCustionTrackHelper : Singleton<CNBXiCustionTrackHelper>
    {
        private bool _ready;

        public void PreTrackInit()
        {
            _ready = true;
        }

        public void TrackStartLevel(CNBGameType gameType)
        {
            // For example, level 7 gives the label cnb_level_7.
            Track("xi_level_start", gameType, "cnb_level_" + CNBGameData.Instance.GameLevel);
        }

        public void TrackEndLevel(CNBGameType gameType, CNBGainCollectionModel model)
        {
            Track("xi_level_end", gameType, JsonMapper.ToJson(model));
        }

        public void TrackGainItem(CNBGameType gameType, CNBPropItemModel model)
        {
            Track("xi_gain_item", gameType, JsonMapper.ToJson(model));
        }

        private void Track(string eventName, CNBGameType gameType, string label)
        {
            if (_ready)
            {
                Singleton<EventLogger>.Instance.LogEvent(eventName, gameType.ToString(), label);
            }
        }
    }
}
