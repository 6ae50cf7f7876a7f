namespace JaltaRix.Rebrand.ViewModels.Features.Account.Calling
{

    using AutoMapper;

    using Microsoft.Extensions.Caching.Memory;
    using Microsoft.Extensions.Configuration;

    using Newtonsoft.Json;

    using PhoneNumbers;

    using Services;

    using ALRITRA.Core.DTOs.Signup.Results;
    using ALRITRA.Core.Enums;
    using ALRITRA.Core.Models.UserAccount;

    using Xamarin.Forms;

    /// <summary>
    /// View model for the calling settings page.
    /// </summary>
    public class CallingSettingsPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// This view model holds account, calling, notification and subscription state for one
        /// page. Each backed property raises PropertyChanged only on a real change. AccountInfo is
        /// an auto-property and does not notify when replaced.
        /// </summary>
        private string _fullName;
        private string _emailAddress;
        private string _phoneNumber;
        private bool _phoneNumberVerified;
        /// <summary>
        /// Calling minutes are kept as a display string rather than a number, so no arithmetic or
        /// range check happens here.
        /// </summary>
        private string _callingMinutes;
        /// <summary>
        /// Visibility of the minutes is a separate flag. Setting CallingMinutes does not show or
        /// hide it.
        /// </summary>
        private bool _showCallingMinutes;
        private bool _mfaEnabled;
        private bool _phoneCallingEnabled;
        private bool _videoCallingEnabled;
        private bool _emailNotificationsEnabled;
        private bool _inAppNotificationsEnabled;
        private string _subscriptionType;
        private string _subscriptionDetails;
        private bool _showDoubleAppleBillingError;

        /// <summary>
        /// Gets or sets the fullName.
        /// </summary>
        public string FullName
        {
            get => this._fullName;
            set => SetProperty(ref this._fullName, value);
        }

        /// <summary>
        /// Gets or sets the emailAddress.
        /// </summary>
        public string EmailAddress
        {
            get => this._emailAddress;
            set => SetProperty(ref this._emailAddress, value);
        }

        /// <summary>
        /// Gets or sets the phoneNumber.
        /// </summary>
        public string PhoneNumber
        {
            get => this._phoneNumber;
            set => SetProperty(ref this._phoneNumber, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the phone number is verified.
        /// </summary>
        public bool PhoneNumberVerified
        {
            get => this._phoneNumberVerified;
            set => SetProperty(ref this._phoneNumberVerified, value);
        }

        /// <summary>
        /// Gets or sets the callingMinutes.
        /// </summary>
        public string CallingMinutes
        {
            get => this._callingMinutes;
            set => SetProperty(ref this._callingMinutes, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show CallingMinutes.
        /// </summary>
        public bool ShowCallingMinutes
        {
            get => this._showCallingMinutes;
            set => SetProperty(ref this._showCallingMinutes, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether MFA is enabled.
        /// </summary>
        public bool MfaEnabled
        {
            get => this._mfaEnabled;
            set => SetProperty(ref this._mfaEnabled, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to phone calling enabled.
        /// </summary>
        public bool PhoneCallingEnabled
        {
            // Phone calling and video calling are separate toggles. Changing one leaves the other
            // unchanged.
            get => this._phoneCallingEnabled;
            set => SetProperty(ref this._phoneCallingEnabled, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to video calling enabled.
        /// </summary>
        public bool VideoCallingEnabled
        {
            get => this._videoCallingEnabled;
            set => SetProperty(ref this._videoCallingEnabled, value);
        }

        /// <summary>
        /// Gets or sets the emailNotificationsEnabled.
        /// </summary>
        public bool EmailNotificationsEnabled
        {
            // These duplicate the toggles on the notification settings page. The two view models
            // share no state, so a change on one page does not appear on the other.
            get => this._emailNotificationsEnabled;
            set => SetProperty(ref this._emailNotificationsEnabled, value);
        }

        /// <summary>
        /// Gets or sets the inAppNotificationsEnabled.
        /// </summary>
        public bool InAppNotificationsEnabled
        {
            get => this._inAppNotificationsEnabled;
            set => SetProperty(ref this._inAppNotificationsEnabled, value);
        }

        /// <summary>
        /// Gets or sets the subscriptionType.
        /// </summary>
        public string SubscriptionType
        {
            get => this._subscriptionType;
            set => SetProperty(ref this._subscriptionType, value);
        }

        /// <summary>
        /// Gets or sets the subscriptionDetails.
        /// </summary>
        public string SubscriptionDetails
        {
            get => this._subscriptionDetails;
            set => SetProperty(ref this._subscriptionDetails, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether double Apple Billing Error Labels should be displayed.
        /// </summary>
        public bool ShowDoubleAppleBillingError
        {
            // This flag has the same name as the one on the plan details page but lives in a
            // separate field, so each page must set it on its own.
            get => this._showDoubleAppleBillingError;
            set => SetProperty(ref this._showDoubleAppleBillingError, value);
        }

        /// <summary>
        /// Gets or sets the account info.
        /// </summary>
        public AccountInfo AccountInfo { get; set; }
    }
}
