/*
 * Item kinds that a CNBPropItemModel can carry in gain-item events.
 */
namespace CNBEventLgger
{
    public enum CNBPropItemType
    {
        background
    }
}
