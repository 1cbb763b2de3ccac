using System.Collections.Generic;
using CNBViewMap;

namespace CNBData
{
    /// <summary>
    /// The lucky spin. Nothing spins the wheel, so the free spin is always ready.
    /// </summary>
    public class CNBSpinDataManager : Singleton<CNBSpinDataManager>
    {
        // The names are the ContentType text of the spin table.
        public enum SpinContentType
        {
            double_coins,
            double_fire_speed,
            magnet_force,
            coins,
            diamonds
        }

        // The wheel's contents, from the spin table, in wheel order.
        public List<CNBMapContentModel> SpinContents;

        public void Init()
        {
            SpinContents = CNBMapContentModel.GetMapContentConfig();
        }

        public bool SpinIsReady()
        {
            return true;
        }
    }
}
