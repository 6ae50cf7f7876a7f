namespace JaltaRix
{
    /// <summary>
    /// One Braintree plan the upgrade page offers: the text the picker shows and the plan ID the
    /// subscription is created with.
    /// </summary>
    public class BraintreeSubscriptionType
    {
        public string DisplayText { get; set; }
        public string PlanID { get; set; }
    }
}
