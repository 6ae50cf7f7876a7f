/*
 * Holds the state for the page offering plans a free user can upgrade to: login progress, upgrade
 * and purchase progress, the user's subscription response, a SignalR service and a processing
 * timer. The constructor sets none of these, so the flags start false, the counter at zero and the
 * references null.
 */
namespace JaltaRix.Rebrand.ViewModels.Features.Account
{
    using AutoMapper;

    using Microsoft.Extensions.Caching.Memory;
    using Microsoft.Extensions.Hosting;

    using Newtonsoft.Json;

    using JaltaRix.Interfaces;
    using JaltaRix.Services;

    using ALRITRA.Core.DTOs.Subscription.Results;

    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

    using Microsoft.Extensions.Configuration;

    /// <summary>
    /// The plans a free user can upgrade to.
    /// </summary>
    public class ComparePlansPageViewModel : BasePageViewModel
    {
        private string _purchaserID;
        private bool _loginComplete;
        private bool _performingUpgrade;
        private bool _purchaseProcessed;
        private GetUserSubscriptionResponse _subscriptionInfo;
        /// <summary>
        /// Stays null until something assigns it; the constructor takes no service.
        /// </summary>
        private ISignalRService _signalRService;
        private TerminateAtDeviceTimer _processingTimer;
        /// <summary>
        /// Counts login attempts, starting from zero.
        /// </summary>
        private int _loginAttempts;
        private bool _isModal;
        private bool _fromNewFlow;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparePlansPageViewModel" /> class.
        /// </summary>
        public ComparePlansPageViewModel()
        {
        }
    }
}
