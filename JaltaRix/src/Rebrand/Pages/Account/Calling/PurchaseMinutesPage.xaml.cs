/*
 * Lets the user buy add-on calling minutes, restore missing minute purchases and see their minutes
 * balance. A restore is a chain of store callbacks: count the purchaser's products, restore, count
 * again, then compare the two counts to choose the alert and the logged result. A purchase starts
 * when a plan is selected. A successful store callback records the transaction and starts a
 * 30-second processing timer. Whichever comes first, a "PurchaseProcessed" hub message or the
 * timer's deadline, refreshes the balance. The restore callbacks share the count and log fields,
 * and the purchase paths share the timer and hub connection fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseMinutesPage : BaseSubPage
    {
        /// <summary>
        /// Last balance read by FetchAvailableMinutes, and shown only after a successful fetch.
        /// </summary>
        private int PhoneMinutes { get; set; }
        private string PurchaserID { get; set; }
        private bool LoginComplete { get; set; }
        private int LoginAttempts { get; set; }
        /// <summary>
        /// The services below are resolved in the constructor. If resolution throws, the
        /// constructor catches it, so later members may find these fields null.
        /// </summary>
        private readonly IRevenueCatService _revenueCatService;
        private readonly IAdjustService _adjustService;
        /// <summary>
        /// Created lazily by PrepareSignalR and reset to null whenever connecting or disconnecting
        /// throws, so the next purchase tries a fresh connection.
        /// </summary>
        private ISignalRService _signalRService;
        /// <summary>
        /// Bound once as the list's ItemsSource; FetchCallAddonMinutesPlans only appends to it, so
        /// the list updates through collection notifications.
        /// </summary>
        private ObservableCollection<CallAddonMinutesPlan> _minutePlans = new ObservableCollection<CallAddonMinutesPlan>();
        /// <summary>
        /// Set by StartProcessingTimer for each completed transaction; the hub handler and the
        /// timeout both stop it so only one finishing path stays active.
        /// </summary>
        private TerminateAtDeviceTimer _processingTimer;
        /// <summary>
        /// Product count before the restore. While it is null, the restore is reported as finding
        /// nothing, whatever the later count.
        /// </summary>
        private int? OldProductCount { get; set; }
        private int? AfterRestoreProductCount { get; set; }
        /// <summary>
        /// Filled from the restore callback's log tuple and passed to every
        /// LogMinutesRestoreAttempt call. A failure before the first restore completes logs
        /// whatever values earlier attempts left.
        /// </summary>
        private string OriginalAppUserId { get; set; }
        private string UsefulCustomerInfoJson { get; set; }
        private readonly BuyMinutesApiService _buyMinutesApiService;
        private readonly MyAccountApiService _myAccountApiService;
        private readonly PurchasesApiService _purchasesApiService;
        
        public PurchaseMinutesPage() : base(true, true)
        {
            InitializeComponent();

            // Navigation is attached before the try block, so a failure in service lookup still
            // leaves the header and footer working.
            AttachNavigation(NavHeader, PageFooter);
            
            try
            {
                _buyMinutesApiService = Startup.ServiceProvider.GetService<BuyMinutesApiService>();
                _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
                _purchasesApiService = Startup.ServiceProvider.GetService<PurchasesApiService>();
                _adjustService = DependencyService.Get<IAdjustService>();
                _revenueCatService = DependencyService.Get<IRevenueCatService>();

                CallAddonMinutesPlansList.ItemsSource = _minutePlans;
                // Initial text comes from the cached CallingData balance; a later refresh replaces
                // it with the "Available Minutes: N" format.
                AvailableMinutesLabel.Text = $"{CallingData.Balance} minutes";

                // Registers this page with PurchasesManager, which is assumed to call the public
                // callbacks below.
                PurchasesManager.InitForPage(this);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                // Users below the Premium tier have the page popped. Execution then continues to
                // fetch plans and call the base handler.
                if (UserData.ActiveSubscription.Tier < (int)ALRITRA.Core.Models.Subscription.SubscriptionLevels.Premium)
                {
                    await PopPageAsync();
                }

                // Plans are fetched on every appearance. Duplicates are filtered when added, so
                // returning to the page does not repeat entries.
                await FetchCallAddonMinutesPlans();
                
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        /// <summary>
        /// Opens the restore popup with this page passed in; AttemptRestore is public so that popup
        /// can start the restore chain.
        /// </summary>
        private async void RestoreMinutesButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var restoreMinutesPopup = new RestoreMinutesPopup(this);
                await ShowPopupPageAsync(restoreMinutesPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Starts the restore chain. The spinner stays visible until a failure branch or
        /// GetNewProductCount clears it.
        /// </summary>
        public void AttemptRestore()
        {
            try
            {
                ShowPopupLoadingSpinner("");
                _revenueCatService.GetCurrentPurchaserProductCount(GetCurrentProductCount);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
                ShowErrorAlert("Restore Failed", "Could not restore any purchases.");
                _revenueCatService.LogMinutesRestoreAttempt(OriginalAppUserId, UsefulCustomerInfoJson, false);
            }
        }

        /// <summary>
        /// First callback of the chain. The count is saved only on success and is needed for the
        /// comparison after the restore.
        /// </summary>
        private void GetCurrentProductCount(bool success, int count)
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
        /// Stores the log tuple before branching so the success path and the failure path both log
        /// the same values. An error is reported even when success is true.
        /// </summary>
        private void OnRestoreComplete(bool success, bool hasSubscriptions, (string OriginalAppUserId, string UsefulCustomerInfoJson) logInfo, Exception error)
        {
            OriginalAppUserId = logInfo.OriginalAppUserId;
            UsefulCustomerInfoJson = logInfo.UsefulCustomerInfoJson;
            
            if (success)
            {
                // Counts products again so GetNewProductCount can compare with OldProductCount.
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
        /// The spinner is cleared first because this is the last step of the chain on both
        /// branches.
        /// </summary>
        private void GetNewProductCount(bool success, int count)
        {
            ClearPopupLoadingSpinner();
            
            if (success)
            {
                AfterRestoreProductCount = count;
                
                // Worked case: old count 3 and new count 5 give "Restore Successful" and log true.
                // Old 3 and new 3, or an old count of null, give "Restore Complete" and log false.
                var title = OldProductCount == null || OldProductCount == AfterRestoreProductCount ? 
                    "Restore Complete" : "Restore Successful";
                var message = OldProductCount == null || OldProductCount == AfterRestoreProductCount ? 
                    "No missing purchases were found." : "Missing minutes have been restored and added to your available minutes balance.";
                
                ShowErrorAlert(title, message);
                _revenueCatService.LogMinutesRestoreAttempt(OriginalAppUserId, UsefulCustomerInfoJson, OldProductCount != null && OldProductCount != AfterRestoreProductCount);
            }
            else
            {
                ShowErrorAlert("Restore Failed", "Could not restore any purchases.");
                _revenueCatService.LogMinutesRestoreAttempt(OriginalAppUserId, UsefulCustomerInfoJson, false);
            }
        }

        /// <summary>
        /// This can be called from the hub's thread, so the handler is marshalled to the main
        /// thread. It stops the timer so the timeout path does not also run.
        /// </summary>
        private async void MinutesProcessed(string transactionId)
        {
            try
            {
                // Re-enters itself on the main thread and returns, so every step below runs on the
                // UI thread.
                if (Device.IsInvokeRequired)
                {
                    Device.BeginInvokeOnMainThread(() => MinutesProcessed(transactionId));
                    return;
                }

                // Only stops the timer and leaves the field set; StopProcessingTimer is the path
                // that also clears it.
                _processingTimer?.Stop();
                    
                ClearPopupLoadingSpinner();
                    
                SetUIPurchaseState(false);
                    
                await UpdateCallingMinutes();
                
                await ToastBar.ShowAsync("Success! Minutes have been added.", 3000, false, true, "");
                
                // Popping is queued after the toast's await finishes, so the success message is
                // shown before the page closes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PopPageAsync();
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void PrePurchaseMinutes(string offering)
        {
            try
            {
                // Only iOS and Android build a purchase. On other platforms the setup and purchase
                // calls below still run without a platform purchase being created.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        PurchasesManager.CreateAppleMinutesPurchase(offering);
                        break;
                    case Device.Android:
                        PurchasesManager.CreateAndroidMinutesPurchase(offering);
                        break;
                }

                var initResult = PurchasesManager.SetupSubscriptionPurchaseAttempt();

                // The hub connection is started in the background and not awaited, so the store
                // purchase can begin before the connection is ready.
                SetupSignalR();
                
                if (initResult)
                {
                    PurchasesManager.PerformPurchase();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                PurchasesManager.CurrentPurchase_ResetAttempt();
                ShowGenericErrorAlert();
            }
        }

        private void SetupSignalR()
        {
            // Runs on a pool thread. PrepareSignalR catches its own exceptions, so this task does
            // not fault.
            Task.Run(async () =>
            {
                await PrepareSignalR();
            });
        }

        private async Task PrepareSignalR()
        {
            try
            {
                // Connects and subscribes only once per page instance while the service is alive,
                // so repeated purchases do not add more handlers.
                if (_signalRService == null)
                {
                    _signalRService = DependencyService.Get<ISignalRService>();
                    
                    _signalRService?.SetHub(AppSettings.SignalRHubBaseUrl + "/hubs/mobilesignalrhub");

                    await _signalRService?.Connect();
                    
                    _signalRService?.OnMessageReceived("PurchaseProcessed",
                        MinutesProcessed);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                _signalRService = null;
            }
        }

        /// <summary>
        /// Disconnects without clearing the field on success; the field is reset only when
        /// disconnecting throws.
        /// </summary>
        private async Task DisconnectSignalR()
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


        private void CallAddonMinutesPlansList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing the selection at the end fires this handler again with a null item,
                // which this check ignores. Clearing it also lets the same plan be chosen twice in
                // a row.
                if (CallAddonMinutesPlansList.SelectedItem != null)
                {
                    var selectedItem = CallAddonMinutesPlansList.SelectedItem as CallAddonMinutesPlan;

                    PrePurchaseMinutes(selectedItem.AppleProductID);
                    
                    CallAddonMinutesPlansList.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// A cancelled purchase only resets the attempt and shows no alert. A non-empty transaction
        /// id counts as success; an empty id is treated as an error.
        /// </summary>
        public void OnPurchaseCompleteCallback(string transactionId, bool cancelled, Exception errorMessage)
        {
            try
            {
                if (cancelled)
                {
                    PurchasesManager.CurrentPurchase_ResetAttempt();
                    return;
                }

                if (!string.IsNullOrEmpty(transactionId))
                {
                    // The insert is fire-and-forget, so its failures are not seen here, and the
                    // timer starts without waiting for it.
                    Task.Run(async () => await _purchasesApiService.InsertPurchaseAsync(transactionId));
                    StartProcessingTimer();
                    _adjustService.TrackEvent("ADJUST_EVENT_TOKEN");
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
        /// Shows a store-specific sign-in hint; on other platforms nothing is shown.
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

        /// <summary>
        /// True shows an unlabelled spinner and false clears any spinner.
        /// </summary>
        public void SetUIPurchaseState(bool value)
        {
            if (value)
            {
                ShowPopupLoadingSpinner("");
            }
            else
            {
                ClearPopupLoadingSpinner();
            }
        }

        public void ShowBaseGenericErrorAlert()
        {
            ShowGenericErrorAlert();
        }

        private void StartProcessingTimer()
        {
            try
            {
                ShowPopupLoadingSpinner("Processing");
                // Created with a one-second interval, a deadline 30 seconds from now, an empty
                // first callback and OnTimerTimeout as the second.
                _processingTimer = new TerminateAtDeviceTimer(new TimeSpan(0, 0, 1), DateTime.Now.AddSeconds(30),
                    () => { }, async () => { await OnTimerTimeout(); });
                _processingTimer.Start();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Nulling the field after stopping keeps a later stop call from acting on an old timer.
        /// </summary>
        private void StopProcessingTimer()
        {
            if (_processingTimer != null)
            {
                _processingTimer.Stop();
                _processingTimer = null;
            }
        }

        /// <summary>
        /// Fallback when no hub message arrives in time. It refreshes the balance but, unlike
        /// MinutesProcessed, shows no toast and keeps the page open.
        /// </summary>
        private async Task OnTimerTimeout()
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
        /// The label is changed only when the fetch succeeds. For example, a balance of 120 shows
        /// "Available Minutes: 120", and a failure leaves the old text.
        /// </summary>
        private async Task UpdateCallingMinutes()
        {
            try
            {
                var result = await FetchAvailableMinutes();

                if (result)
                {
                    // The label update is marshalled to the main thread because callers can run
                    // after awaits off the UI thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AvailableMinutesLabel.Text = $"Available Minutes: {PhoneMinutes}";
                    });
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task FetchCallAddonMinutesPlans()
        {
            try
            {
                var result = await _buyMinutesApiService.GetCallAddonMinutesPlansAsync();

                if (result.Success)
                {
                    // The filter uses the collection's Contains, so whether a refetched plan
                    // counts as already present depends on CallAddonMinutesPlan's equality.
                    foreach (var plan in result.Value.Where(plan => !_minutePlans.Contains(plan)))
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

        private async Task<bool> FetchAvailableMinutes()
        {
            try
            {
                // PhoneMinutes is changed only on success, and the returned flag tells
                // UpdateCallingMinutes whether to redraw. An exception is reported and returns
                // false.
                var result = await _myAccountApiService.GetCompleteCallingBalanceAsync();

                if (result.Success)
                {
                    PhoneMinutes = result.Value;
                }
                
                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
    }
}
