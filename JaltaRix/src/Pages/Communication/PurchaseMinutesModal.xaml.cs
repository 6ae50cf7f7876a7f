/*
 * Runs a modal page for buying add-on calling minutes and restoring past minute purchases. On
 * first appearance it makes sure the RevenueCat user matches the app's purchase customer id,
 * logging in again if needed, then loads the minute plans and the current balance. Picking a plan
 * hands its product id to PurchasesManager, opens a SignalR connection that listens for
 * "PurchaseProcessed", and starts the store purchase. A completed transaction is posted to the
 * backend, and the page then waits up to 30 seconds for the server message, refreshing the balance
 * either way. Restoring compares the purchaser's product count before and after a RevenueCat
 * restore.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.TPControls;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Pages.Navigation;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.Calling;
using JaltaRix.Managers;
using Rg.Plugins.Popup.Extensions;
using System.Linq;
using System.Collections.ObjectModel;

namespace JaltaRix.Pages.Communication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseMinutesModal : BaseContentPage
    {
        private readonly IRevenueCatService _revenueCatService;
        private readonly IAdjustService _adjustService;

        // Processing Minutes Connection
        private ISignalRService _signalRService;

        /// <summary>
        /// Set only while a completed purchase waits for the server; StopProcessingTimer stops it
        /// and sets it back to null.
        /// </summary>
        private TerminateAtDeviceTimer _processingTimer;

        private readonly BuyMinutesApiService _buyMinutesApiService;
        private readonly MyAccountApiService _myAccountApiService;
        private readonly PurchasesApiService _purchasesApiService;

        /// <summary>
        /// Last balance read from the account API; it changes only when that call reports success.
        /// </summary>
        private int PhoneMinutes { get; set; }
        private string PurchaserID { get; set; }
        private bool LoginComplete { get; set; }
        /// <summary>
        /// Counts login retries after failures; OnLoginAttemptFailed stops retrying once this
        /// reaches 10.
        /// </summary>
        private int LoginAttempts { get; set; }
        /// <summary>
        /// Product count taken before a restore; GetNewProductCount compares it with
        /// AfterRestoreProductCount to decide whether anything was restored.
        /// </summary>
        private int? OldProductCount { get; set; }
        private int? AfterRestoreProductCount { get; set; }
        /// <summary>
        /// Filled from the restore result's log info, so a restore attempt logged before any
        /// restore completes passes whatever these held before, null on the first attempt.
        /// </summary>
        private string OriginalAppUserId { get; set; }
        private string UsefulCustomerInfoJson { get; set; }

        /// <summary>
        /// Bound as the list's ItemsSource in the constructor, so adding plans here updates the
        /// visible list.
        /// </summary>
        readonly ObservableCollection<CallAddonMinutesPlan> _minutePlans = new ObservableCollection<CallAddonMinutesPlan>();

        #region Class Methods

        /// <summary>
        /// Any failure while resolving services or wiring the list is reported, and the error
        /// layout replaces the purchase layout.
        /// </summary>
        public PurchaseMinutesModal() : base(true, false)
        {
            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            try
            {
                // API services come from the app's service provider, while the platform services
                // below come from the Xamarin DependencyService.
                _buyMinutesApiService = Startup.ServiceProvider.GetService<BuyMinutesApiService>();
                _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
                _purchasesApiService = Startup.ServiceProvider.GetService<PurchasesApiService>();

                _adjustService = DependencyService.Get<IAdjustService>();
                _revenueCatService = DependencyService.Get<IRevenueCatService>();

                CallAddonMinutesPlansList.ItemsSource = _minutePlans;

                AddCloseButton();

                // Registers this page with the purchase manager; the public callbacks further down
                // are its entry points.
                PurchasesManager.InitForPage(this);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                ShowErrorLayout();
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                // The login check and data loading run only until FirstLoadComplete is set, so
                // later appearances skip them.
                if (!FirstLoadComplete)
                {
                    PurchaserID = DependencyService.Get<IRevenueCatService>().GetCurrentRCUserID();
                    // If the RevenueCat user already equals the purchase customer id, the login
                    // callback is invoked directly with success; otherwise a login starts unless
                    // one has already succeeded.
                    if (PurchaserID != PurchaseHelper.GetPurchaseCustomerID())
                    {
                        if (!LoginComplete)
                        {
                            // Login is callback based and not awaited, so plans and minutes load
                            // while it is still running.
                            DependencyService.Get<IRevenueCatService>().Login(OnLoginComplete);
                        }
                    }
                    else
                    {
                        OnLoginComplete(true, PurchaserID);
                    }

                    await FetchCallAddonMinutesPlans();
                    await UpdateCallingMinutes();
                }

                // The base handler runs only after both loads have finished, or after an exception
                // has been reported.
                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                // While a purchase is in progress, the timer, spinner and manager state are kept
                // so the purchase can still finish; otherwise all three are torn down.
                if (!PurchasesManager.CurrentPurchase_IsAttemptingPurchase())
                {
                    StopProcessingTimer();
                    if (!PurchasesManager.CurrentPurchase_IsAttemptingPurchase())
                    {
                        ClearPopupLoadingSpinner();
                    }
                    PurchasesManager.ClearManager();
                }

                // Runs in both cases, so the SignalR connection is dropped whenever the page
                // disappears.
                FinalizeCleanup();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// Success counts only if the returned id equals the purchase customer id. A successful
        /// login under any other id is treated as a failure and retried.
        /// </summary>
        void OnLoginComplete(bool success, string purchaserId)
        {
            try
            {
                if (string.Equals(purchaserId, PurchaseHelper.GetPurchaseCustomerID()))
                {
                    LoginComplete = success;

                    if (LoginComplete == false)
                    {
                        OnLoginAttemptFailed();
                    }
                    else
                    {
                        ShowPaywall();
                        PurchaserID = purchaserId;
                    }
                }
                else
                {
                    OnLoginAttemptFailed();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                LoginComplete = false;
            }
        }

        /// <summary>
        /// Worked count: the first login plus retries at LoginAttempts 0 through 9 gives 11 login
        /// calls in total; the eleventh failure sees 10 and shows the error layout instead.
        /// </summary>
        void OnLoginAttemptFailed()
        {
            if (LoginAttempts >= 10)
            {
                ShowErrorLayout();
            }
            else
            {
                LoginAttempts++;
                DependencyService.Get<IRevenueCatService>().Login(OnLoginComplete);
            }
        }

        /// <summary>
        /// Disconnects SignalR in the background, then pops the modal on the main thread;
        /// OnDisappearing will also request the disconnect.
        /// </summary>
        void CloseModal()
        {
            try
            {
                FinalizeCleanup();

                Device.InvokeOnMainThreadAsync(async () =>
                {
                    await Navigation.PopModalAsync();
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Hides the purchase layout and loading indicator and shows the error layout. Because the
        /// change is posted to the main thread, callers on any thread can use it.
        /// </summary>
        void ShowErrorLayout()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PurchaseMinutesLayout.IsVisible = false;
                ErrorStackLayout.IsVisible = true;
                PageLoadingIndicator.IsVisible = false;
            });
        }

        /// <summary>
        /// Mirror of ShowErrorLayout: shows the purchase layout once login has succeeded.
        /// </summary>
        void ShowPaywall()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    PurchaseMinutesLayout.IsVisible = true;
                    ErrorStackLayout.IsVisible = false;
                    PageLoadingIndicator.IsVisible = false;
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        void AddCloseButton()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Clearing first keeps a repeated call from adding a second Close item.
                    ToolbarItems.Clear();
                    var cancelItem = new ToolbarItem
                    {
                        Text = "Close"
                    };
                    cancelItem.Clicked += CancelItem_ClickedAsync;
                    ToolbarItems.Add(cancelItem);
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// True blocks the page during a purchase: a spinner with no text, and the toolbar emptied
        /// so the modal can't be closed. False clears the spinner and restores the Close button.
        /// </summary>
        public void SetUIPurchaseState(bool value)
        {
            if (value)
            {
                ShowPopupLoadingSpinner("");
                Device.BeginInvokeOnMainThread(() =>
                {
                    ToolbarItems.Clear();
                });
            }
            else
            {
                ClearPopupLoadingSpinner();
                Device.BeginInvokeOnMainThread(AddCloseButton);
            }
        }

        /// <summary>
        /// The label changes only when the balance fetch succeeds; a failed fetch leaves the
        /// previous text in place.
        /// </summary>
        async Task UpdateCallingMinutes()
        {
            try
            {
                if (await FetchAvailableMinutes())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CallingMinutesLabel.Text = $"Available Minutes: {PhoneMinutes}";
                    });
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Plans are appended, never replaced, so calling this again adds only plans the collection
        /// doesn't already contain, as judged by the plan type's equality. An unsuccessful result
        /// leaves the list unchanged.
        /// </summary>
        async Task FetchCallAddonMinutesPlans()
        {
            try
            {
                var callAddonsResult = await _buyMinutesApiService.GetCallAddonMinutesPlansAsync();
                if (callAddonsResult.Success)
                {
                    foreach (var plan in callAddonsResult.Value.Where(plan => !_minutePlans.Contains(plan)))
                    {
                        _minutePlans.Add(plan);
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Stores the balance in PhoneMinutes and returns whether the API call succeeded; an
        /// exception counts as false.
        /// </summary>
        async Task<bool> FetchAvailableMinutes()
        {
            try
            {
                var balanceResult = await _myAccountApiService.GetCompleteCallingBalanceAsync();
                if (balanceResult.Success)
                {
                    PhoneMinutes = balanceResult.Value;
                }
                return balanceResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        // EVENTS
        void CancelItem_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                CloseModal();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Clearing the selection afterwards lets the same plan be chosen again. That reset raises
        /// this handler a second time with no selected item, which the null check ignores.
        /// </summary>
        void CallAddonMinutesPlansList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (CallAddonMinutesPlansList.SelectedItem == null)
                {
                    return;
                }

                var plan = CallAddonMinutesPlansList.SelectedItem as CallAddonMinutesPlan;
                PrePurchaseMinutes(plan!.AppleProductID);

                CallAddonMinutesPlansList.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // Purchasing
        async Task PrepareSignalR()
        {
            // The connection is created only while the field is null, so repeated purchases reuse
            // one service. A failure resets the field so the next purchase tries again.
            try
            {
                if (_signalRService == null)
                {
                    _signalRService = DependencyService.Get<ISignalRService>();
                    _signalRService?.SetHub($"{AppSettings.SignalRHubBaseUrl}/hubs/mobilesignalrhub");
                    // The connection is awaited before the "PurchaseProcessed" handler is
                    // registered; the server message is routed to MinutesProcessed.
                    await _signalRService?.Connect();

                    _signalRService?.OnMessageReceived("PurchaseProcessed", MinutesProcessed);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                _signalRService = null;
            }
        }

        /// <summary>
        /// Failures are reported and the field is cleared, so the next PrepareSignalR builds a
        /// fresh service.
        /// </summary>
        async Task DisconnectSignalR()
        {
            try
            {
                if (_signalRService != null)
                {
                    await _signalRService.Disconnect();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                _signalRService = null;
            }
        }

        /// <summary>
        /// On iOS the argument is passed as an Apple product id, on Android as a package
        /// identifier; on any other platform no purchase is created, but the setup call still runs.
        /// </summary>
        void PrePurchaseMinutes(string offering)
        {
            try
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        // offering is apple productID for Apple
                        PurchasesManager.CreateAppleMinutesPurchase(offering);
                        break;
                    case Device.Android:
                        // offering is packageIdentifier for Android
                        PurchasesManager.CreateAndroidMinutesPurchase(offering);
                        break;
                }

                // The purchase is performed only if setup reports success, though SignalR
                // preparation starts either way.
                bool result = PurchasesManager.SetupSubscriptionPurchaseAttempt();

                // Starts the SignalR connection on a background task without awaiting it, so the
                // purchase may begin before the listener is registered.
                SetupSignalR();

                if (result)
                {
                    PurchasesManager.PerformPurchase();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                // Any exception clears the manager's current attempt so a new purchase can be
                // started, and a generic alert is shown.
                PurchasesManager.CurrentPurchase_ResetAttempt();

                ShowGenericErrorAlert();
            }
        }

        void SetupSignalR()
        {
            Task.Run(async () =>
            {
                await PrepareSignalR();
            });
        }

        /// <summary>
        /// Cancellation is checked first, so a cancelled result resets the attempt even if it
        /// carries a transaction id. A non-empty id counts as success, and anything else is treated
        /// as an error.
        /// </summary>
        public void OnPurchaseCompleteCallback(string transactionId, bool cancelled, Exception errorMessage)
        {
            try
            {
                if (cancelled)
                {
                    PurchasesManager.CurrentPurchase_ResetAttempt();
                }
                else if (!string.IsNullOrEmpty(transactionId))
                {
                    // Backend insert runs in the background and its result is discarded; the page
                    // relies on the SignalR message or the timeout instead.
                    Task.Run(async () =>
                    {
                        return await _purchasesApiService.InsertPurchaseAsync(transactionId);
                    });

                    // Shows the "Processing" spinner and starts the 30-second wait for the server.
                    StartProcessingTimer();

                    //NOTE: Adjust.com event added for tracking backend purchase of Minutes
                    _adjustService.TrackEvent("78sikc");
                }
                else
                {
                    PurchasesManager.CurrentPurchase_ResetAttempt();
                    ShowErrorAlert("Purchase Error", "There was an issue attempting the transaction.");

                    if (errorMessage != null)
                    {
                        RaygunHelper.SendInBackground(errorMessage);
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                ShowErrorAlert("Purchase Error", "There was an issue attempting the transaction.");
            }
        }

        /// <summary>
        /// Shows a store-specific error alert; on platforms other than iOS and Android nothing is
        /// shown.
        /// </summary>
        public void OnPurchaseFailedCallback()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    ShowErrorAlert("Purchase Error", "There was an issue attempting the transaction. Please make sure you are signed in to the App Store and try again.");
                    break;
                case Device.Android:
                    ShowErrorAlert("Purchase Error", "There was an issue attempting the transaction. Please make sure you are signed in to Google Play and try again.");
                    break;
            }
        }

        // Purchase Callback
        void StartProcessingTimer()
        {
            try
            {
                ShowPopupLoadingSpinner("Processing");

                // Created with a one-second interval and a deadline 30 seconds from now, an empty
                // first callback and OnTimerTimeout as the second.
                _processingTimer = new TerminateAtDeviceTimer(TimeSpan.FromSeconds(1), DateTime.Now.AddSeconds(30), () => { }, async () => await OnTimerTimeout());
                _processingTimer.Start();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Safe to call repeatedly: once stopped, the field is null and later calls do nothing.
        /// </summary>
        void StopProcessingTimer()
        {
            if (_processingTimer != null)
            {
                _processingTimer.Stop();
                _processingTimer = null;
            }
        }

        /// <summary>
        /// When the server hasn't confirmed within the deadline, the page unblocks and still
        /// reloads the balance, since the purchase may have been applied anyway.
        /// </summary>
        async Task OnTimerTimeout()
        {
            try
            {
                StopProcessingTimer();

                ClearPopupLoadingSpinner();
                SetUIPurchaseState(false);

                await UpdateCallingMinutes();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Runs when the server sends "PurchaseProcessed": it stops the wait, unblocks the page,
        /// confirms with an alert and reloads the balance.
        /// </summary>
        async void MinutesProcessed(string transactionId)
        {
            try
            {
                // Only stops the timer; the field keeps its reference until StopProcessingTimer
                // runs.
                _processingTimer?.Stop();

                ClearPopupLoadingSpinner();
                SetUIPurchaseState(false);

                Device.BeginInvokeOnMainThread(() =>
                {
                    Acr.UserDialogs.UserDialogs.Instance
                                   .Alert("Minutes have been added to your balance.",
                                                      title: "Purchase Complete!",
                                                      okText: null);
                });

                await UpdateCallingMinutes();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Disconnect runs on a background task without being awaited, so callers continue
        /// immediately.
        /// </summary>
        void FinalizeCleanup()
        {
            Task.Run(async () =>
            {
                await DisconnectSignalR();
            });
        }

        /// <summary>
        /// Restore only starts after the user confirms the popup, which then calls AttemptRestore.
        /// </summary>
        async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                var popup = new AlertPopup("Restore my minutes", "If you have already purchased calling minutes, and you don’t see them applied to your minutes balance, we can attempt to restore your purchases on this device. Do you want to try to restore now?", AttemptRestore, "Confirm and restore my minutes");
                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// First step of a chain of callbacks: count products, restore, count again
        /// (GetCurrentProductCount → OnRestoreComplete → GetNewProductCount). Each failing step
        /// clears the spinner, shows "Restore Failed" and logs an unsuccessful attempt.
        /// </summary>
        void AttemptRestore()
        {
            try
            {
                ShowPopupLoadingSpinner("");
                _revenueCatService.GetCurrentPurchaserProductCount(GetCurrentProductCount);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                ClearPopupLoadingSpinner();
                ShowErrorAlert("Restore Failed", "Could not restore any purchases.");
                _revenueCatService.LogMinutesRestoreAttempt(OriginalAppUserId, UsefulCustomerInfoJson, false);
            }
        }

        /// <summary>
        /// A successful count is saved as the baseline before the restore is requested.
        /// </summary>
        void GetCurrentProductCount(bool success, int count)
        {
            if (success)
            {
                OldProductCount = count;
                _revenueCatService.RestoreMinutes(OnRestoreComplete);
            }
            else
            {
                ClearPopupLoadingSpinner();
                ShowErrorAlert("Restore Failed", "Could not restore any purchases.");
                _revenueCatService.LogMinutesRestoreAttempt(OriginalAppUserId, UsefulCustomerInfoJson, false);
            }
        }

        /// <summary>
        /// The log info is saved before checking success, so the log call that follows sees this
        /// attempt's values. A reported error is sent to Raygun whether or not the restore
        /// succeeded.
        /// </summary>
        void OnRestoreComplete(bool success, bool hasSubscriptions, (string, string) logInfo, Exception error)
        {
            OriginalAppUserId = logInfo.Item1;
            UsefulCustomerInfoJson = logInfo.Item2;

            if (success)
            {
                    _revenueCatService.GetCurrentPurchaserProductCount(GetNewProductCount);
            }
            else
            {
                ClearPopupLoadingSpinner();
                ShowErrorAlert("Restore Failed", "Could not restore any purchases.");
                _revenueCatService.LogMinutesRestoreAttempt(OriginalAppUserId, UsefulCustomerInfoJson, false);
            }

            if (error != null)
            {
                RaygunHelper.SendInBackground(error);
            }
        }

        /// <summary>
        /// Clears the spinner at once, because this is the last callback in the restore chain.
        /// </summary>
        void GetNewProductCount(bool success, int count)
        {
            ClearPopupLoadingSpinner();

            if (success)
            {
                AfterRestoreProductCount = count;

                // Example: 3 products before and 4 after gives "Restore Successful" and logs true.
                // With 3 both times, or no baseline, it gives "Restore Complete" and logs false.
                var title = OldProductCount.HasValue && OldProductCount.Value != AfterRestoreProductCount.Value
                    ? "Restore Successful"
                    : "Restore Complete";
                var message = OldProductCount.HasValue && OldProductCount.Value != AfterRestoreProductCount.Value
                    ? "Missing minutes have been restored and added to your available minutes balance."
                    : "No missing purchases were found.";

                ShowErrorAlert(title, message);
                _revenueCatService.LogMinutesRestoreAttempt(OriginalAppUserId, UsefulCustomerInfoJson,
                    OldProductCount.HasValue && OldProductCount.Value != AfterRestoreProductCount.Value);
            }
            else
            {
                ShowErrorAlert("Restore Failed", "Could not restore any purchases.");
                _revenueCatService.LogMinutesRestoreAttempt(OriginalAppUserId, UsefulCustomerInfoJson, false);
            }
        }
        #endregion

        /// <summary>
        /// Public wrapper that exposes the base page's generic error alert.
        /// </summary>
        public void ShowBaseGenericErrorAlert()
        {
            ShowGenericErrorAlert();
        }
    }
}
