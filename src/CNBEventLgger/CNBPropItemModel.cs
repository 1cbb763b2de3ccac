/*
 * Item type and name, serialised to JSON for gain-item events.
 */
namespace CNBEventLgger
{
    public class CNBPropItemModel
    {
        public CNBPropItemType item_type;
        public string item_name;
    }
}
