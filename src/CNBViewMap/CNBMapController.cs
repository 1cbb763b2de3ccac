
/*
 * Singleton that opens and closes the map window through WindowManager. It keeps the CNBMapView
 * component obtained in LoadMapView, so ShowMapView and HidemapView do nothing until a load has
 * happened.
 */
namespace CNBViewMap
{
    public class CNBMapController:Singleton<CNBMapController>
    {
        private CNBMapView _mapView;
        
        public void LoadMapView()
        {
            var mapViewGameObject = WindowManager.ShowView(CNBMapViewConst.MapView, WindowLevel.Max);
            _mapView = mapViewGameObject.GetComponent<CNBMapView>();
        }

        public void DestroyMapView()
        {
            WindowManager.CloseView(CNBMapViewConst.MapView);
        }

        public void ShowMapView()
        {
            if (_mapView != null)
            {
                _mapView.Show();
            }
        }

        public void HidemapView()
        {
            if (_mapView != null)
            {
                _mapView.Hide();
            }
        }
    }
}
