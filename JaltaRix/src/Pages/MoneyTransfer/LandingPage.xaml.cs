/*
 * Drives the entry screen of the money transfer section by fetching the user's payment state once
 * and routing from it. On first appearance it runs FetchMoneyTransferData in the background, which
 * loads account, customer, terms-acceptance and transfer data into one shared
 * MoneyTransferManager. That method returns a MoneyTransferUiPath, and it may also have replaced
 * the root page already. DeterminePath then maps the returned path to one of five in-page layouts:
 * welcome video, MFA disabled, terms of service, error or suspended status. The button handlers
 * later read flags the fetch stored on the manager, so the fetch has to finish before they can
 * act.
 */
using AutoMapper;
using AutoMapper.Configuration;
using Acr.UserDialogs;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using System.Threading.Tasks;
using JaltaRix.TPControls;
using Xamarin.Essentials;
using JaltaRix.Data;
using System.Timers;

using JaltaRix.Pages.Signup;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Services;
using JaltaRix.ViewModels;

using Rg.Plugins.Popup.Services;
using JaltaRix.Models.MoneyTransfer;
using ALRITRA.Core.Models.MoneyTransfer;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Managers;
using JaltaRix.Pages.Support;
using JaltaRix.Pages.MoneyTransfer.FundingSources;
using JaltaRix.Pages.MoneyTransfer.ExpressPay;
using JaltaRix.Pages.Signup.CreateAccount;


