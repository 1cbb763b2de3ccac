namespace CNBData
{
    using GiftClient;
    /// <summary>
    /// Store set-up: hands the server's IAP list to the purchase manager.
    /// </summary>
    public class CNBIapStoreManager : Singleton<CNBIapStoreManager>
    {
        // The store layout the server assigns to this user.
        public int StoreUIParamIndex { get; set; }

        public void InitIAP()
        {
            CNBRoot.CNBPurchaseManager.Instance.InitIapConfig(GiftConfigCache.Instance.IAPConfig);
        }
    }
}
