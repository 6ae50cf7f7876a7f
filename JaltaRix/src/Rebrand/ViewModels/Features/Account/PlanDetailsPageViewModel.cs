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
    /// View model for the plan details page.
    /// </summary>
    public class PlanDetailsPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// These are string fields for display text. A null value is passed to the bound label
        /// unchanged.
        /// </summary>
        private string _subscriptionType;
        private string _subscriptionDetails;
        /// <summary>
        /// Drives whether the double Apple billing error labels are visible. Because it notifies,
        /// the labels can be shown or hidden at any time after the page is bound.
        /// </summary>
        private bool _showDoubleAppleBillingError;
        private bool _performingUpgrade;

        /// <summary>
        /// Gets or sets the subscription type.
        /// </summary>
        public string SubscriptionType
        {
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
        /// Gets or sets a value indicating whether double Apple Billing Error Labels should be displayed.
        /// </summary>
        public bool ShowDoubleAppleBillingError
        {
            get => this._showDoubleAppleBillingError;
            set => SetProperty(ref this._showDoubleAppleBillingError, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether an upgrade is being performed.
        /// </summary>
        public bool PerformingUpgrade
        {
            // Bindings watching this flag, such as a busy indicator or a disabled button, update
            // when it flips. Only a real change from false to true or back raises the event.
            get => this._performingUpgrade;
            set => SetProperty(ref this._performingUpgrade, value);
        }
    }
}
