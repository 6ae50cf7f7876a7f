/*
 * Collects an amount, a note and a funding source for a payment request to the co-parent, checks
 * them, and opens a ConfirmPayRequestPopup whose response decides whether the page closes with a
 * toast or shows an error alert. The amount works as a digit accumulator: each keystroke appends
 * one digit to ViewModel.AmountString, and UpdateAmountLabel reads that string as cents and
 * rewrites the entry text and ViewModel.Amount. Validation runs after every edit, focus change and
 * source change, and turns ReviewRequestButton on or off. InitPage runs on each appearance and
 * either shows the welcome state or refreshes the page from its current state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.PaymentRequests
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CreateRequestPage : BaseSubPage<CreateRequestPageViewModel>
	{
		/// <summary>
		/// Resolved from the service provider in the constructor and used by CreateMoneyRequest to
		/// send the request.
		/// </summary>
		private readonly MoneyTransferApiService _moneyTransferApiService;

		public CreateRequestPage(MoneyTransferManager moneyTransferManager, bool fromBankAccounts = false) : base(true, true)
		{
			_moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
			InitializeComponent();
			// The manager provides the default and valid funding sources, the full FundingSources
			// list and the destination Customer that the form and DTO builder read.
			ViewModel.MoneyTransferManager = moneyTransferManager;
			// Passed on to the confirm popup when the request is reviewed.
			ViewModel.FromBankAccounts = fromBankAccounts;

			AttachNavigation(PageHeader, PageFooter);
		}

		protected override void InitViewModel()
		{
			ViewModel = new CreateRequestPageViewModel();
		}

		protected override void InitPage()
		{
			// On the first visit, only the welcome state is shown and the refresh is skipped.
			if (!AppSettings.HasViewedPaymentsWelcome)
			{
				SetPageState(PageState.Welcome, true);
				return;
			}
			UpdatePageUIFromState();
			GetDataFromAPI();
		}

		/// <summary>
		/// Reports success without a fetch; the page's data comes from the MoneyTransferManager
		/// given to the constructor.
		/// </summary>
		public override async Task<bool> GetViewModelDataFromApi_Async()
		{
			try
			{
				return true;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return false;
			}
		}

		public override async Task<bool> UpdateViewModelDataFromApi_Async()
		{
			try
			{
				return true;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return false;
			}
		}

		public override async Task<bool> ResetViewModelDataFromApi_Async()
		{
			try
			{
				return true;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return false;
			}
		}

		public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
		{
			try
			{
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return Task.CompletedTask;
			}
		}

		/// <summary>
		/// Returns null if the service call throws, after logging the exception to Raygun.
		/// </summary>
		private async Task<CreateTransferRequestResult> CreateMoneyRequest(CreateMoneyTransferRequestRequest request)
		{
			try
			{
				var result = await _moneyTransferApiService.CreateTransferRequestAsync(request);
				return result;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return null;
			}
		}

		/// <summary>
		/// On success, pops the sub-pages, shows a 3000 ms toast, sends "RefreshPayments" through
		/// MessagingCenter with Application.Current as sender, then pops this page. A Default error
		/// or a validation/exception error shows an alert and pops the page. Any other error code
		/// shows nothing and leaves the page open.
		/// </summary>
		private async Task HandleCreateRequestResults(CreateTransferRequestResult result)
		{
			try
			{
				if (result.Success)
				{
					await _mainNavigationService.PopSubPagesAsync();
					await ToastBar.ShowAsync("Request sent!", 3000);
					MessagingCenter.Send(Application.Current, "RefreshPayments", 0);
					await this.PopPageAsync();
					return;
				}

				if (result.ErrorCode == CreateTransferRequestError.Default)
				{
					ShowErrorAlert("Server Error", "Could not connect to the DraneVel server, please try again.");
					await this.PopPageAsync();
					return;
				}

				if (result.ErrorCode == CreateTransferRequestError.ValidationOrUnknownError || result.ErrorCode == CreateTransferRequestError.ThrewException)
				{
					ShowErrorAlert("An error has occurred.", result.ErrorMessage);
					await this.PopPageAsync();
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}


		#region ========== Set Page State ==========

		/// <summary>
		/// Each state method shows at most one of the four views; the welcome state hides all of
		/// them.
		/// </summary>
		protected override void SetLoadingState()
		{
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
			LoadingView.IsVisible = false;
			ErrorView.IsVisible = false;
			DisconnectedView.IsVisible = false;
			FeatureView.IsVisible = false;
			// The header info icon is hidden only here and is not turned back on by the other
			// states.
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
			LoadingView.IsVisible = false;
			ErrorView.IsVisible = true;
			DisconnectedView.IsVisible = false;
			FeatureView.IsVisible = false;
		}

		public override async void SetOrUpdatePage_UI(bool isUpdate)
		{
			try
			{
				// Fields are only filled in the Loaded state; every other state leaves the form
				// untouched.
				if (PageState == PageState.Loaded)
				{
					// Both calls queue work with BeginInvokeOnMainThread, so the disable queued by
					// SetupRequestUi runs after any enable queued by SetupDefaultPayment's
					// validation, and the review button starts disabled.
					SetupDefaultPayment();
					SetupRequestUi();
					UserAvatar.Initials = UserData.CoparentInitials;
					SendPaymentRequestLabel.Text = $"Send payment request to\n{UserData.CoparentName}";
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		protected override void OnAppearing()
		{
			try
			{
				// InitPage runs before base.OnAppearing, so the welcome check and state refresh
				// happen on each appearance.
				InitPage();
				base.OnAppearing();
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		#endregion

		#region ========== UI Functions ==========
		/// <summary>
		/// Treats AmountString as a count of cents. "" gives "$0.00" and Amount 0, "5" gives
		/// "$0.05" and 0.05, "25" gives "$0.25", and "1250" gives 12.50, which is formatted with
		/// the current culture's currency pattern.
		/// </summary>
		private void UpdateAmountLabel()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					if (ViewModel.AmountString.Length == 0)
					{
						PaymentAmountEntryField.Text = "$0.00";
						// Amount becomes zero rather than null, so IsAmountValid rejects it
						// through the range check, which shows no alert.
						ViewModel.Amount = new decimal();
					}
					else if (ViewModel.AmountString.Length == 1)
					{
						PaymentAmountEntryField.Text = $"$0.0{ViewModel.AmountString}";
						// If parsing fails, the null result divided by 100 stays null.
						ViewModel.Amount = GetDecimalAmountFromString(ViewModel.AmountString) / 100;
					}
					else if (ViewModel.AmountString.Length == 2)
					{
						PaymentAmountEntryField.Text = $"$0.{ViewModel.AmountString}";
						ViewModel.Amount = GetDecimalAmountFromString(ViewModel.AmountString) / 100;
					}
					else if (ViewModel.AmountString.Length > 2)
					{
						var currentAmount = GetDecimalAmountFromString(ViewModel.AmountString);
						if (currentAmount.HasValue)
						{
							var amount = currentAmount.GetValueOrDefault() / 100;
							ViewModel.Amount = amount;
							PaymentAmountEntryField.Text = amount.ToString("C2", CultureInfo.CurrentCulture);
						}
					}

					IsAmountValid(false);
				});
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		private void SetChoiceButtonsEnabled()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				ReviewRequestButton.IsEnabled = true;
			});
		}

		private void SetChoiceButtonsDisabled()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				ReviewRequestButton.IsEnabled = false;
			});
		}

		private void SetupRequestUi()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				ReviewRequestButton.IsEnabled = false;
			});
		}

		/// <summary>
		/// The stored id follows the argument, but the picker always selects the manager's
		/// DefaultFundingSource from ValidFundingSources.
		/// </summary>
		public void SetSelectedFundingSource(GetMoneyTransferFundingSourceResponse selectedFundingSource)
		{
			try
			{
				if (selectedFundingSource != null)
				{
					ViewModel.SelectedFundingSourceId = selectedFundingSource.Id;
					DepositSourcePicker.ObjectItemSourceDisplayBinding = new Binding("Name");
					DepositSourcePicker.PickerObjectItemSource = ViewModel.MoneyTransferManager.ValidFundingSources;
					DepositSourcePicker.SetSelectedItem(ViewModel.MoneyTransferManager.DefaultFundingSource);
				}

				// Validation runs even when the argument is null, so a missing source disables the
				// review button.
				UpdateFormValidationState(IsFormValid());
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}
		public void SetupDefaultPayment()
		{
			try
			{
				GetMoneyTransferFundingSourceResponse source = null;
				source = ViewModel.MoneyTransferManager.DefaultFundingSource;

				if (source != null)
				{
					SetSelectedFundingSource(source);
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		#endregion UI Functions

		#region Event Handlers

		/// <summary>
		/// Each new text value is handled as one keystroke. Only a single digit is appended. A
		/// leading "0" is dropped, and nothing is added once AmountString already holds six
		/// characters, which caps the input at 9999.99. Example: typing 1, 2, 5, 0 builds "1250",
		/// shown as $12.50.
		/// </summary>
		private void AmountEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(e.NewTextValue))
				{
					return;
				}

				// When UpdateAmountLabel writes formatted text such as "$0.05" back into the
				// field, this handler fires again, but that text fails the single-character check
				// and is ignored.
				if (IsValidAmountInput(e.NewTextValue))
				{
					if (string.IsNullOrEmpty(ViewModel.AmountString) && e.NewTextValue == "0")
					{
						return;
					}
					if (ViewModel.AmountString.Length > 5)
					{
						return;
					}
					ViewModel.AmountString += e.NewTextValue;
					UpdateAmountLabel();
				}
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		private void AmountEntry_Completed()
		{
			UpdateFormValidationState(IsFormValid());
		}

		/// <summary>
		/// Hides the footer while the amount is edited; AmountEntry_Unfocused restores it.
		/// </summary>
		private void AmountEntry_Focused()
		{
			try
			{
				if (string.IsNullOrEmpty(PaymentAmountEntryField.Text))
				{
					PaymentAmountEntryField.Text = $"$0.00";
				}

				PageFooter.IsVisible = false;
				PaymentAmountEntryField.Focus();
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		/// <summary>
		/// Paired with NoteEntry_Unfocused, which shows the footer again.
		/// </summary>
		private void PaymentRequestDetailsField_Focused()
		{
			try
			{
				PageFooter.IsVisible = false;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		private void AmountEntry_Unfocused()
		{
			PageFooter.IsVisible = true;
			UpdateFormValidationState(IsFormValid());
		}

		/// <summary>
		/// Removes the last digit, for example "1250" becomes "125" ($1.25), and a single digit
		/// becomes an empty string.
		/// </summary>
		private void AmountEntry_OnBackspace(object sender, EventArgs e)
		{
			try
			{
				if (ViewModel.AmountString.Length > 1)
				{
					ViewModel.AmountString = ViewModel.AmountString.Remove(ViewModel.AmountString.Length - 1);
				}
				else
				{
					ViewModel.AmountString = string.Empty;
				}
				UpdateAmountLabel();
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		private void NoteEntry_Unfocused()
		{
			PageFooter.IsVisible = true;
			UpdateFormValidationState(IsFormValid());
		}

		private void NoteEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				UpdateFormValidationState(IsFormValid());
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		private async void PerformRequestButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				// With true, IsFormValid shows an alert for the first failing check only, because
				// it short-circuits. An amount outside the allowed range fails without any alert.
				if (!IsFormValid(true))
				{
					return;
				}

				// BuildMoneyRequestRequestDto returns null when the customer, the amount or a
				// matching funding source is missing, and the popup receives that null.
				var popup = new ConfirmPayRequestPopup(BuildMoneyRequestRequestDto(), ViewModel.MoneyTransferManager, DepositSourcePicker.PlaceholderLabelText, ViewModel.FromBankAccounts);
				await ShowPopupPageAsync(popup);
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		private async void ConfirmPayRequestPopup_Disappearing(object sender, EventArgs e)
		{
			try
			{
				// The popup's Response is only handled when it is non-null, so a popup closed
				// without a response leaves the page as it is.
				var popup = sender as ConfirmPayRequestPopup;
				if (popup.Response != null)
				{
					await HandleCreateRequestResults(popup.Response);
				}
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		private bool IsFormValid(bool showErrorMessaging = false)
		{
			try
			{
				// Checks run in this order: amount, note, funding source.
				return IsAmountValid(showErrorMessaging) && IsNotesValid(showErrorMessaging) && IsFundingSourceSelected(showErrorMessaging);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return false;
			}
		}
		
		private bool IsAmountValid(bool showErrorMessaging = false)
		{
			if (ViewModel.Amount == null)
			{
				if (showErrorMessaging)
				{
					ShowErrorAlert("Amount is empty", "Please enter an amount.");
				}

				return false;
			}
			// The accepted range is 10 to 5000 inclusive, so 9.99 fails and 10.00 passes.
			if (ViewModel.Amount < 10 || ViewModel.Amount > 5000)
			{
				return false;
			}

			return true;
		}

		private bool IsNotesValid(bool showErrorMessaging = false)
		{
			if (string.IsNullOrWhiteSpace(PaymentRequestDetailsField.Text))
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
			if (ViewModel.SelectedFundingSourceId == null)
			{
				if (showErrorMessaging)
				{
					ShowErrorAlert("No selected funding source", "Please select a payment method.");
				}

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
					SetChoiceButtonsEnabled();
				}
				else
				{
					SetChoiceButtonsDisabled();
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		/// <summary>
		/// The note is trimmed into Description. This method is reached only after IsFormValid
		/// confirms the note is not blank, so Text is not null here.
		/// </summary>
		private CreateMoneyTransferRequestRequest BuildMoneyRequestRequestDto()
		{
			var request = new CreateMoneyTransferRequestRequest();
			request.Description = PaymentRequestDetailsField.Text.Trim();
			if (ViewModel.MoneyTransferManager.Customer != null)
			{
				request.DestinationCustomerId = ViewModel.MoneyTransferManager.Customer.Id;
			}
			else
			{
				return null;
			}

			if (ViewModel.Amount.HasValue)
			{
				request.Amount = ViewModel.Amount.Value;
			}
			else
			{
				return null;
			}
			// The selected id is looked up in the full FundingSources list, not only in
			// ValidFundingSources.
			var selected = ViewModel.MoneyTransferManager.FundingSources.Where(x => x.Id == ViewModel.SelectedFundingSourceId).FirstOrDefault();
			if (selected != null)
			{
				request.DestinationFundingSourceId = selected.Id;
			}
			else
			{
				return null;
			}
			return request;
		}

		private decimal? GetDecimalAmountFromString(string amount)
		{
			if (string.IsNullOrEmpty(amount))
			{
				return null;
			}

			try
			{
				// Currency style without parentheses allows a symbol, group separators, a decimal
				// point and a leading or trailing sign under the current culture. Callers here
				// pass only digits.
				if (decimal.TryParse(amount, NumberStyles.Currency & ~NumberStyles.AllowParentheses, CultureInfo.CurrentCulture, out var decimalAmount))
				{
					return decimalAmount;
				}

				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Accepts exactly one character that int.TryParse reads as an integer, which means a
		/// single digit; "", "-" and "12" are all rejected.
		/// </summary>
		private bool IsValidAmountInput(string character)
		{
			try
			{
				if (character.Length > 1)
				{
					return false;
				}
				else
				if (int.TryParse(character, out var value))
				{
					return true;
				}

				return false;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return false;
			}
		}

		private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Shows the fee information popup; unlike the other handlers, this one has no
			// try/catch.
			await ShowPopupPageAsync(new FeePopup());
		}

		private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
		{
			try
			{
				await PopPageAsync();
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		/// <summary>
		/// Shows the footer again when the picker closes; DepositSourcePicker_OnFrameTapped hides
		/// it when the picker opens.
		/// </summary>
		private void DepositSourcePicker_Unfocused()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					PageFooter.IsVisible = true;
				});
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		private void DepositSourcePicker_OnFrameTapped()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					PageFooter.IsVisible = false;
				});
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}
		#endregion

	}
}
