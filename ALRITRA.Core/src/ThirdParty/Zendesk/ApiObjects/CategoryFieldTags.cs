namespace ALRITRA.Core.ThirdParty.Zendesk.ApiObjects
{
    /// <summary>
    /// The Zendesk tags of the contact form's category field; a support ticket carries one of them
    /// as its CategoryFieldTag. Zendesk tags are lower case with underscores.
    /// </summary>
    public static class CategoryFieldTags
    {
        public const string AccountableCalling = "accountable_calling";
        public const string Attachments = "attachments";
        public const string CreatingAccount = "creating_account";
        public const string DomesticViolence = "domestic_violence";
        public const string Free = "free";
        public const string Notifications = "notifications";
        public const string Other = "other";
        public const string Payment = "payment";
        public const string ProfessionalInquiry = "professional_inquiry";
        public const string ReceivedErrorMessage = "received_error_message";
        public const string Records = "records";
        public const string SignIn = "sign_in";
        public const string Suggestion = "suggestion";
        public const string Timestamp = "timestamp";
        public const string CoParentingAndCoffeeEvent = "co_parenting_and_coffee_event";
    }
}
