/*
 * Prefab paths for the map item and map view.
 */
namespace CNBViewMap
{
    public class CNBMapViewConst
    {
        public const string MapItem = "Map/CNBMapItem";
        public const string MapView = "Map/CNBMapView";
    }
}
