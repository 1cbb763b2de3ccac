/*
 * Animation kinds; each name picks the icon sprite, e.g. cnb_coin_icon.
 */
namespace CNBUtil
{
    public enum AnimationType
    {
        coin
    }
}
