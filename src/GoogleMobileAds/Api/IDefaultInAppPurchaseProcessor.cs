namespace GoogleMobileAds.Api
{
    /*
        Default IAP processing interface.  This surface area allows AdMob to
        notify the client when an in-app purchase is initiated, and it also lets
        you communicate to AdMob when a particular IAP should be processed or
        not.
        Note: This is only supported on Android via the AdMob inapp purchase
        notification feature.
     */
    public interface IDefaultInAppPurchaseProcessor
    {
        /*
        Public Key, use this with the AdMob
        SDK's InAppPurchaseProcessor class to verify signed IAP messages.
             */
        string AndroidPublicKey { get; }

        /*
        Notifies the client that an in-app purchase is complete.
             */
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /*
        Used by AdMob to ask the client if a specific purchase sku is valid
        for IAP processing.  The client should return true if the SKU is
        valid; otherwise false.
             */
        bool IsValidPurchase(string sku);
    }
}
