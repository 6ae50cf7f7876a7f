/*
 * Lets the user pay off a negative balance: the page opens with the negative amount pre-filled as
 * the payment and a funding source already chosen where one is available. Each typed digit goes
 * into a cents-only digit string in the view model. UpdateAmountLabel turns that string into a
 * dollar Amount and the entry's display text, then asks the payment-total API so the entry can
 * show or clear an error. The review button opens a confirmation popup, and the popup's
 * Disappearing handler either refreshes the suspended-account page and pops this page, or shows an
 * error alert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PanCardView;
using PanCardView.EventArgs;
using Rg.Plugins.Popup.Extensions;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Models;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using JaltaRix.Data;
using JaltaRix.Rebrand.Pages.Payments.PathDetermination;
using JaltaRix.Resx;
using JaltaRix.Services.Api;

namespace JaltaRix.Rebrand.Pages.Payments.NegativeDwollaBalance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayNegativeBalancePage : BaseSubPage<PayNegativeBalancePageViewModel>
    {
        /// <summary>
        /// Resolved from the app's service provider in the constructor and used only by
        /// GetPaymentTotal.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;

        /// <summary>
        /// Page that launched this one; it is told to update its layout after a successful payment
        /// so it shows the cleared balance.
        /// </summary>
        private AccountSuspendedPage _accountSuspendedPage;
        public PayNegativeBalancePage(MoneyTransferManager mtManager, decimal amountNegative, AccountSuspendedPage accountSuspendedPage) : base(usePageState: true)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            _accountSuspendedPage = accountSuspendedPage;

            // Must run before the view model assignments and AttachNavigation, because PageHeader
            // and PageFooter are only assigned by InitializeComponent.
            InitializeComponent();

            ViewModel.MtManager = mtManager;
            // The negative amount seeds the typed amount in SetOrUpdatePage_UI and is passed
            // unchanged to the confirmation popup.
            ViewModel.AmountNegative = amountNegative;

            AttachNavigation(PageHeader, PageFooter);
        }

        protected override void InitViewModel()
        {
            ViewModel = new PayNegativeBalancePageViewModel();
        }

        protected override void InitPage()
        {
            // Users who have not seen the payments welcome get the welcome state and no data
            // request; all others get the UI refresh and data load right away.
            if (!AppSettings.HasViewedPaymentsWelcome)
            {
                SetPageState(PageState.Welcome, true);
            }
            else
            {
                UpdatePageUIFromState();
                GetDataFromAPI();
            }
        }

        protected override void OnAppearing()
        {
            // FirstOnAppearingComplete guards InitPage, so later appearances (for example after
            // the popup closes) don't reset the page state or entered amount.
            if (!FirstOnAppearingComplete)
            {
                InitPage();
            }

            base.OnAppearing();
        }

        //------------------------------------------ PAGE DATA LOGIC --------------------------------------------------/

        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            // Reports success without making any request; this page's data comes from the manager
            // and amount passed to the constructor.
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return Task.CompletedTask;
            }
        }

        //--------------------------------------------- PAGE UI LOGIC: -------------------------------------------------/

        //---------------------------------------------- Page State UI: ------------------------------------------------/

        protected override void SetLoadingState()
        {
            // Each state method shows at most one of the four top-level views and hides the rest.
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            // The page logic controls the page UI state.
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
            // The welcome state also hides the header info icon, which no other state method sets.
            PageHeader.InfoIconIsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            // The page logic controls the page UI state.
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        //----------------------------------------------- Set/Update UI: ------------------------------------------------/

        public override async void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // Other page states leave the form untouched, so the amount and funding source are
                // only set up once data is loaded.
                if (PageState == PageState.Loaded)
                {
                    MainLayout.BindingContext = ViewModel;
                    // Converts dollars to a cents digit string, e.g. 25.50 becomes 2550 and then
                    // "2550"; Math.Round on a decimal rounds halves to even, so 12.345 gives 1234.
                    ViewModel.AmountString = ((long)Math.Round(ViewModel.AmountNegative * 100)).ToString(CultureInfo.InvariantCulture);
                    // UpdateAmountLabel completes synchronously, so this await only orders the
                    // label update before the funding source setup.
                    await UpdateAmountLabel();
                    SetupDefaultPayment();
                    SetConfirmPaymentButtonVisibility();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        //-------------------------------------------------- Entry --------------------------------------------------/

        void AmountEntry_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // An empty NewTextValue (the entry being cleared) is ignored; deletions arrive
                // through AmountEntry_OnBackspace instead.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    return;
                }

                if (this.IsValidAmountInput(e.NewTextValue))
                {
                    //this is not a backspace entry
                    if (string.IsNullOrEmpty(ViewModel.AmountString) && e.NewTextValue == "0")
                    {
                        // A leading zero is dropped, so the digit string never starts with 0 and
                        // "0" alone never reaches the label.
                        return;
                    }

                    // Once six digits are stored, more digits are ignored, capping the typed
                    // amount at 9999.99.
                    if (ViewModel.AmountString.Length > 5)
                    {
                        return;
                    }

                    // The new digit becomes the lowest cents digit: "12" plus "3" gives "123",
                    // shown as $1.23.
                    ViewModel.AmountString = ViewModel.AmountString + e.NewTextValue;
                    // Not awaited; the label, Amount and fee request are updated from the new
                    // digit string.
                    UpdateAmountLabel();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void AmountEntry_Completed()
        {
            // Re-checks amount and funding source without alerts and enables or disables the
            // review button to match.
            UpdateFormValidationState(IsFormValid());
        }

        void AmountEntry_Focused()
        {
            try
            {
                // An empty display gets a zero placeholder so the field never appears blank while
                // being edited.
                if (PaymentAmountEntryField.AmountDisplayString == null || PaymentAmountEntryField.AmountDisplayString.Length == 0)
                {
                    PaymentAmountEntryField.AmountDisplayString = "$0.00";
                }
                // The footer is hidden while the amount is being typed and shown again on unfocus.
                PageFooter.IsVisible = false;
                PaymentAmountEntryField.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void AmountEntry_Unfocused()
        {
            PageFooter.IsVisible = true;
            // Unfocus is when the review button state is recomputed for both amount and funding
            // source.
            UpdateFormValidationState(IsFormValid());
        }

        void AmountEntry_OnBackspace(object sender, EventArgs e)
        {
            try
            {
                //remove string
                if (ViewModel.AmountString.Length > 1)
                {
                    // Drops the lowest cents digit, e.g. "1234" ($12.34) becomes "123" ($1.23).
                    ViewModel.AmountString = ViewModel.AmountString.Remove(ViewModel.AmountString.Length -1);
                }
                else
                {
                    // A one-digit or empty string becomes empty, which UpdateAmountLabel shows as
                    // $0.00 with Amount 0.
                    ViewModel.AmountString = String.Empty;
                }

                UpdateAmountLabel();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // quick validation, in cases where we don't want complex validation
        private bool IsValidAmountInput(string character)
        {
            try
            {
                // 1 char per entry
                if (character.Length > 1)
                {
                    // Only single characters pass, so pasted or multi-character text is rejected
                    // as a whole.
                    return false;
                }

                // if it's numeric then let it go
                if (int.TryParse(character, out _))
                {
                    // int.TryParse on one character succeeds only for a digit 0 through 9, since a
                    // lone sign or space does not parse.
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

        Task UpdateAmountLabel()
        {
            try
            {
                // The digit string is cents; shorter strings are padded to two decimals by hand.
                // Amount and display text are always set together.
                if (ViewModel.AmountString.Length == 0)
                {
                    ViewModel.Amount = 0;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PaymentAmountEntryField.AmountDisplayString = "$0.00";
                    });
                }
                else if (ViewModel.AmountString.Length == 1)
                {
                    // One digit is a cents value below ten, e.g. "5" gives 0.05 and "$0.05".
                    ViewModel.Amount = GetDecimalAmountFromString("0.0" + ViewModel.AmountString);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PaymentAmountEntryField.AmountDisplayString = "$0.0" + ViewModel.AmountString;
                    });
                }
                else if (ViewModel.AmountString.Length == 2)
                {
                    // Two digits fill the cents, e.g. "45" gives 0.45 and "$0.45".
                    ViewModel.Amount = GetDecimalAmountFromString("0." + ViewModel.AmountString);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PaymentAmountEntryField.AmountDisplayString = "$0." + ViewModel.AmountString;
                    });
                }
                else if (ViewModel.AmountString.Length > 2)
                {
                    // Three or more digits are parsed whole and divided by 100, e.g. "1234" gives
                    // 12.34, formatted as currency in the device's culture.
                    decimal? decimalAmount = GetDecimalAmountFromString(ViewModel.AmountString);

                    if (decimalAmount != null)
                    {
                        decimal dollarAmount = (decimal)decimalAmount / 100;
                        ViewModel.Amount = dollarAmount;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The display update is queued on the main thread, so it may land
                            // after this method returns.
                            PaymentAmountEntryField.AmountDisplayString = dollarAmount.ToString("C2", CultureInfo.CurrentCulture);
                        });
                    }
                }

                IsAmountValid();
                // Fire-and-forget fee request for the new Amount; responses may finish out of
                // order when digits are typed quickly.
                UpdateFees();

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return Task.CompletedTask;
            }
        }

        private async void UpdateFees()
        {
            try
            {
                // Amount.Value throws if Amount is null; the catch only reports it and the entry's
                // error state is left unchanged.
                var result = await GetPaymentTotal(ViewModel.Amount.Value);
                // GetPaymentTotal returns null when the call throws; the handler then fails on
                // result.Success inside its own try and only reports it.
                HandleGetPaymentTotalResults(result);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        //------------------------------------------------- Validation ----------------------------------------------/

        private bool IsFormValid(bool showErrorMessaging = false)
        {
            try
            {
                // The amount is checked first, so with alerts on only the first failing check
                // shows a message.
                if (!IsAmountValid(showErrorMessaging)) return false;

                return IsFundingSourceSelected(showErrorMessaging);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private bool IsAmountValid(bool showErrorMessaging = false)
        {
            if (!ViewModel.Amount.HasValue)
            {
                // The alert appears only when the caller asks for messaging; every call in this
                // file uses the default false.
                if (showErrorMessaging) ShowErrorAlert("Amount is empty", "Please enter an amount.");
                return false;
            }

            // Valid amounts run from 10 to 5000 dollars inclusive: 9.99 and 5000.01 fail, 10.00
            // and 5000.00 pass. Out-of-range amounts get no alert.
            if (ViewModel.Amount.Value < 10 || ViewModel.Amount.Value > 5000)
                return false;

            return true;
        }

        private bool IsFundingSourceSelected(bool showErrorMessaging = false)
        {
            if (!ViewModel.SelectedFundingSourceId.HasValue)
            {
                if (showErrorMessaging) ShowErrorAlert("No selected funding source", "Please select a payment method.");
                return false;
            }

            return true;
        }

        private void UpdateFormValidationState(bool valid)
        {
            try
            {
                if (valid)
                {
                    ReviewPaymentButton.IsEnabled = true;
                }
                else
                {
                    ReviewPaymentButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetConfirmPaymentButtonVisibility()
        {
            // Enables the button on funding source alone; the amount range is only applied when
            // the entry completes or loses focus.
            ReviewPaymentButton.IsEnabled = ViewModel.SelectedFundingSourceId != null;
        }

        private void SetupDefaultPayment()
        {
            try
            {
                GetMoneyTransferFundingSourceResponse selectedFundingSource = null;

                // The most recent funding source wins when the manager reports one; otherwise the
                // default is used unless loading it failed.
                if (ViewModel.MtManager.GetMostRecentFundingSource())
                {
                    selectedFundingSource = ViewModel.MtManager.MostRecentFundingSource;
                }
                else if (!ViewModel.MtManager.DefaultFundingSourceError)
                {
                    selectedFundingSource = ViewModel.MtManager.DefaultFundingSource;
                }

                // With no usable source the picker is not filled and the review button stays
                // disabled.
                if (selectedFundingSource != null)
                {
                    SetSelectedFundingSource(selectedFundingSource);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        //--------------------------------------------------------------------- REST API CALLS ---------------------------------------------------------------------/

        private async Task<ApiRequestResult<GetPaymentTotalResponse, GetPaymentTotalError>> GetPaymentTotal(decimal amount)
        {
            try
            {
                // The API result carries both the total response and an error type; this page uses
                // only Success and ErrorMessage from it.
                return await _moneyTransferApiService.GetPaymentTotalAsync(amount);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        private void HandleGetPaymentTotalResults(ApiRequestResult<GetPaymentTotalResponse, GetPaymentTotalError> result)
        {
            try
            {
                // A successful total clears any earlier error on the entry; a failure shows the
                // API's message under the entry.
                if (result.Success)
                {
                    PaymentAmountEntryField.UnsetErrorState();
                }
                else
                {
                    PaymentAmountEntryField.SetErrorState(result.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        //--------------------------------------------------------------------- PAGE METHODS ---------------------------------------------------------------------/

        private decimal? GetDecimalAmountFromString(string amount)
        {         
            // Null or empty input gives null rather than zero, so callers can tell "nothing to
            // parse" apart from an amount.
            if (string.IsNullOrEmpty(amount))
                return null;

            try
            {
                // Parsing uses the invariant culture's decimal and group separators. Callers pass
                // either a pure digit string or one built with '.' as the separator.
                if (decimal.TryParse(amount,
                NumberStyles.AllowDecimalPoint | NumberStyles.AllowTrailingSign
                      | NumberStyles.AllowLeadingSign | NumberStyles.AllowCurrencySymbol | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingWhite,
                CultureInfo.InvariantCulture, out var decimalAmount))
                {
                    return decimalAmount;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                // Any parse exception also maps to null, so this method never throws to its
                // callers.
                return null;
            }	
        }

        #region Public Methods

        /// <summary>
        /// Public so a caller holding this page can set a source; the picker list is reloaded from
        /// the manager's valid funding sources each time.
        /// </summary>
        public void SetSelectedFundingSource(GetMoneyTransferFundingSourceResponse selectedFundingSource)
        {
            try
            {
                if (selectedFundingSource != null)
                {
                    ViewModel.SelectedFundingSourceId = selectedFundingSource.Id;
                    // The picker shows each source's Name property as its item text.
                    DepositSourcePicker.ObjectItemSourceDisplayBinding = new Binding("Name");
                    DepositSourcePicker.PickerObjectItemSource = ViewModel.MtManager.ValidFundingSources;
                    DepositSourcePicker.SetSelectedItem(selectedFundingSource);
                }

                // Runs even for a null source, so the button reflects whatever id was selected
                // before.
                SetConfirmPaymentButtonVisibility();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Event Handlers

        //----------------------------------------------------- Header ------------------------------------------------/
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                // Leaves without payment; the suspended-account page is not updated on this path.
                await PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ReviewPaymentButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The cast of SelectedFundingSourceId is safe only because the button is enabled
                // just when an id is set. The popup gets the original negative amount plus the
                // displayed entered amount and the picker's label text.
                var popup = new ConfirmNegativeBalancePaymentPopup(ViewModel.MtManager, ViewModel.AmountNegative, PaymentAmountEntryField.AmountDisplayString, DepositSourcePicker.PlaceholderLabelText, (int)ViewModel.SelectedFundingSourceId);
                // The handler is attached before the popup is shown so its outcome is read when it
                // closes.
                popup.Disappearing += ConfirmPaymentPopup_Disappearing;
                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ConfirmPaymentPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // The sender is always the confirmation popup created in
                // ReviewPaymentButton_Clicked, so its PaymentSuccessful flag decides the next
                // step.
                var confirmPaymentPopup = sender as ConfirmNegativeBalancePaymentPopup;

                // move on if success, pop right here
                if (confirmPaymentPopup.PaymentSuccessful)
                {
                    // The suspended-account page is updated before this page is popped, so it
                    // already shows the paid state when it reappears.
                    _accountSuspendedPage.UpdateLayout(true);
                    await this.PopPageAsync();
                }
                else
                {
                    // Any close without a successful payment ends here, and the user stays on this
                    // page to try again.
                    ShowErrorAlert("", "There was an issue processing your payment.");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ServiceFeePopup_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Informational alert only; it changes no state on the page.
                await UserDialogs.Instance.AlertAsync("Balance payments do not have a service fee.", string.Empty, "Okay");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion
    }
}
