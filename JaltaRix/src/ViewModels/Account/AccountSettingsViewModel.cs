/*
 * Holds the state of an account settings screen as bindable properties: profile text, a phone
 * verification flag, calling-minutes text with its own visibility switch, feature and notification
 * toggles, subscription text, a billing-error flag and the loaded AccountInfo. Every property
 * except AccountInfo writes its backing field through the base class's SetProperty. Nothing here
 * loads, saves or links one value to another.
 */
using System.Runtime.CompilerServices;
using ALRITRA.Core.Models.UserAccount;
using Xamarin.Essentials;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Account
{
    public class AccountSettingsViewModel : BaseViewModel
    {
        private string _fullName;
        public string FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value);
        }

        private string _emailAddress;
        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        private string _phoneNumber;
        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        /// <summary>
        /// The verified flag is stored apart from PhoneNumber, so changing the number does not
        /// reset it, and whoever updates one must update the other.
        /// </summary>
        private bool _phoneNumberVerified;
        public bool PhoneNumberVerified
        {
            get => _phoneNumberVerified;
            set => SetProperty(ref _phoneNumberVerified, value);
        }

        /// <summary>
        /// Calling minutes are held as a string rather than a number, so any parsing or formatting
        /// happens outside this class. Visibility is decided by ShowCallingMinutes alone, not by
        /// this value.
        /// </summary>
        private string _callingMinutes;
        public string CallingMinutes
        {
            get => _callingMinutes;
            set => SetProperty(ref _callingMinutes, value);
        }

        private bool _showCallingMinutes;
        public bool ShowCallingMinutes
        {
            get => _showCallingMinutes;
            set => SetProperty(ref _showCallingMinutes, value);
        }

        private bool _mfaEnabled;
        public bool MfaEnabled
        {
            get => _mfaEnabled;
            set => SetProperty(ref _mfaEnabled, value);
        }

        private bool _biometricsEnabled;
        public bool BiometricsEnabled
        {
            get => _biometricsEnabled;
            set => SetProperty(ref _biometricsEnabled, value);
        }

        private bool _phoneCallingEnabled;
        public bool PhoneCallingEnabled
        {
            get => _phoneCallingEnabled;
            set => SetProperty(ref _phoneCallingEnabled, value);
        }

        private bool _videoCallingEnabled;
        public bool VideoCallingEnabled
        {
            get => _videoCallingEnabled;
            set => SetProperty(ref _videoCallingEnabled, value);
        }

        private bool _emailNotificationsEnabled;
        public bool EmailNotificationsEnabled
        {
            get => _emailNotificationsEnabled;
            set => SetProperty(ref _emailNotificationsEnabled, value);
        }

        private bool _inAppNotificationsEnabled;
        public bool InAppNotificationsEnabled
        {
            get => _inAppNotificationsEnabled;
            set => SetProperty(ref _inAppNotificationsEnabled, value);
        }

        private string _subscriptionType;
        public string SubscriptionType
        {
            get => _subscriptionType;
            set => SetProperty(ref _subscriptionType, value);
        }

        private string _subscriptionDetails;
        public string SubscriptionDetails
        {
            get => _subscriptionDetails;
            set => SetProperty(ref _subscriptionDetails, value);
        }

        /// <summary>
        /// This flag is set independently of SubscriptionType and SubscriptionDetails, and nothing
        /// here raises or clears it when those change.
        /// </summary>
        private bool _showDoubleAppleBillingError;
        public bool ShowDoubleAppleBillingError
        {
            get => _showDoubleAppleBillingError;
            set => SetProperty(ref _showDoubleAppleBillingError, value);
        }

        /// <summary>
        /// Unlike the other members, this is an auto-property, so assigning it bypasses
        /// SetProperty. None of the properties above are filled from it here.
        /// </summary>
        public AccountInfo AccountInfo { get; set; }
    }
}
