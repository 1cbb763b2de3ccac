/*
 * String fields that JsonMapper serialises as the label of the level-end event.
 */
namespace CNBEventLgger
{
    public class CNBGainCollectionModel
    {
        public string in_game_coins;
        public string in_game_diamonds;
        public string after_game_coins;
        public string after_game_diamonds;
        public string progress;
    }
}
