/*
 * Lets the user cancel or decline a money transfer request shown from a list model. Each button
 * builds an update request with the new status, the editor text and the request id. The request
 * goes through UpdateMoneyRequest, which turns any exception into null.
 * HandleUpdateMoneyRequestResults then shows an alert or, on success, flags a refresh and returns
 * to the root page. Declining needs a reason; cancelling does not.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelOrDeclineRequestPage : BaseContentPage
    {
        /// <summary>
        /// Holds the list item passed in; both buttons read Request.Id from it.
        /// </summary>
        private ListViewModel ViewModel { get; set; }

        private readonly MoneyTransferApiService _moneyTransferApiService;

        public CancelOrDeclineRequestPage(ListViewModel model, bool cancel = false, bool decline = false) : base(true)
        {
            // Resolved before InitializeComponent so the service is available once any event
            // handler can fire.
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            // Must run before the named controls below are touched, as they are created here.
            InitializeComponent();
            ViewModel = model;
            DetailsLayout.BindingContext = ViewModel;

            // The flags are independent, so both actions can be shown at once, or neither.
            if (cancel)
            {
                CancelLabel.IsVisible = true;
                CancelButton.IsVisible = true;
            }

            if (decline)
            {
                DeclineLabel.IsVisible = true;
                DeclineButton.IsVisible = true;
                // Decline starts with the greyed-out look until a reason is typed; only colours
                // change, so the button can still be clicked.
                SetDeclineButtonDisabled();
            }
        }

        /// <summary>
        /// Exceptions are reported in the background and mapped to null, so callers treat a thrown
        /// call and a null response the same way.
        /// </summary>
        private async Task<UpdateTransferRequestResult> UpdateMoneyRequest(UpdateMoneyTransferRequestRequest request)
        {
            try
            {
                return await _moneyTransferApiService.UpdateTransferRequestAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        private async Task HandleUpdateMoneyRequestResults(UpdateTransferRequestResult result)
        {
            try
            {
                // Null means either the call threw or the service returned nothing.
                if (result == null)
                {
                    ShowErrorAlert("", "Unable to update this request. Please try again.");
                    return;
                }

                if (result.Success)
                {
                    // The cache flag is set before navigating so it is already there when the
                    // earlier pages reappear.
                    App.SetMemoryCache("refreshMoneyTransfers", true);
                    await Navigation.PopToRootAsync();
                    return;
                }
                
                // Any unsuccessful result shows the server's message with an empty title.
                ShowErrorAlert("",result.ErrorMessage);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetDeclineButtonEnabled()
        {
            // Colour changes are marshalled to the main thread, so these setters can be called
            // from any thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                DeclineButton.TextColor = Color.White;
                DeclineButton.BackgroundColor = Color.FromHex("#0A6968");
                DeclineButton.BorderColor = Color.FromHex("#0A6968");
            });
        }

        private void SetDeclineButtonDisabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DeclineButton.TextColor = Color.FromHex("#6F6F6F");
                DeclineButton.BackgroundColor = Color.FromHex("#E2E2E2");
                DeclineButton.BorderColor = Color.FromHex("#E2E2E2");
            });
        }

        /// <summary>
        /// Restyles the decline button only when the new text is non-empty; clearing the editor
        /// leaves the current colours unchanged.
        /// </summary>
        private void ReplyEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.NewTextValue))
            {
                SetDeclineButtonEnabled();
            }
        }

        private async void DeclineButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button's colours don't block clicks, so this check is what enforces a
                // reason.
                if (String.IsNullOrEmpty(ReplyEditor.Text))
                {
                    ShowErrorAlert("Empty Message", "Please enter a reason for declining this request");
                    return;
                }
                
                ShowPopupLoadingSpinner();
                
                var request = new UpdateMoneyTransferRequestRequest()
                {
                    Status = MoneyTransferRequestStatus.Declined,
                    Notes = ReplyEditor.Text,
                    Id = ViewModel.Request.Id,
                };

                var result = await UpdateMoneyRequest(request);
                
                // The spinner is cleared before the result is handled, so alerts and navigation
                // are not covered by it.
                ClearPopupLoadingSpinner();

                await HandleUpdateMoneyRequestResults(result);
            }
            catch (Exception pseudoE)
            {
                RaygunHelper.SendInBackground(pseudoE);
            }
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                ShowPopupLoadingSpinner();


                // No reason is required here, so Notes may be empty.
                var request = new UpdateMoneyTransferRequestRequest()
                {
                    Status = MoneyTransferRequestStatus.Cancelled,
                    Notes = ReplyEditor.Text,
                    Id = ViewModel.Request.Id,
                };

                var result = await UpdateMoneyRequest(request);

                ClearPopupLoadingSpinner();

                await HandleUpdateMoneyRequestResults(result);
            }
            catch (Exception pseudoE)
            {
                RaygunHelper.SendInBackground(pseudoE);
            }
        }
    }
}
