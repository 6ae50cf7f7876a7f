/*
 * Reloads user subscription data when the page appears and offers two actions: retry and contact.
 * Retry checks the active subscription and, on success, routes to subscription management for the
 * current platform. Management branches first on the runtime platform and then on the active
 * subscription's type. Depending on the type, it either opens the store's subscription page or
 * shows an alert saying the subscription must be managed elsewhere. Each handler catches its own
 * exceptions and reports them in the background instead of showing them to the user.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Pages.Support;
using JaltaRix.TPControls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionErrorPage : BaseContentPage
    {
        private readonly UserDataManager _userDataManager;

        public SubscriptionErrorPage() : base(true)
        {
            // Resolved from the shared service provider and used without a null check, so it must
            // be registered before this page is constructed.
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            // Because of the await, base.OnAppearing runs only after the check finishes; an
            // exception here is not caught in this method.
            await _userDataManager.UserSubscriptionEmptyCheck(forceReload: false);
            base.OnAppearing();
        }

        /// <summary>
        /// Does nothing on any platform other than Android or iOS.
        /// </summary>
        async Task ManageSubscription()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                await ManageAndroidSubscriptions();
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                await ManageiOSSubscriptions();
            }
        }

        private async Task ManageAndroidSubscriptions()
        {
            try
            {
                // Repeats the platform test, so calling this method on another platform has no
                // effect.
                if (Device.RuntimePlatform == Device.Android)
                {
                    // Runs before UserData.ActiveSubscription.Type is read below, so that the
                    // switch works on loaded data.
                    await _userDataManager.ActiveSubscriptionEmptyCheck(forceReload: false);
                    var appleSubscription = new AlertConfig { Title = "Apple Subscription", Message = "Your Apple subscription cannot be managed on this App." };
                    var unknownSubscription = new AlertConfig { Title = "Manage Subscription", Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website." };

                    // Of the listed types, only Android opens a store page here; the others show
                    // an alert, and unlisted types fall to the default and do nothing.
                    switch (UserData.ActiveSubscription.Type)
                    {
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Enterprise:
                            UserDialogs.Instance.Alert(unknownSubscription);
                            break;
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Sconnect:
                            UserDialogs.Instance.Alert(unknownSubscription);
                            break;
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Android:
                            await Launcher.TryOpenAsync("https://play.google.com/store/account/subscriptions");
                            break;
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Apple:
                            UserDialogs.Instance.Alert(appleSubscription);
                            break;
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Professional:
                            UserDialogs.Instance.Alert(appleSubscription);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures from the check, the switch or the launcher end here and are reported in
                // the background, so the user sees no message.
                RaygunHelper.SendInBackground(e);
            }

        }

        private async Task ManageiOSSubscriptions()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Loads the active subscription before its type is read, as in the Android
                    // path.
                    await _userDataManager.ActiveSubscriptionEmptyCheck(forceReload: false);
                    var googleSubscription = new AlertConfig { Title = "Non-Apple Subscription", Message = "In order to manage your DraneVel subscription, please log on to your account on the DraneVel website and navigate to Account Settings > Account Type." };
                    // Apple and Professional open the App Store subscription page; Enterprise,
                    // Sconnect and Android show alerts; any other type does nothing.
                    switch (UserData.ActiveSubscription.Type)
                    {
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Enterprise:
                            UserDialogs.Instance.Alert(googleSubscription);
                            break;
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Sconnect:
                            UserDialogs.Instance.Alert(googleSubscription);
                            break;
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Android:
                            var androidSubscription = new AlertConfig { Title = "Non-Apple Subscription", Message = "Your Google Play Store subscription cannot be managed on this device." };
                            UserDialogs.Instance.Alert(androidSubscription);
                            break;
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Apple:
                            await Launcher.TryOpenAsync("itms-apps://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");
                            break;
                        case ALRITRA.Core.Models.Subscription.SubscriptionTypes.Professional:
                            await Launcher.TryOpenAsync("itms-apps://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is reported in the background and swallowed, as in the Android path.
                RaygunHelper.SendInBackground(e);
            }
        }


        private async void RetryButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Uses the same non-forced check as the management paths, which call it again
                // afterwards.
                var result = await _userDataManager.ActiveSubscriptionEmptyCheck(forceReload: false);
                // A false result leaves the page unchanged and shows no message.
                if (result)
                {
                    await ManageSubscription();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ContactButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A null or empty auth token is treated as signed out, so the contact page opens
                // in anonymous mode; otherwise it opens for the signed-in user.
                if (string.IsNullOrEmpty(AppSettings.AuthToken))
                {
                    await PushNavigationPage(new ContactUsPage(anonymousUser: true));

                }
                else
                {
                    await PushNavigationPage(new ContactUsPage(anonymousUser: false));

                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

            }
        }
    }
}
