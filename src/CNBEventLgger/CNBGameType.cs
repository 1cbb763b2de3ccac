/*
 * Game mode whose name becomes the second argument of every tracked event.
 */
namespace CNBEventLgger
{
    public enum CNBGameType
    {
        normal
    }
}