namespace JaltaRix.Pages.MoneyTransfer
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LandingPage : BaseContentPage
    {
        private readonly UserDataManager _userDataManager;
        /// <summary>
        /// Initialised here and again in each constructor; it holds every fetched result and is
        /// handed to the next page, so the pages that follow work from the same data.
        /// </summary>
        MoneyTransferManager MoneyTransferManager { get; set; } = new MoneyTransferManager();
        /// <summary>
        /// When true, a user with no payment customer skips the welcome video and goes straight to
        /// the terms layout.
        /// </summary>
        bool SkipWelcomeStep { get; set; }

        /// <summary>
        /// Exceptions during construction are reported, not rethrown, so a failed
        /// InitializeComponent still yields a page object.
        /// </summary>
        public LandingPage(bool skipWelcomeStep = false) : base(true, false)
        {
            try
            {
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                InitializeComponent();
                MoneyTransferManager = new MoneyTransferManager();
                SkipWelcomeStep = skipWelcomeStep;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// A plain new LandingPage() binds to this overload rather than the optional-parameter one,
        /// leaving SkipWelcomeStep at false.
        /// </summary>
        public LandingPage() : base(true, false)
        {
            try
            {
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                InitializeComponent();
                MoneyTransferManager = new MoneyTransferManager();              
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The fetch runs only while FirstLoadComplete is false. The catch here covers failures in
        /// starting the work, and failures inside the fetch come back as ExceptionError from its
        /// own catch.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                if (!FirstLoadComplete)
                {
                    Func<Task> fetchAndRoute = async () =>
                    {
                        // ConfigureAwait(false) lets DeterminePath continue off the UI thread,
                        // which is why every Show method marshals its changes through
                        // BeginInvokeOnMainThread.
                        MoneyTransferUiPath determinedPath = await FetchMoneyTransferData().ConfigureAwait(false);

                        DeterminePath(determinedPath);
                    };

                    BackgroundTaskHelper.TryRun(fetchAndRoute);
                }
            }
            catch (Exception ex)
            {
                DeterminePath(MoneyTransferUiPath.ExceptionError);
                RaygunHelper.SendInBackground(ex);
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Each Show method makes exactly one of the five layouts visible and hides the page
        /// loading indicator, so the layouts never overlap.
        /// </summary>
        private void ShowMfaDisabledLayout()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WelcomeLayout.IsVisible = false;
                MfaDisabledLayout.IsVisible = true;
                DwollaTosLayout.IsVisible = false;
                ErrorStackLayout.IsVisible = false;
                CustomerSolStatusLayout.IsVisible = false;
                PageLoadingIndicator.IsVisible = false;
            });
        }

        private void ShowErrorLayout()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WelcomeLayout.IsVisible = false;
                MfaDisabledLayout.IsVisible = false;
                DwollaTosLayout.IsVisible = false;
                ErrorStackLayout.IsVisible = true;
                CustomerSolStatusLayout.IsVisible = false;
                PageLoadingIndicator.IsVisible = false;
            });
        }

        private void ShowCustomerSolStatusLayout()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WelcomeLayout.IsVisible = false;
                MfaDisabledLayout.IsVisible = false;
                DwollaTosLayout.IsVisible = false;
                ErrorStackLayout.IsVisible = false;
                CustomerSolStatusLayout.IsVisible = true;
                PageLoadingIndicator.IsVisible = false;
            });
        }

        /// <summary>
        /// The video reset is queued as a second main-thread call after the layout switch. Setting
        /// AutoPlay to false and calling Stop keeps the how-to video from playing until the user
        /// starts it.
        /// </summary>
        private void ShowWelcomeLayout()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    WelcomeLayout.IsVisible = true;
                    MfaDisabledLayout.IsVisible = false;
                    DwollaTosLayout.IsVisible = false;
                    ErrorStackLayout.IsVisible = false;
                    CustomerSolStatusLayout.IsVisible = false;
                    PageLoadingIndicator.IsVisible = false;

                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    VideoStepPlayer.IsVisible = true;
                    VideoStepPlayer.Source = AppSettings.PaymentsHowToUrl;
                    VideoStepPlayer.AutoPlay = false;
                    VideoStepPlayer.Stop();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The terms layout is shown first, with its own loading indicator. DetermineTosPath then
        /// either fills it or navigates away when the terms are already accepted.
        /// </summary>
        private async Task ShowDwollaTosLayout()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WelcomeLayout.IsVisible = false;
                MfaDisabledLayout.IsVisible = false;
                DwollaTosLayout.IsVisible = true;
                ErrorStackLayout.IsVisible = false;
                CustomerSolStatusLayout.IsVisible = false;
                PageLoadingIndicator.IsVisible = false;
            });

            await DetermineTosPath();
        }

        /// <summary>
        /// Swaps the terms loading indicator for the web view once DetermineTosPath has assigned
        /// the HTML source.
        /// </summary>
        private void ShowDwollaTos()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TosDisplay.IsVisible = true;
                TosLoadingIndicator.IsVisible = false;
            });
        }

        /// <summary>
        /// Stops, mutes and clears the video before leaving the welcome layout. The MfaEnabled flag
        /// read below was set by FetchMoneyTransferData from UserData.
        /// </summary>
        private async void GetStartedButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    VideoStepPlayer.Stop();
                    VideoStepPlayer.Volume = 0;
                    VideoStepPlayer.IsVisible = false;
                    VideoStepPlayer.Source = null;
                });

                // The customer form (VerifyIdentityPage) waits behind its own welcome until this
                // one, the payments welcome, has been seen.
                AppSettings.HasViewedPaymentsWelcome = true;

                if (MoneyTransferManager.MfaEnabled)
                {
                    await ShowDwollaTosLayout();
                }
                else
                {
                    ShowMfaDisabledLayout();                    
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reads DwollaTosAccepted, which GetDwollaTosAccepted filled during
        /// FetchMoneyTransferData. Accepted terms skip straight to identity verification, otherwise
        /// the terms are fetched and shown. A failed fetch falls back to the error layout.
        /// </summary>
        private async Task DetermineTosPath()
        {
            if (!MoneyTransferManager.DwollaTosAccepted)
            {
                bool tosFetched = await MoneyTransferManager.GetDwollaTos();

                if (tosFetched)
                {
                    // The viewport meta tag is prepended so the terms HTML renders at device width
                    // with zoom capped at 1.
                    string setHtml = "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>" + MoneyTransferManager.DwollaTos.TermsOfServiceHtml;

                    HtmlWebViewSource source = new HtmlWebViewSource();
                    source.Html = setHtml;

                    // The source assignment is queued on the main thread before ShowDwollaTos
                    // queues the visibility swap, so the content is set first.
                    Device.BeginInvokeOnMainThread(() => TosDisplay.Source = source);

                    ShowDwollaTos();
                } 
                else
                {
                    ShowErrorLayout();
                }
            } 
            else
            {                
                SetRootNavigationPage(new Rebrand.Pages.Payments.VerifyIdentityPage());
            }
        }


        private async void AddMfaButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The Payments origin type is passed to the MFA setup page along with an empty
                // string.
                await PushNavigationPage(new AddMFAPage(AddMfaFromPageType.Payments, ""), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows a spinner, repeats the whole fetch, applies the resulting path and then clears the
        /// spinner. Because FetchMoneyTransferData catches its own exceptions, the clear step is
        /// reached whenever the fetch fails.
        /// </summary>
        private async void RetryButton_Clicked(object sender, EventArgs e)
        {
            async Task RetryAction()
            {
                ShowPopupLoadingSpinner("");

                var newPath = await FetchMoneyTransferData();

                DeterminePath(newPath);

                ClearPopupLoadingSpinner();
            }

            BackgroundTaskHelper.TryRun(RetryAction);
        }

        /// <summary>
        /// Success does nothing because the fetch has already replaced the root page on every path
        /// that returns it. Every missing-data case, NoConnection and ExceptionError share the one
        /// error layout. For example, NoCustomer with SkipWelcomeStep true leads to
        /// ShowDwollaTosLayout and then DetermineTosPath.
        /// </summary>
        private async void DeterminePath(MoneyTransferUiPath status)
        {
            try
            {
                switch (status)
                {
                    case MoneyTransferUiPath.NoConnection:
                        ShowErrorLayout();
                        break;

                    case MoneyTransferUiPath.MissingAccountInfo:
                        ShowErrorLayout();
                        break;

                    case MoneyTransferUiPath.NoCustomer:
                        if (SkipWelcomeStep)
                        {
                            await ShowDwollaTosLayout();
                        }
                        else
                        {
                            ShowWelcomeLayout();
                        }
                        break;

                    case MoneyTransferUiPath.MissingCustomerInfo:
                        ShowErrorLayout();
                        break;

                    case MoneyTransferUiPath.MfaDisabled:
                        ShowMfaDisabledLayout();
                        break;

                    case MoneyTransferUiPath.CustomerSolState:
                        ShowCustomerSolStatusLayout();
                        break;

                    case MoneyTransferUiPath.MissingCoparentCustomerInfo:
                        ShowErrorLayout();
                        break;

                    case MoneyTransferUiPath.MissingFundingSourceData:
                        ShowErrorLayout();
                        break;

                    case MoneyTransferUiPath.MissingTransferData:
                        ShowErrorLayout();
                        break;

                    case MoneyTransferUiPath.ExceptionError:
                        ShowErrorLayout();
                        break;

                    case MoneyTransferUiPath.Success:                        
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ShowErrorLayout();
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Checks run in a fixed order: connectivity, account info, customer, then, only for
        /// verified customers, coparent, funding sources, the ExpressPay intro and the transfer
        /// lists. The first failure returns its own path. Paths that end on a new page call
        /// SetRootNavigationPage here and return Success.
        /// </summary>
        private async Task<MoneyTransferUiPath> FetchMoneyTransferData()
        {
            try
            {
                if (!App.HasConnectivity())
                {
                    return MoneyTransferUiPath.NoConnection;
                }

                bool retreivedAccountBalance = await MoneyTransferManager.GetAccountInfo().ConfigureAwait(false);

                // A null MfaEnabled on UserData counts as disabled, so an existing customer in
                // that state gets the MFA disabled layout.
                MoneyTransferManager.MfaEnabled = UserData.MfaEnabled ?? false;

                if (retreivedAccountBalance)
                {
                    bool fetchedCustomer = await MoneyTransferManager.GetCustomer();
                                        
                    // Acceptance is fetched even when the customer fetch fails, and its return
                    // value is not checked. DetermineTosPath later reads the stored
                    // DwollaTosAccepted.
                    await MoneyTransferManager.GetDwollaTosAccepted();
                    
                    if (fetchedCustomer)
                    {
                        // A successful fetch that yields a null customer means no payment customer
                        // exists yet, and leads to the welcome or terms flow.
                        if (MoneyTransferManager.Customer == null)
                        {
                            return MoneyTransferUiPath.NoCustomer;
                        } else {
                            if (!MoneyTransferManager.MfaEnabled)
                            {
                                return MoneyTransferUiPath.MfaDisabled;
                            } else {
                                // Customers still waiting for data or unverified go to identity
                                // verification with this manager, so that page reuses the loaded
                                // state.
                                if (MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.WaitingForData || MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.Unverified)
                                {
                                    SetRootNavigationPage(new Rebrand.Pages.Payments.VerifyIdentityPage(MoneyTransferManager));

                                    return MoneyTransferUiPath.Success;
                                }
                                else if (MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.SuspendedConfirmationInProgress || MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.SuspendedConfirmationNeeded)
                                {
                                    return MoneyTransferUiPath.CustomerSolState;
                                }
                                else if (MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.Verified)
                                {
                                    // A verified customer needs the coparent and then the funding
                                    // sources, and each failure maps to its own error path before
                                    // any transfer data is requested.
                                    bool dataFetchSuccess = await MoneyTransferManager.GetCoparent().ConfigureAwait(false);

                                    if (!dataFetchSuccess)
                                    {
                                        return MoneyTransferUiPath.MissingCoparentCustomerInfo;
                                    }

                                    bool sourcesFetched = await MoneyTransferManager.GetFundingSourcesAsync();

                                    if (!sourcesFetched)
                                    {
                                        return MoneyTransferUiPath.MissingFundingSourceData;
                                    }

                                    // At tier 2 or above, a customer who has never viewed the
                                    // ExpressPay intro is sent to it before any transfers are
                                    // loaded. Tier 1 skips this check.
                                    if (UserData.ActiveSubscription.Tier >= 2)
                                    {
                                        if (!MoneyTransferManager.Customer.ExpressPayIntroLastViewed.HasValue)
                                        {
                                            SetRootNavigationPage(new ExpressPayNotificationPage(MoneyTransferManager));

                                            return MoneyTransferUiPath.Success;
                                        }
                                    }
                                    
                                    // All four lists are requested, but only the transfer and
                                    // request results decide the outcome. Wallet and scheduled
                                    // payment failures do not stop routing.
                                    bool transfersUpdated = await MoneyTransferManager.GetMoneyTransfers().ConfigureAwait(false);
                                    await MoneyTransferManager.GetWalletTransfers().ConfigureAwait(false);
                                    bool requestsUpdated = await MoneyTransferManager.GetMoneyRequests().ConfigureAwait(false);
                                    await MoneyTransferManager.GetScheduledPayments().ConfigureAwait(false);
                                    
                                    if (transfersUpdated && requestsUpdated)
                                    {
                                        // Any verification status other than Unverified goes to
                                        // FundingSourcesPage. Unverified with 0 transfers and 0
                                        // requests also goes there. Unverified with, say, 3
                                        // transfers goes to MoneyTransferPage instead.
                                        if (MoneyTransferManager.Customer.VerificationStatus != MoneyTransferCustomerVerificationStatus.Unverified || (MoneyTransferManager.Transfers.Count == 0 && MoneyTransferManager.Requests.Count == 0))
                                        {
                                            SetRootNavigationPage(new FundingSourcesPage(MoneyTransferManager));

                                            return MoneyTransferUiPath.Success;
                                        }
                                        else
                                        {
                                            SetRootNavigationPage(new MoneyTransferPage(MoneyTransferManager));

                                            return MoneyTransferUiPath.Success;
                                        }
                                    }
                                    else
                                    {
                                        return MoneyTransferUiPath.MissingTransferData;
                                    }
                                } 
                                else
                                {
                                    // Any other customer status, such as one not listed in these
                                    // branches, is treated as missing customer info.
                                    return MoneyTransferUiPath.MissingCustomerInfo;
                                }
                            }
                        }
                    } 
                    else
                    {
                        return MoneyTransferUiPath.MissingCustomerInfo;
                    }                    
                }
                else
                {
                    return MoneyTransferUiPath.MissingAccountInfo;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the sequence is reported and turned into ExceptionError, so
                // callers always receive a path instead of an exception.
                RaygunHelper.SendInBackground(ex);
                return MoneyTransferUiPath.ExceptionError;
            }
        }
        /// <summary>
        /// Uses the ItemID of the terms that DetermineTosPath fetched. The checkbox enables this
        /// button only once those terms are present. A false result leaves the page as it is.
        /// </summary>
        private async void AcceptButton_Clicked(object sender, EventArgs e)
        {
            bool accepted = await MoneyTransferManager.AcceptDwollaTos(MoneyTransferManager.DwollaTos.ItemID);
            
            if (accepted)
            {
                SetRootNavigationPage(new Rebrand.Pages.Payments.VerifyIdentityPage());
            }
        }

        /// <summary>
        /// Checking the box enables Accept only when the terms object has loaded, while unchecking
        /// always disables it and greys it out.
        /// </summary>
        private void TOSCheckbox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                if (MoneyTransferManager.DwollaTos != null)
                {
                    AcceptButton.BackgroundColor = Color.FromHex("#0a6968");
                    AcceptButton.IsEnabled = true;
                }
            } else
            {
                AcceptButton.BackgroundColor = Color.LightGray;
                AcceptButton.IsEnabled = false;
            }
            
        }

        /// <summary>
        /// Returns to the welcome layout, which also reloads the video source.
        /// </summary>
        private void TosCancelButton_Clicked(object sender, EventArgs e)
        {
            ShowWelcomeLayout();
        }


        private async void ContactUsTapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the contact page pushed onto the navigation stack, with false passed to
                // the page and to both push options.
                await PushNavigationPage(new ContactUsPage(false), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


    }
}
