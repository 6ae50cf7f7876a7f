/*
 * Builds a money request from a typed amount, a note and a funding source, then sends it. Each
 * digit typed into AmountEntry is appended to AmountString and the entry is cleared again.
 * UpdateAmountLabel then reads the digits as cents and sets both Amount and AmountDisplayLabel.
 * The funding source comes from MoneyTransferData's default or from SetSelectedFundingSource.
 * IsFormValid combines the amount-range, note and source checks, and UpdateFormValidationState
 * enables or greys out PerformRequestButton after most edits. On submit the form is checked again
 * with alerts, a CreateMoneyTransferRequestRequest is built and posted through
 * MoneyTransferApiService, and the page pops on success or on a recognized error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer.FundingSources;
using JaltaRix.Pages.MoneyTransfer.Transfers;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateRequestPage : BaseContentPage
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor rather than injected, and used
        /// only by CreateMoneyRequest.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;
        
        public CreateRequestPage(MoneyTransferManager mtd) : base(true, false)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            InitializeComponent();
            // Safe-area insets start on; the focus handlers below turn them off while an entry is
            // being edited and back on afterwards.
            On<iOS>().SetUseSafeArea(true);
            MoneyTransferData = mtd;
        }

        /// <summary>
        /// Source of the customer, the default funding source and the funding-source list that
        /// BuildMoneyRequestRequestDto matches the selected id against.
        /// </summary>
        private MoneyTransferManager MoneyTransferData { get; set; }
        /// <summary>
        /// Stays null until a source is chosen, and IsFundingSourceSelected fails while it is null.
        /// </summary>
        private int? SelectedFundingSourceId { get; set; }
        /// <summary>
        /// Null until the first digit or backspace reaches UpdateAmountLabel; after that an empty
        /// entry gives 0, not null.
        /// </summary>
        private decimal? Amount { get; set; } = null;
        /// <summary>
        /// Raw typed digits only, with the last two always read as cents; "1234" means $12.34.
        /// </summary>
        private string AmountString { get; set; } = string.Empty;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A missing co-parent name shows as an empty title rather than throwing on a null
            // assignment.
            HeaderTitle.Text = MoneyTransferData.CoparentName ?? "";
            
            // The default source is set before SetupRequestUi. SetupRequestUi queues its changes
            // on the main thread, so the button state is queued again after it.
            SetupDefaultPayment();
            SetupRequestUi();
            UpdateFormValidationState(IsFormValid());

            // The placeholder amount is shown only when nothing has been displayed yet, so a
            // returning page keeps its typed amount.
            if (String.IsNullOrEmpty(AmountDisplayLabel.Text))
            {
                AmountDisplayLabel.Text = "$0.00";
            }

            // The keyboard opens on first appearance; once an amount exists, focus is left where
            // it is.
            if (!Amount.HasValue)
            {
                AmountEntry.Focus();
            }

        }

        #region Helper Methods
        
        /// <summary>
        /// Turns AmountString into a dollar value by treating the digits as cents. The work is
        /// queued on the main thread, so Amount is not yet updated when this method returns.
        /// </summary>
        private void UpdateAmountLabel()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Short strings are padded rather than divided: "5" gives "$0.05" and parses
                    // to 0.05, and "42" gives "$0.42" and 0.42.
                    if (AmountString.Length == 0)
                    {
                        AmountDisplayLabel.Text = "$0.00";
                        Amount = 0;
                    }
                    else if (AmountString.Length == 1)
                    {
                        AmountDisplayLabel.Text = "$0.0" + AmountString;
                        Amount = GetDecimalAmountFromString("0.0" + AmountString);
                    }
                    else if (AmountString.Length == 2)
                    {
                        AmountDisplayLabel.Text = "$0." + AmountString;
                        Amount = GetDecimalAmountFromString("0." + AmountString);
                    }
                    else if (AmountString.Length > 2)
                    {
                        // For three or more digits the whole string is parsed and divided by 100,
                        // so "12345" becomes 123.45 and is shown as currency with two decimals in
                        // the current culture.
                        var convertedAmount = GetDecimalAmountFromString(AmountString);
                        if (convertedAmount.HasValue)
                        {
                            var displayValue = convertedAmount.Value / 100;
                            Amount = displayValue;
                            AmountDisplayLabel.Text = displayValue.ToString("C2");
                        }
                    }

                    // The button caption follows whichever label text was set above, so for
                    // "12345" the button reads "Request " followed by $123.45 formatted in that
                    // culture.
                    PerformRequestButton.Text = "Request " + AmountDisplayLabel.Text;

                    // Only shows or hides AmountErrorLabel here; the button's enabled state is not
                    // changed until a later validation call.
                    IsAmountValid();
                });
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }

        }

        /// <summary>
        /// Applies the active green style along with IsEnabled so the colours always match the
        /// button state.
        /// </summary>
        private void SetChoiceButtonsEnabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PerformRequestButton.IsEnabled = true;
                PerformRequestButton.TextColor = Color.Black;
                PerformRequestButton.BackgroundColor = Color.FromHex("#68c4a4");
                PerformRequestButton.BorderColor = Color.FromHex("#68c4a4");
            });
        }

        /// <summary>
        /// Greyed-out counterpart of SetChoiceButtonsEnabled, queued the same way on the main
        /// thread.
        /// </summary>
        private void SetChoiceButtonsDisabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PerformRequestButton.IsEnabled = false;
                PerformRequestButton.TextColor = Color.FromHex("#6F6F6F");
                PerformRequestButton.BackgroundColor = Color.FromHex("#E2E2E2");
                PerformRequestButton.BorderColor = Color.FromHex("#E2E2E2");
            });
        }

        /// <summary>
        /// Resets the funding-source area to its unselected look; SetSelectedFundingSource then
        /// switches to the selected layout.
        /// </summary>
        private void SetupRequestUi()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                //Set payment form elements default state
                PerformRequestButton.IsEnabled = false;
                SelectionLine.IsVisible = false;
                SelectPaymentMethodLayout.IsVisible = true;
            });
        }

        /// <summary>
        /// Records the source id and swaps the select button for a label showing the source name. A
        /// null argument leaves any earlier selection untouched but still refreshes the button
        /// state.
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
                    SelectedFundingSourceLabel.Text = selectedFundingSource.Name;
                }

                UpdateFormValidationState(IsFormValid());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }

        }

        /// <summary>
        /// Reads MoneyTransferData.DefaultFundingSource and, when one exists, applies it through
        /// SetSelectedFundingSource.
        /// </summary>
        public void SetupDefaultPayment()
        {
            try
            {
                GetMoneyTransferFundingSourceResponse _defaultSource = null;

                _defaultSource = MoneyTransferData.DefaultFundingSource;

                if (_defaultSource != null)
                {
                    //Setup the received default funding source
                    SetSelectedFundingSource(_defaultSource);
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion

        #region Event Handlers
        
        /// <summary>
        /// The entry works as a one-key input: each accepted digit is moved into AmountString and
        /// the entry is emptied. Emptying it raises this event again with empty text, which the
        /// first check ignores.
        /// </summary>
        private void AmountEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(e.NewTextValue))
                {
                    return;
                }

                // Only a single character that parses as an integer is accepted, so pasted text,
                // separators and signs are dropped.
                if (IsValidAmountInput(e.NewTextValue))
                {
                    //Do not allow starting with a 0
                    if (String.IsNullOrEmpty(AmountString) && e.NewTextValue == "0")
                    {
                        // A leading zero is rejected only while AmountString is empty; zeros after
                        // the first digit are kept, so "1","0","0" gives $1.00.
                        AmountEntry.Text = "";
                        return; //Do not update AmountString with 0
                    }
                    
                    //Do not allow values greater than 9,999.99
                    if (AmountString.Length > 5) 
                    {
                        // At six digits further input is ignored; six digits top out at 999999
                        // cents, which is $9,999.99.
                        return;
                    }

                    AmountString += e.NewTextValue;
                    UpdateAmountLabel();
                }

                //Clear the entry silently after setting the amount string
                AmountEntry.Text = "";
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void AmountEntry_Completed(object sender, EventArgs e)
        {
            // Completing the entry rechecks the whole form rather than only the amount.
            UpdateFormValidationState(IsFormValid());
        }

        private void AmountEntry_Focused(object sender, FocusEventArgs e)
        {
            On<iOS>().SetUseSafeArea(false);
            
            // The range error is hidden while typing; IsAmountValid shows it again when the amount
            // is out of range.
            AmountErrorLabel.IsVisible = false;
        }

        private void AmountEntry_Unfocused(object sender, FocusEventArgs e)
        {
            On<iOS>().SetUseSafeArea(true);
            
            UpdateFormValidationState(IsFormValid());
        }

        /// <summary>
        /// Drops the last typed digit, so "1234" ($12.34) becomes "123" ($1.23). With one digit or
        /// none left, the string is cleared and the amount shows $0.00 with Amount set to 0.
        /// </summary>
        private void AmountEntry_OnBackspace(object sender, EventArgs e)
        {
            try
            {
                if (AmountString.Length > 1)
                {
                    AmountString = AmountString.Remove(AmountString.Length - 1);
                }
                else
                {
                    AmountString = String.Empty;
                }

                UpdateAmountLabel();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Tapping the amount area moves focus to AmountEntry so typing can start.
        /// </summary>
        private void AmountFrame_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(AmountDisplayLabel.Text))
                {
                    AmountDisplayLabel.Text = "$0.00";
                }

                AmountEntry.Focus();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void NoteEntry_Focused(object sender, FocusEventArgs e)
        {
            On<iOS>().SetUseSafeArea(false);
        }

        private void NoteEntry_Unfocused(object sender, FocusEventArgs e)
        {
            On<iOS>().SetUseSafeArea(true);
            
            UpdateFormValidationState(IsFormValid());
        }
        private void NoteEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Rechecks on every keystroke, so the button turns on as soon as a note exists
                // once the other checks pass.
                UpdateFormValidationState(IsFormValid());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Passes the current selection to the picker when there is one, so that page can receive
        /// the chosen id.
        /// </summary>
        private async void SelectPaymentMethodButton_Clicked(object sender, EventArgs e)
        {
            if (SelectedFundingSourceId != null)
            {
                await PushNavigationPage(new FundingSourcesSelectPage(this, MoneyTransferData, SelectedFundingSourceId.Value));
            }
            else
            {
                await PushNavigationPage(new FundingSourcesSelectPage(this, MoneyTransferData));
            }
        }
        
        private async void PerformRequestButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Disabled first so that repeat taps cannot send a duplicate request while this
                // handler is awaiting.
                PerformRequestButton.IsEnabled = false;

                // Checks run in order (amount, note, source), and only the first failing check
                // shows its message because && stops at the first false.
                if (!IsFormValid(true))
                {
                    return;
                }

                // A null DTO means the customer, the amount or a source matching the selected id
                // is missing, so the user is alerted and the page is popped.
                var createMoneyRequestRequest = BuildMoneyRequestRequestDto();
                if (createMoneyRequestRequest != null)
                {
                    var transferCreateResult = await CreateMoneyRequest(createMoneyRequestRequest);
                    await HandleCreateRequestResults(transferCreateResult);
                }
                else
                {
                    ShowErrorAlert("An error has occurred.", "Your request could not be created. Please try again.");
                    await Navigation.PopAsync();
                }

                PerformRequestButton.IsEnabled = true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Wraps the API call so that an exception is reported to Raygun and returned as a null
        /// result instead of being thrown.
        /// </summary>
        private async Task<CreateTransferRequestResult> CreateMoneyRequest(CreateMoneyTransferRequestRequest request)
        {
            try
            {
                return await _moneyTransferApiService.CreateTransferRequestAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// Every handled outcome pops the page: success after setting the refresh cache flag, and
        /// server, bad-request or invalid-input errors after an alert. Any other error code shows
        /// nothing and leaves the page open.
        /// </summary>
        private async Task HandleCreateRequestResults(CreateTransferRequestResult result)
        {
            try
            {
                if (result.Success)
                {
                    //Request successfully created, refresh cache before popping back to dashboard which will have fresh data
                    App.SetMemoryCache("refreshMoneyTransfers", true);
                    await Navigation.PopAsync();
                    return;
                }

                // Server errors get a fixed message, while bad-request and invalid-input errors
                // show the message returned with the result.
                if (result.ErrorCode == CreateTransferRequestError.ServerError)
                {
                    ShowErrorAlert("Server Error", "Could not connect to the DraneVel server, please try again.");
                    await Navigation.PopAsync();
                    return;
                }
                
                if (result.ErrorCode == CreateTransferRequestError.BadRequest || result.ErrorCode == CreateTransferRequestError.InvalidInput)
                {
                    ShowErrorAlert("An error has occurred.", result.ErrorMessage);
                    await Navigation.PopAsync();
                    return;
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion
        
        #region Helper Methods

        /// <summary>
        /// With showErrorMessaging false the checks stay silent except for AmountErrorLabel, which
        /// IsAmountValid toggles either way. Any exception counts as invalid.
        /// </summary>
        private bool IsFormValid(bool showErrorMessaging = false)
        {
            try
            {
                return IsAmountValid(showErrorMessaging) && IsNotesValid(showErrorMessaging) && IsFundingSourceSelected(showErrorMessaging);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }
        
        /// <summary>
        /// A null amount fails with an optional alert. Amounts below 10 or above 5000 fail by
        /// showing the inline label instead of an alert, so 9.99 and 5000.01 both fail.
        /// </summary>
        private bool IsAmountValid(bool showErrorMessaging = false)
        {
            if (!Amount.HasValue)
            {
                if (showErrorMessaging)
                {
                    ShowErrorAlert("Amount is empty", "Please enter an amount.");
                }

                return false;
            }

            if (Amount.Value < 10 || Amount.Value > 5000)
            {
                AmountErrorLabel.IsVisible = true;
                return false;
            }

            AmountErrorLabel.IsVisible = false;
            return true;
        }

        private bool IsNotesValid(bool showErrorMessaging = false)
        {
            // A null or empty note fails. Whitespace-only text passes this check.
            if (String.IsNullOrEmpty(NoteEntry.Text))
            {
                if (showErrorMessaging)
                {
                    ShowErrorAlert("Empty note", "Please enter a note.");
                }

                return false;
            }

            return true;
        }

        private bool IsFundingSourceSelected(bool showErrorMessaging = false)
        {
            // Checks only that an id was chosen; BuildMoneyRequestRequestDto checks whether it
            // matches a known source.
            if (!SelectedFundingSourceId.HasValue)
            {
                if (showErrorMessaging)
                {
                    ShowErrorAlert("No selected funding source", "Please select a payment method.");
                }

                return false;
            }

            return true;
        }

        //Assetion based upon validation results
        private void UpdateFormValidationState(bool valid)
        {
            try
            {
                if (valid)
                {
                    SetChoiceButtonsEnabled();
                }
                else
                {
                    SetChoiceButtonsDisabled();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
        
        /// <summary>
        /// Fills the request DTO field by field and returns null if the customer, the amount or a
        /// funding source matching SelectedFundingSourceId is missing.
        /// </summary>
        private CreateMoneyTransferRequestRequest BuildMoneyRequestRequestDto()
        {
            var moneyRequest = new CreateMoneyTransferRequestRequest();

            moneyRequest.Description = NoteEntry.Text;

            if (MoneyTransferData.Customer != null)
            {
                moneyRequest.DestinationCustomerId = MoneyTransferData.Customer.Id;
            }
            else
            {
                return null;
            }
            
            if (Amount.HasValue)
            {
                moneyRequest.Amount = Amount.Value;
            }
            else
            {
                return null;
            }

            // The id is matched against MoneyTransferData.FundingSources, so a selected id that is
            // not in that list stops the request.
            var selectedFundingSource = MoneyTransferData.FundingSources.Where(x => x.Id == SelectedFundingSourceId).FirstOrDefault();
            if (selectedFundingSource != null)
            {
                moneyRequest.DestinationFundingSourceId = selectedFundingSource.Id;
            }
            else
            {
                return null;
            }

            return moneyRequest;
        }

        /// <summary>
        /// Returns null for empty or unparseable text instead of throwing, so callers can check
        /// HasValue.
        /// </summary>
        private decimal? GetDecimalAmountFromString(string amount)
        {
            if (String.IsNullOrEmpty(amount))
            {
                return null;
            }
            
            try
            {
                // Parsing uses the invariant culture, and the currency symbol is allowed in the
                // input.
                if (decimal.TryParse(amount, System.Globalization.NumberStyles.Number | System.Globalization.NumberStyles.AllowCurrencySymbol, System.Globalization.CultureInfo.InvariantCulture, out var parsedAmount))
                {
                    return parsedAmount;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Accepts exactly one character that Int32.TryParse reads as a number, which in practice
        /// means one digit, so "7" passes and "a" or "77" fail.
        /// </summary>
        private bool IsValidAmountInput(string character)
        {
            try
            {
                if (character.Length > 1)
                {
                    return false;
                }
                if (Int32.TryParse(character, out _))
                {
                    return true;
                }

                return false;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }
        #endregion
    }
}
