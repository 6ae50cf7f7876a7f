namespace JaltaRix.Rebrand.ViewModels.Features.Account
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
    /// View model for the notifications settings page.
    /// </summary>
    public class NotificationSettingsPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// Backing fields for the two notification toggles. They go through SetProperty, so two-way
        /// switch bindings stay in step with the view model.
        /// </summary>
        private bool _emailNotificationsEnabled;
        private bool _inAppNotificationsEnabled;

        /// <summary>
        /// Gets or sets the emailNotificationsEnabled.
        /// </summary>
        public bool EmailNotificationsEnabled
        {
            get => this._emailNotificationsEnabled;
            // Assigning the value it already holds raises no PropertyChanged, so reloading
            // identical settings does not trigger handlers that listen for changes.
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
        /// Gets or sets the account info.
        /// </summary>
        public AccountInfo AccountInfo { get; set; }
    }
}
