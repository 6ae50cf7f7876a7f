namespace ALRITRA.Core.Models.Subscription
{
    /// <summary>
    /// None is zero, so the default value means there is no subscription.
    /// </summary>
    public enum SubscriptionTypes
    {
        None,
        Braintree,
        Apple,
        AppleRenewing,
        Stripe,
        PlayStore,
        Promotional,
        Amazon,

        /// <summary>
        /// The app's pages name the store subscriptions as below (the website subscription is the
        /// Braintree one, a complimentary one is Promotional). School, Enterprise, Sconnect,
        /// Professional and the duplicate Apple subscription are kinds of their own after Amazon.
        /// </summary>
        AppleSubscription = Apple,
        IOS = Apple,
        Ios = Apple,
        IOS_Purchase = Apple,
        GooglePlaySubscription = PlayStore,
        Android = PlayStore,
        WebSubscription = Braintree,
        ComplimentarySubscription = Promotional,
        SchoolSubscription = 8,
        AppleDuplicateSubscription = 9,
        Enterprise = 10,
        Sconnect = 11,
        Professional = 12,

        /// <summary>
        /// The older account settings page names them by where they were bought: DtcTpCom is the
        /// website (Braintree) one; the two Verizon ones are kinds of their own after Professional.
        /// </summary>
        DtcTpCom = Braintree,
        GooglePlayStoreCom = PlayStore,
        iOSAppStoreCom = Apple,
        VzWirelessCom = 13,
        VzAppStoreCom = 14
    }
}
