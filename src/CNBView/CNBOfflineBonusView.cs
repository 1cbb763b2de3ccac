using CNBData;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// Shows the coins earned while away; Collect credits them and closes.
    /// </summary>
    public class CNBOfflineBonusView : CNBWindowBase
    {
        [SerializeField] private Text coins;

        void Start()
        {
            coins.text = CNBOfflineDataManager.Instance.OfflineCoins.ToString();
        }

        public void Collect()
        {
            CNBOfflineDataManager.Instance.CollectOfflineCoins();
            Close();
        }
    }
}
