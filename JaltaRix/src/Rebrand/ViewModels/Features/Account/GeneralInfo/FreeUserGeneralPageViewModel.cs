namespace JaltaRix.Rebrand.ViewModels.Features.Account.GeneralInfo
{

    using AutoMapper;

    using NativeMedia;

    using PhoneNumbers;

    using JaltaRix.Constants;

    using ALRITRA.Core.DTOs.Signup.Results;
    using ALRITRA.Core.Models.UserAccount;

    using Xamarin.Forms;

    /// <summary>
    /// View model for the general settings page for free users.
    /// </summary>
    public class FreeUserGeneralPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// Bound state for this page. Each value below goes through SetProperty, so only a real
        /// change notifies the view. UnmatchedInfo and AccountInfo are auto-properties and raise
        /// nothing when replaced.
        /// </summary>
        private bool _showInvitePrompt;
        private bool _showMatchSuccess;
        private bool _matched;
        private string _fullName;
        private string _inviteCode;
        private string _emailAddress;
        private string _phoneNumber;
        private bool _phoneNumberVerified;
        private bool _mfaEnabled;
        private bool _biometricsEnabled;
        private string _subscriptionType;
        private string _subscriptionDetails;

        /// <summary>
        /// Gets or sets the unmatched account info.
        /// </summary>
        public GetUnmatchedAccountInfoResult UnmatchedInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show the invite prompt; or else the warning prompt.
        /// </summary>
        public bool ShowInvitePrompt
        {
            // When false, the page shows the warning prompt instead of the invite prompt, so the
            // two prompts are never driven by separate flags.
            get => this._showInvitePrompt;
            set => SetProperty(ref this._showInvitePrompt, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the match success message.
        /// </summary>
        public bool ShowMatchSuccess
        {
            get => this._showMatchSuccess;
            set => SetProperty(ref this._showMatchSuccess, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a code has been confirmed.
        /// </summary>
        public bool Matched
        {
            // Matched and ShowMatchSuccess are separate flags. Setting one does not set the other,
            // so callers must update both.
            get => this._matched;
            set => SetProperty(ref this._matched, value);
        }

        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        public string FullName
        {
            get => this._fullName;
            set => SetProperty(ref this._fullName, value);
        }

        /// <summary>
        /// Gets or sets the invite code.
        /// </summary>
        public string InviteCode
        {
            // The invite code is held as raw text exactly as entered or assigned. No trimming or
            // checking happens here.
            get => this._inviteCode;
            set => SetProperty(ref this._inviteCode, value);
        }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        public string EmailAddress
        {
            get => this._emailAddress;
            set => SetProperty(ref this._emailAddress, value);
        }

        /// <summary>
        /// Gets or sets the phone number.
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
            // PhoneNumberVerified is stored separately from PhoneNumber. Changing the number does
            // not reset it.
            get => this._phoneNumberVerified;
            set => SetProperty(ref this._phoneNumberVerified, value);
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
        /// Gets or sets a value indicating whether biometrics is enabled.
        /// </summary>
        public bool BiometricsEnabled
        {
            get => this._biometricsEnabled;
            set => SetProperty(ref this._biometricsEnabled, value);
        }

        /// <summary>
        /// Gets or sets the subscription type.
        /// </summary>
        public string SubscriptionType
        {
            // The subscription text is stored as plain strings, so the page shows whatever it is
            // given, including null.
            get => this._subscriptionType;
            set => SetProperty(ref this._subscriptionType, value);
        }

        /// <summary>
        /// Gets or sets the subscription details.
        /// </summary>
        public string SubscriptionDetails
        {
            get => this._subscriptionDetails;
            set => SetProperty(ref this._subscriptionDetails, value);
        }

        /// <summary>
        /// Gets or sets the account info.
        /// </summary>
        public AccountInfo AccountInfo { get; set; }
    }
}
