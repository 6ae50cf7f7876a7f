/*
 * Runs a form that sends a money transfer, either as a new payment or to fulfil an existing
 * request. Each digit typed into AmountEntry is added to a cents string, which becomes Amount and
 * the dollar labels. The amount, the note and the chosen funding source then decide whether the
 * fee panel shows and the pay button is enabled. A fee quote from the API is cached for the
 * confirm popups and the request builders. Pressing pay opens a scheduled or an immediate
 * confirmation popup; when it closes confirmed, the page builds a DTO, calls the API, and then
 * navigates or shows an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer.FundingSources;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateTransferPage : BaseContentPage
    {
        /// <summary>
        /// Digits typed so far, read as cents with no separator: "1234" means $12.34. Empty means
        /// no digit has been entered or all were deleted.
        /// </summary>
        private string AmountString { get; set; } = String.Empty;

        /// <summary>
        /// Created once per page instance, so every immediate transfer request this page builds
        /// carries the same Key.
        /// </summary>
        private Guid TransferKeyGuid { get; } = Guid.NewGuid();

        /// <summary>
        /// Set only by the request-fulfilling constructor. Its Id is copied into both request DTOs
        /// when FulfillingRequest is true.
        /// </summary>
        private GetMoneyTransferRequestResponse Request { get; set; }

        private readonly MoneyTransferApiService _moneyTransferApiService;

        private MoneyTransferManager _moneyTransferManager;

        /// <summary>
        /// Null until a funding source is chosen, and IsPaymentValid fails while it is null. Both
        /// request builders look this Id up in the manager's FundingSources.
        /// </summary>
        private int? SelectedFundingSourceId { get; set; }

        /// <summary>
        /// Written only inside UpdateAmountLabel. It is null before the first update and 0 after
        /// the digits are cleared. IsAmountValid and UpdateFee accept only 10 to 5000.
        /// </summary>
        private decimal? Amount { get; set; }

        /// <summary>
        /// Most recent successful fee quote. The confirm popups receive it, and both request
        /// builders return null while it is null.
        /// </summary>
        private GetPaymentTotalResponse _paymentTotalResponse;

        /// <summary>
        /// True only through the request constructor. It lifts the note requirement, adds the
        /// request Id to the DTOs, makes note edits refresh the fee, and makes a successful send
        /// pop to the root.
        /// </summary>
        private bool FulfillingRequest { get; set; }

        /// <summary>
        /// When true, a successful send replaces the navigation root with LandingPage instead of
        /// popping this page.
        /// </summary>
        private bool FirstTransaction { get; set; }

        /// <summary>
        /// Scheduled when the picked date is after today or repeat is on. For example, today with
        /// repeat off is sent as an immediate transfer.
        /// </summary>
        private bool IsScheduledPayment => SendDatePicker.Date.Date > DateTime.Today || RepeatPaymentSwitch.IsToggled;

        public CreateTransferPage(MoneyTransferManager mtd, bool firstTransaction = false) : base(true)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            
            FirstTransaction = firstTransaction;
            _moneyTransferManager = mtd;
            // Preselects a funding source when one is available, which also reruns form validation
            // without alerts.
            SetupDefaultPayment();
        }

        public CreateTransferPage(MoneyTransferManager mtd, GetMoneyTransferRequestResponse request) : base(true)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            
            // Set before SetupDefaultPayment runs, so the validation that call triggers already
            // skips the note requirement.
            FulfillingRequest = true;
            _moneyTransferManager = mtd;
            Request = request;
            SetupForRequestPayment();
            // Rebuilds the cents string from the request amount. In a culture that formats 25.5 as
            // "$25.50", removing "." and "$" leaves "2550", which UpdateAmountLabel shows as
            // $25.50. This assignment replaces whatever AmountString held before.
            AmountString = request.Amount.ToString("C2", CultureInfo.CurrentCulture).Replace(".", "").Replace("$", "");
            UpdateAmountLabel();
            SetupDefaultPayment();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            HeaderTitle.Text = _moneyTransferManager.CoparentName ?? "";

            if (string.IsNullOrEmpty(AmountDisplayLabel.Text))
            {
                AmountDisplayLabel.Text = "$0.00";
            }

            // The entry is focused only while Amount is still null, so a page that already has an
            // amount keeps its focus when it reappears.
            if (!Amount.HasValue) { AmountEntry.Focus(); };

            // Reset on each appearance so no date before today can be picked. Today stays
            // selectable and counts as unscheduled unless repeat is on.
            SendDatePicker.MinimumDate = DateTime.Today;
        }

        /// <summary>
        /// Turns AmountString into Amount and both amount labels. One or two digits are padded as
        /// cents, and longer strings are parsed whole and divided by 100. All updates happen inside
        /// the main-thread callback.
        /// </summary>
        private void UpdateAmountLabel()
        {
            try
            {
                //Update Amount label on main thread
                Device.BeginInvokeOnMainThread(() => {

                    if (AmountString.Length == 0)
                    {
                        AmountDisplayLabel.Text = "$0.00";
                        Amount = 0.0M;
                    }
                    else if (AmountString.Length == 1)
                    {
                        // One digit is padded: "5" shows "$0.05" and sets Amount to 0.05.
                        AmountDisplayLabel.Text = "$0.0" + AmountString;
                        Amount = GetDecimalAmountFromString("0.0" + AmountString);
                    }
                    else if (AmountString.Length == 2)
                    {
                        // Two digits become the cents part: "42" shows "$0.42".
                        AmountDisplayLabel.Text = "$0." + AmountString;
                        Amount = GetDecimalAmountFromString("0." + AmountString);
                    }
                    else if (AmountString.Length > 2)
                    {
                        // For example, "12345" parses to 12345, and dividing by 100 gives 123.45,
                        // shown in the current culture's currency format. If parsing fails, Amount
                        // and the label keep their previous values.
                        var tempAmount = GetDecimalAmountFromString(AmountString);

                        if (tempAmount != null)
                        {
                            var balanceMoney = tempAmount.Value / 100M;
                            Amount = balanceMoney;
                            AmountDisplayLabel.Text = balanceMoney.ToString("C2", CultureInfo.CurrentCulture);
                        }
                    }

                    TransferAmountLabel.Text = AmountDisplayLabel.Text;

                    // Called only for its side effect of showing or hiding AmountErrorLabel. The
                    // result is ignored, and the pay button is not re-evaluated here.
                    IsAmountValid();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Sets IsEnabled and the colours together so the button's look matches its state. Only
        /// UpdateFormValidationState calls this and its disabled counterpart.
        /// </summary>
        private void SetTransferButtonEnabled()
        {
            Device.BeginInvokeOnMainThread(() => {
                PerformTransferButton.IsEnabled = true;
                PerformTransferButton.TextColor = Color.Black;
                PerformTransferButton.BackgroundColor = Color.FromHex("#68c4a4");
                PerformTransferButton.BorderColor = Color.FromHex("#68c4a4");
            });
        }

        private void SetTransferButtonDisabled()
        {
            Device.BeginInvokeOnMainThread(() => {
                PerformTransferButton.IsEnabled = false;
                PerformTransferButton.TextColor = Color.FromHex("#6F6F6F");
                PerformTransferButton.BackgroundColor = Color.FromHex("#E2E2E2");
                PerformTransferButton.BorderColor = Color.FromHex("#E2E2E2");
            });
        }

        /// <summary>
        /// Only disables the pay button. The request constructor calls it before any validation has
        /// run.
        /// </summary>
        private void SetupTransferUi()
        {
            Device.BeginInvokeOnMainThread(() => {
                PerformTransferButton.IsEnabled = false;
            });
        }

        private void SetupForRequestPayment()
        {
            try
            {
                SetupTransferUi();
                // The amount shown on screen comes from AmountString, which the constructor sets
                // right after this call.
                AmountEntry.Text = Request.Amount.ToString();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetLoadingFeeLayoutVisible(bool value)
        {
            Device.BeginInvokeOnMainThread(() => {
               LoadingFeeLayout.IsVisible = value;
            });
        }

        /// <summary>
        /// UpdateFormValidationState sets this same layout's IsVisible directly, so whichever runs
        /// last wins.
        /// </summary>
        private void SetFeeAndAmountLayoutVisible(bool value)
        {
            Device.BeginInvokeOnMainThread(() => {
               FeeAndAmountLayout.IsVisible = value;
            });
        }

        /// <summary>
        /// Public, and FundingSourcesSelectPage is given a reference to this page. A null choice
        /// leaves the current selection unchanged and only reruns validation.
        /// </summary>
        public void SetSelectedFundingSource(GetMoneyTransferFundingSourceResponse selectedFundingSource)
        {
            try
            {
                if (selectedFundingSource != null)
                {
                    SelectedFundingSourceId = selectedFundingSource.Id;

                    SelectPaymentMethodButton.IsVisible = false;
                    SelectedFundingSourceLayout.IsVisible = true;

                    // "Express Pay" and the 1-3 day text appear only when the source has express
                    // pay and the subscription tier is 2 or higher. Otherwise the 7-day text is
                    // shown.
                    if (selectedFundingSource.HasExpressPay)
                    {
                        if (UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier >= 2)
                        {
                            ExpressPayTeaserLabel.IsVisible = false;
                            SelectedFundingSourceLabel.Text = $"{selectedFundingSource.Name} (Express Pay)";
                            SendDateDetailsLabel.Text = "Payments take 1-3 business days to complete from the selected send date.";
                        }
                        else
                        {
                            ExpressPayTeaserLabel.IsVisible = false;

                            SelectedFundingSourceLabel.Text = $"{selectedFundingSource.Name}";
                            SendDateDetailsLabel.Text = "Payments can take up to 7 business days to complete from the selected send date.";
                        }
                    }
                    else
                    {
                        SelectedFundingSourceLabel.Text = selectedFundingSource.Name;
                        // For a source without express pay, the teaser is made visible only when
                        // the tier is at least 2. This branch never hides it.
                        if(UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier >= 2){
                            ExpressPayTeaserLabel.IsVisible = true;
                        }
                        SendDateDetailsLabel.Text = "Payments can take up to 7 business days to complete from the selected send date.";
                    }
                }

                // Validates without alerts, so picking a source can enable the pay button once the
                // amount and note are also valid.
                UpdateFormValidationState(IsFormValid(false));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void SetupDefaultPayment()
        {
            try
            {
                GetMoneyTransferFundingSourceResponse fundingSource = null;

                // If the most recent one exists, we are not using the default, as the default can't have express pay.
                if (_moneyTransferManager.GetMostRecentFundingSource())
                {
                    fundingSource = _moneyTransferManager.MostRecentFundingSource;
                }
                // If the most recent one doesn't exist and there isn't an error in the server's call for a default FS retrieval then we'll use the default.
                else if (!_moneyTransferManager.DefaultFundingSourceError)
                {
                    fundingSource = _moneyTransferManager.DefaultFundingSource;
                }

                // If neither source is available, SelectedFundingSourceId stays null and
                // IsPaymentValid fails until the user picks a method.
                if (fundingSource != null)
                {
                    SetSelectedFundingSource(fundingSource);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // This will update amount string and hence the label.
        private void AmountEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Clearing AmountEntry.Text below raises TextChanged again with empty text, and
                // this return ends that second pass.
                if (string.IsNullOrEmpty(e.NewTextValue)) { return; }

                if (IsValidAmountInput(e.NewTextValue))
                {
                    // A leading zero is dropped, so typing "0" then "5" gives "5" ($0.05) rather
                    // than "05".
                    if (string.IsNullOrEmpty(AmountString) && e.NewTextValue == "0") { AmountEntry.Text = ""; return; }

                    // Once six digits are held (at most $9,999.99), further digits are not
                    // appended. The 5000 limit is enforced separately by IsAmountValid.
                    if (AmountString.Length > 5)
                    {
                        return;
                    }

                    // Each accepted keystroke arrives as one character and is appended, so "12"
                    // plus "3" gives "123" ($1.23).
                    AmountString += e.NewTextValue;
                    UpdateAmountLabel();
                }

                // Emptying the entry after each keystroke means the next TextChanged carries only
                // the new character. Non-digit input is discarded here.
                AmountEntry.Text = "";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void AmountEntry_Completed(object sender, EventArgs e)
        {
            UpdateFormValidationState(IsFormValid(false));
        }

        private void AmountEntry_Focused(object sender, FocusEventArgs e)
        {
            // Safe-area insets are off while the amount entry has focus and are restored on
            // unfocus. The range error is hidden while the user types.
            On<iOS>().SetUseSafeArea(false);
            AmountErrorLabel.IsVisible = false;
        }

        private async void AmountEntry_Unfocused(object sender, FocusEventArgs e)
        {
            On<iOS>().SetUseSafeArea(true);
            // Validation runs before the fee request. UpdateFee sends nothing when Amount is null
            // or outside 10 to 5000.
            UpdateFormValidationState(IsFormValid(false));
            await UpdateFee();
        }

        private void AmountEntry_OnBackspace(object sender, EventArgs e)
        {
            try
            {
                // Removes the last cents digit. With one or zero digits the string becomes empty,
                // and the label goes back to $0.00.
                AmountString = AmountString.Length > 1 ? AmountString.Remove(AmountString.Length - 1) : string.Empty;
                UpdateAmountLabel();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void AmountFrame_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(AmountDisplayLabel.Text))
                {
                    AmountDisplayLabel.Text = "$0.00";
                }
                AmountEntry.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void NoteEntry_Focused(object sender, FocusEventArgs e)
        {
            On<iOS>().SetUseSafeArea(false);
        }

        private async void NoteEntry_Unfocused(object sender, FocusEventArgs e)
        {
            On<iOS>().SetUseSafeArea(true);
            UpdateFormValidationState(IsFormValid(false));

            // Note edits refresh the fee quote only in request mode. Otherwise only validation is
            // rerun.
            if (FulfillingRequest)
            {
                await UpdateFee();
            }
        }

        private async void NoteEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                UpdateFormValidationState(IsFormValid(false));

                if (FulfillingRequest)
                {
                    await UpdateFee();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PerformTransferButton_Clicked(object sender, EventArgs e)
        {
            // Validates with alerts. Because the checks short-circuit (amount, then note, then
            // payment method), only the first failing check shows its alert.
            if (!IsFormValid(true))
            {
                return;
            }

            try
            {
                if (!IsFormValid(true))
                {
                    return;
                }

                // Fetches a quote if none is cached. If that call fails, the field stays null, the
                // builders later return null, and the flow ends in ShowTransferError.
                if (_paymentTotalResponse == null)
                {
                    await UpdateFee();
                }

                // Scheduled sends go through ConfirmScheduledTransferPopup with the date and
                // repeat flag. The actual send happens in its Disappearing handler, and only when
                // Confirmed is true.
                if (IsScheduledPayment)
                {
                    var confirmScheduledTransferPopup = new ConfirmScheduledTransferPopup(_moneyTransferManager, _paymentTotalResponse, Amount.Value, SendDatePicker.Date, RepeatPaymentSwitch.IsToggled);
                    confirmScheduledTransferPopup.Disappearing += ConfirmScheduledTransferPopup_Disappearing;
                    await ShowPopupPageAsync(confirmScheduledTransferPopup);
                    return;
                }
                // Immediate path: the send happens in ConfirmationPopup_Disappearing after the
                // user confirms.
                var confirmTransferPopup = new ConfirmTransferPopup(_moneyTransferManager, _paymentTotalResponse, Amount.Value);
                confirmTransferPopup.Disappearing += ConfirmationPopup_Disappearing;
                await ShowPopupPageAsync(confirmTransferPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SelectPaymentMethodButton_Clicked(object sender, EventArgs e)
        {
            if (SelectedFundingSourceId != null)
            {
                await PushNavigationPage(new FundingSourcesSelectPage(this, _moneyTransferManager, SelectedFundingSourceId));
            }
            else
            {
                await PushNavigationPage(new FundingSourcesSelectPage(this, _moneyTransferManager, null));
            }
        }

        private async void ConfirmationPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // Closing the popup without confirming does nothing. On confirmation, the spinner
                // stays up until the result handler or SendPayment clears it.
                if ((sender as ConfirmTransferPopup).Confirmed)
                {
                    ShowPopupLoadingSpinner();

                    await SendPayment();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        private async void ConfirmScheduledTransferPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                if ((sender as ConfirmScheduledTransferPopup).Confirmed)
                {
                    ShowPopupLoadingSpinner();

                    await SendScheduledPayment();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Returns null after reporting if the API call throws. Otherwise success and error both
        /// come back inside ApiRequestResult.
        /// </summary>
        private async Task<ApiRequestResult<MoneyTransferIdResponse, CreateTransferError>> CreateMoneyTransfer(CreateMoneyTransferRequest request)
        {
            try
            {
                return await this._moneyTransferApiService.CreateTransferAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        private async Task<ApiRequestResult<int, CreateScheduledPaymentError>> CreateScheduledMoneyTransfer(CreateMoneyTransferScheduledPaymentRequest request)
        {
            try
            {
                return await this._moneyTransferApiService.CreateScheduledTransferAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Runs on the main thread because it shows alerts and navigates. Success goes to
        /// SuccessfulTransfer. Any failure clears the spinner, shows one alert chosen by ErrorCode,
        /// and pops this page.
        /// </summary>
        private async Task HandleCreateScheduledTransferResults(ApiRequestResult<int, CreateScheduledPaymentError> result)
        {
            await Device.InvokeOnMainThreadAsync(async () => {
                try
                {
                    if (result.Success)
                    {
                        await SuccessfulTransfer();
                    }
                    else
                    {
                        ClearPopupLoadingSpinner();

                        // UnknownError gets a fixed connection message. Every other code shows the
                        // server's ErrorMessage, and only the alert title differs.
                        if (result.ErrorCode == CreateScheduledPaymentError.UnknownError)
                        {
                            ShowErrorAlert("Server Error", "Could not connect to the DraneVel server, please try again.");
                        }
                        else if (result.ErrorCode == CreateScheduledPaymentError.ValidationError ||
                                 result.ErrorCode == CreateScheduledPaymentError.CannotSendMoney)
                        {
                            ShowErrorAlert("An error has occurred.", result.ErrorMessage);
                        }
                        else if (result.ErrorCode == CreateScheduledPaymentError.InsufficientFunds)
                        {
                            ShowErrorAlert("Insufficient funds.", result.ErrorMessage);
                        }
                        else
                        {
                            ShowErrorAlert("An error has occurred.", result.ErrorMessage);
                        }

                        await Navigation.PopAsync();
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                    ClearPopupLoadingSpinner();
                }

            });
        }

        /// <summary>
        /// Same handling as the scheduled variant, keyed on CreateTransferError values.
        /// </summary>
        private async Task HandleCreateTransferResults(ApiRequestResult<MoneyTransferIdResponse, CreateTransferError> result)
        {
            await Device.InvokeOnMainThreadAsync(async () => {
                try
                {
                    if (result.Success)
                    {
                        await SuccessfulTransfer();
                    }
                    else
                    {
                        ClearPopupLoadingSpinner();

                        if (result.ErrorCode == CreateTransferError.UnknownError)
                        {
                            ShowErrorAlert("Server Error", "Could not connect to the DraneVel server, please try again.");
                        }
                        else if (result.ErrorCode == CreateTransferError.ValidationError ||
                            result.ErrorCode == CreateTransferError.CannotSendMoney)
                        {
                            ShowErrorAlert("An error has occurred.", result.ErrorMessage);
                        }
                        else if (result.ErrorCode == CreateTransferError.InsufficientFunds)
                        {
                            ShowErrorAlert("Insufficient funds.", result.ErrorMessage);
                        }
                        else
                        {
                            ShowErrorAlert("An error has occurred.", result.ErrorMessage);
                        }

                        await Navigation.PopAsync();
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                    ClearPopupLoadingSpinner();
                }

            });
        }

        /// <summary>
        /// A first transaction resets the root to LandingPage and returns without setting the
        /// refresh flag. Otherwise the flag is set, then request mode pops to the root and normal
        /// mode pops one page.
        /// </summary>
        private async Task SuccessfulTransfer()
        {
            try
            {
                if (FirstTransaction)
                {
                    SetRootNavigationPage(new LandingPage());
                    return;
                }

                // Written to the app's memory cache for other pages to read; this page never reads
                // it.
                App.SetMemoryCache("refreshMoneyTransfers", true);

                if (FulfillingRequest)
                {
                    ClearPopupLoadingSpinner();
                    await Navigation.PopToRootAsync();
                }
                else
                {
                    ClearPopupLoadingSpinner();
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns null after reporting if the quote call throws.
        /// </summary>
        private async Task<ApiRequestResult<GetPaymentTotalResponse, GetPaymentTotalError>> GetPaymentTotal(decimal amount)
        {
            try
            {
                return await this._moneyTransferApiService.GetPaymentTotalAsync(amount);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// On success, caches the quote and fills the fee panel. On failure or an exception, it
        /// only swaps the loading and fee layouts, so any earlier cached quote is kept. Runs
        /// synchronously and returns a completed task.
        /// </summary>
        private Task HandleGetPaymentTotalResults(ApiRequestResult<GetPaymentTotalResponse, GetPaymentTotalError> result)
        {
            try
            {
                if (result.Success)
                {
                    var paymentTotal = result.Value;
                    _paymentTotalResponse = paymentTotal;

                    SetLoadingFeeLayoutVisible(false);
                    SetFeeAndAmountLayoutVisible(true);

                    // Only the two flat-rate fee types show the separate one-time fee panel.
                    var hasOneTimeFee = paymentTotal.FeeType == MoneyTransferFeeType.FREE_WITH_FLAT_RATE ||
                                           paymentTotal.FeeType == MoneyTransferFeeType.STANDARD_WITH_FLAT_RATE;
                    PanelOneTimeFee.IsVisible = hasOneTimeFee;
                    OneTimeFeeLabel.Text = paymentTotal.OneTimeFee.ToString("C2", CultureInfo.CurrentCulture);

                    ServiceFeeLabel.Text = GetServiceFeeText(paymentTotal.FeeType);

                    // When the one-time fee is shown separately, the transfer fee line leaves it
                    // out. For example, FeeAmount 3.50 with OneTimeFee 1.00 shows 2.50 here and
                    // 1.00 in the one-time panel.
                    if (hasOneTimeFee && paymentTotal.OneTimeFee > 0)
                    {
                        var feeWithoutTheOneTimeFee = paymentTotal.FeeAmount - paymentTotal.OneTimeFee;
                        TransferFeeLabel.Text = feeWithoutTheOneTimeFee.ToString("C2", CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        TransferFeeLabel.Text = paymentTotal.FeeAmount.ToString("C2", CultureInfo.CurrentCulture);
                    }

                    TransferTotalAmountLabel.Text = paymentTotal.TotalAmount.ToString("C2", CultureInfo.CurrentCulture);
                    // The button repeats the formatted total, for example "Pay $103.50".
                    PerformTransferButton.Text = $"Pay {TransferTotalAmountLabel.Text}";
                }
                else
                {
                    SetLoadingFeeLayoutVisible(false);
                    SetFeeAndAmountLayoutVisible(true);
                }
            }
            catch (Exception ex)
            {
                SetLoadingFeeLayoutVisible(false);
                SetFeeAndAmountLayoutVisible(true);
                RaygunHelper.SendInBackground(ex);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the request, sends it, handles the result, then clears the spinner. A null DTO
        /// means the amount, fee quote, customer or funding source is missing, and it ends in
        /// ShowTransferError.
        /// </summary>
        private async Task SendScheduledPayment()
        {
            try
            {
                var request = BuildMoneyTransferScheduledPaymentRequestDto();

                if (request != null)
                {
                    var result = await CreateScheduledMoneyTransfer(request);
                    await HandleCreateScheduledTransferResults(result);

                    // The result handler clears the spinner only on failure or when request and
                    // normal mode navigate. This call also covers the first-transaction path,
                    // which does not clear it.
                    ClearPopupLoadingSpinner();
                }
                else
                {
                    await ShowTransferError();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Immediate counterpart of SendScheduledPayment, with the same null and spinner handling.
        /// </summary>
        private async Task SendPayment()
        {
            try
            {
                var request = BuildMoneyTransferRequestDto();

                if (request != null)
                {
                    var result = await CreateMoneyTransfer(request);
                    await HandleCreateTransferResults(result);

                    ClearPopupLoadingSpinner();
                }
                else
                {
                    await ShowTransferError();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Clears the spinner, shows a generic alert, and leaves the page.
        /// </summary>
        private async Task ShowTransferError()
        {
            ClearPopupLoadingSpinner();
            ShowErrorAlert("An error has occurred.", "Your transfer could not be created. Please try again.");

            await Navigation.PopAsync();
        }

        /// <summary>
        /// Checks amount, then note, then payment method; the first failure stops the chain. Any
        /// exception counts as invalid.
        /// </summary>
        private bool IsFormValid(bool showErrorMessaging = false)
        {
            try
            {
                return IsAmountValid(showErrorMessaging) && IsNotesValid(showErrorMessaging) && IsPaymentValid(showErrorMessaging);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// A null Amount raises an alert only when asked. An out-of-range amount shows
        /// AmountErrorLabel whatever showErrorMessaging is, and never raises an alert. Limits are
        /// inclusive: 9.99 fails, 10.00 passes, 5000.00 passes, 5000.01 fails.
        /// </summary>
        private bool IsAmountValid(bool showErrorMessaging = false)
        {
            if (Amount == null)
            {
                if (showErrorMessaging)
                {
                    ShowErrorAlert("Amount is empty", "Please enter an amount.");
                }
                return false;
            }
            else if (Amount < 10 || Amount > 5000)
            {
                AmountErrorLabel.IsVisible = true;
                return false;
            }

            AmountErrorLabel.IsVisible = false;
            return true;
        }

        private bool IsNotesValid(bool showErrorMessaging = false)
        {
            // In request mode an empty note is accepted.
            if (FulfillingRequest)
            {
                return true;
            }

            // A note with only whitespace counts as empty.
            if (string.IsNullOrWhiteSpace(NoteEntry.Text))
            {
                if (showErrorMessaging)
                {
                    ShowErrorAlert("Empty note", "Please enter a note.");
                }
                return false;
            }

            return true;
        }

        private bool IsPaymentValid(bool showErrorMessaging = false)
        {
            if (SelectedFundingSourceId == null)
            {
                if (showErrorMessaging)
                {
                    ShowErrorAlert("No selected funding source", "Please select a payment method.");
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Valid shows the fee panel and enables pay; invalid hides the panel and disables pay. The
        /// panel is set directly, while the button changes through a main-thread callback.
        /// </summary>
        private void UpdateFormValidationState(bool valid)
        {
            try
            {
                if (valid)
                {
                    FeeAndAmountLayout.IsVisible = true;

                    SetTransferButtonEnabled();
                }
                else
                {
                    FeeAndAmountLayout.IsVisible = false;

                    SetTransferButtonDisabled();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        /// <summary>
        /// Returns null at the first missing piece: amount, fee quote, customer, or a funding
        /// source matching SelectedFundingSourceId. It uses the internal Customer.Id and sends no
        /// Key.
        /// </summary>
        private CreateMoneyTransferScheduledPaymentRequest BuildMoneyTransferScheduledPaymentRequestDto()
        {
            var scheduleRequest = new CreateMoneyTransferScheduledPaymentRequest();

            if (Amount != null)
            {
                scheduleRequest.Amount = Amount.Value;
            }
            else
            {
                return null;
            }

            if (_paymentTotalResponse != null)
            {
                scheduleRequest.Fee = _paymentTotalResponse.FeeAmount;
            }
            else
            {
                return null;
            }

            if (_moneyTransferManager.Customer != null)
            {
                scheduleRequest.SourceCustomerId = _moneyTransferManager.Customer.Id;
            }
            else
            {
                return null;
            }

            var fundingSource = _moneyTransferManager.FundingSources.Where(x => x.Id == this.SelectedFundingSourceId).FirstOrDefault();
            if (fundingSource != null)
            {
                scheduleRequest.SourceFundingSourceId = fundingSource.Id;
                // The clearing type follows only the source's HasExpressPay flag, whatever the
                // subscription tier.
                scheduleRequest.ClearingType = fundingSource.HasExpressPay ? MoneyTransferClearingType.EXPRESS : MoneyTransferClearingType.STANDARD;
            }
            else
            {
                return null;
            }

            if (this.FulfillingRequest)
            {
                scheduleRequest.MoneyTransferRequestId = Request.Id;
            }

            scheduleRequest.Description = NoteEntry.Text;

            scheduleRequest.Repeat = RepeatPaymentSwitch.IsToggled;
            // Only the date part of the picker value is sent, together with the repeat flag.
            scheduleRequest.ScheduledWhen = SendDatePicker.Date.Date;

            return scheduleRequest;
        }



            /// <summary>
            /// Builds the immediate-transfer DTO, which carries TransferKeyGuid and the external
            /// customer and funding-source IDs as well as the internal source Id. It returns null
            /// for the same missing pieces as the scheduled builder, but checks the funding source
            /// before the customer.
            /// </summary>
            private CreateMoneyTransferRequest BuildMoneyTransferRequestDto()
                {
                    var transferRequest = new CreateMoneyTransferRequest
                    {
                        Key = TransferKeyGuid
                    };

                    if (this.FulfillingRequest)
                    {
                        transferRequest.MoneyTransferRequestId = Request.Id;
                    }

                    // Copied as is; in request mode it may be empty or whitespace.
                    transferRequest.Description = NoteEntry.Text;

                    if (Amount != null)
                    {
                        transferRequest.Amount = Amount.Value;
                    }
                    else
                    {
                        return null;
                    }

                    if (_paymentTotalResponse != null)
                    {
                        transferRequest.Fee = _paymentTotalResponse.FeeAmount;
                    }
                    else
                    {
                        return null;
                    }

                    var fundingSource = _moneyTransferManager.FundingSources.Where(x => x.Id == this.SelectedFundingSourceId).FirstOrDefault();
                    if (fundingSource != null)
                    {
                        transferRequest.SourceFundingSourceId = fundingSource.Id;
                        transferRequest.ExternalSourceFundingSourceId = fundingSource.ExternalId;
                        transferRequest.ClearingType = fundingSource.HasExpressPay ? MoneyTransferClearingType.EXPRESS : MoneyTransferClearingType.STANDARD;
                    }
                    else
                    {
                        return null;
                    }

                    if (_moneyTransferManager.Customer != null)
                    {
                        transferRequest.ExternalSourceCustomerId = _moneyTransferManager.Customer.ExternalId;
                    }
                    else
                    {
                        return null;
                    }

                    return transferRequest;
                }

        /// <summary>
        /// Each paired fee type (plain and with flat rate) shares one text. Any type not listed
        /// gets the default text.
        /// </summary>
        private static string GetServiceFeeText(MoneyTransferFeeType feeType)
        {
            switch (feeType)
            {
                case MoneyTransferFeeType.FREE:
                case MoneyTransferFeeType.FREE_WITH_FLAT_RATE:
                    return $"2.5% fee plus a flat rate for Free accounts";
                case MoneyTransferFeeType.STANDARD:
                case MoneyTransferFeeType.STANDARD_WITH_FLAT_RATE:
                    return $"2.5% fee plus a flat rate for Standard Plan";
                case MoneyTransferFeeType.REPEAT:
                    return $"2.5% fee and no flat rate for Premium Plan";
                case MoneyTransferFeeType.BUSINESS:
                    return "2.5% fee, flat rate and one-time processing fee";
                default:
                    return "2.5% fee and no flat rate";
            }
        }

        /// <summary>
        /// Returns null on empty or unparsable text. Parsing uses the invariant culture, so the
        /// decimal separator is always a period.
        /// </summary>
        private decimal? GetDecimalAmountFromString(string amount)
        {
            if (string.IsNullOrEmpty(amount)) { return null; }

            try
            {
                // With AllowThousands under the invariant culture, a comma-grouped string such as
                // "1,234" parses as 1234.
                return !decimal.TryParse(amount, NumberStyles.AllowCurrencySymbol |
                    NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite |
                    NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign | NumberStyles.AllowTrailingWhite,
                    System.Globalization.CultureInfo.InvariantCulture, out var result) ? (decimal?)null : result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only allows one character at a time. Allows only numbers.
        /// </summary>
        private bool IsValidAmountInput(string character)
        {
            try
            {
                // Text longer than one character, such as a paste, is rejected outright.
                if (character.Length > 1)
                {
                    return false;
                }

                // A single character parses as an int only if it is a digit from 0 to 9.
                if (int.TryParse(character, out int result))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Requests a quote only for amounts from 10 to 5000. A null or out-of-range amount leaves
        /// the cached quote and the fee panel unchanged.
        /// </summary>
        private async Task UpdateFee()
        {
            if (Amount != null)
            {
                if (Amount < 10 || Amount > 5000)
                {
                    return;
                }

                var result = await GetPaymentTotal(Amount.Value);
                await HandleGetPaymentTotalResults(result);
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Shows the fee explanation popup.
            await ShowPopupPageAsync(new FeePopup());
        }

        private void RepeatPaymentSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Only update and show the label if the amount is valid
            RecurringTotalMessageLayout.IsVisible = RepeatPaymentSwitch.IsToggled && IsAmountValid(false);
            // The text is refreshed after visibility is set, because
            // SetRecurringTotalLayoutMessage writes only while the layout is visible. The
            // IsAmountValid call above can also show or hide AmountErrorLabel.
            SetRecurringTotalLayoutMessage();
        }

        private void SendDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Changing the date updates the message only while the layout is visible; it does not
            // recompute visibility.
            SetRecurringTotalLayoutMessage();
        }

        private void SetRecurringTotalLayoutMessage()
        {
            if (RecurringTotalMessageLayout.IsVisible)
            {
                var shortDate = SendDatePicker.Date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                // For example, a start date on the 3rd gives "Repeats monthly on the 3", then the
                // text GetDaySuffix returns, then the short date in the current culture's pattern.
                var message = $"Repeats monthly on the {SendDatePicker.Date.Day}{SendDatePicker.Date.Day.GetDaySuffix()}, starting {shortDate}";

                RecurringDateLabel.Text = message;
            }
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Shows the send date explanation popup.
            await ShowPopupPageAsync(new SendDatePopup());
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // The express pay popup receives the same manager this page uses.
            await ShowPopupPageAsync(new ExpressPayPopup(_moneyTransferManager));
        }
    }
}
