namespace JaltaRix.Rebrand.ViewModels.Features.Account.GeneralInfo
{
    using AutoMapper;

    using NativeMedia;

    using JaltaRix.Constants;
    using JaltaRix.Helpers;
    using JaltaRix.Services;

    using ALRITRA.Core.Enums;
    using ALRITRA.Core.Models.UserAccount;

    using Xamarin.Forms;

    /// <summary>
    /// View model for the general settings page.
    /// </summary>
    public class GeneralInfoPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// This page shows the same account fields as the free-user page but has no invite or
        /// matching state. AccountInfo is an auto-property, so replacing it does not refresh the
        /// bound fields; each field must be set on its own to notify the view.
        /// </summary>
        private string _fullName;
        private string _emailAddress;
        private string _phoneNumber;
        private bool _phoneNumberVerified;
        private bool _mfaEnabled;
        private bool _biometricsEnabled;

        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        public string FullName
        {
            get => this._fullName;
            set => SetProperty(ref this._fullName, value);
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
            // PhoneNumberVerified is not derived from PhoneNumber. Setting a new number leaves
            // this flag as it was.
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
        /// Gets or sets the account info.
        /// </summary>
        public AccountInfo AccountInfo { get; set; }
    }
}
