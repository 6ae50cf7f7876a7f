/*
 * Explains what pending activity a funding source still has and builds the request to remove it.
 * The constructor stores the manager, the source and its dependency lists, which OnAppearing reads
 * to fill the account picker and write the message. When there are no pending scheduled payments
 * or transfer requests, OnAppearing hides the reassign-or-cancel choices. Tapping remove builds a
 * request shaped by that visibility and the radio choice, then broadcasts it through
 * MessagingCenter. The popup does not close itself after sending.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Text;
using JaltaRix.Controls.Pages;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoveFundingSourceWithPendingPopup : BasePopupPage
    {
        private MoneyTransferManager MoneyTransferData { get; set; }
        private GetMoneyTransferFundingSourceResponse FundingSourceToRemove { get; set; }
        private GetFundingSourceDependenciesResponse FundingSourceDependencies { get; set; }
        public RemoveFundingSourceWithPendingPopup(MoneyTransferManager mtd, GetMoneyTransferFundingSourceResponse fundingSource,
            GetFundingSourceDependenciesResponse fundingSourceDependencies)
        {
            InitializeComponent();

            MoneyTransferData = mtd;
            FundingSourceToRemove = fundingSource;
            FundingSourceDependencies = fundingSourceDependencies;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var sb = new StringBuilder();

            // Only scheduled payments and transfer requests open the reassign-or-cancel branch;
            // pending automatic transfers alone fall through to the else message.
            if (FundingSourceDependencies.PendingScheduledPayments.Any() || FundingSourceDependencies.PendingTransferRequests.Any())
            {
                // Need to set the accounts that the user can assign uncompleted txns to now
                OtherAccountPicker.ItemsSource = MoneyTransferData.ValidFundingSources.Where(x => x.Id != FundingSourceToRemove.Id).ToList();

                string pendingRequests = FundingSourceDependencies.PendingTransferRequests != null && FundingSourceDependencies.PendingTransferRequests.Any() ?
                    $"{FundingSourceDependencies.PendingTransferRequests.Count} request{(FundingSourceDependencies.PendingTransferRequests.Count > 1 ? "s" : "")}" : "";
                string pendingTransfers = FundingSourceDependencies.PendingTransfers != null && FundingSourceDependencies.PendingTransfers.Any() ?
                    $"{FundingSourceDependencies.PendingTransfers.Count} automatic payment{(FundingSourceDependencies.PendingTransfers.Count > 1 ? "s" : "")}" : "";
                string pendingPayments = FundingSourceDependencies.PendingScheduledPayments != null && FundingSourceDependencies.PendingScheduledPayments.Any() ?
                    $"{FundingSourceDependencies.PendingScheduledPayments.Count} scheduled payment{(FundingSourceDependencies.PendingScheduledPayments.Count > 1 ? "s" : "")}" : "";

                sb.Append(FundingSourceToRemove.Name + " has ");
                var pendingItems = new[] { pendingRequests, pendingTransfers, pendingPayments }.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                // Joins the parts naturally: three parts give "2 requests, 1 automatic payment and
                // 3 scheduled payments", two give "A and B", and one is used as is.
                sb.Append(pendingItems.Count > 1 ? string.Join(", ", pendingItems.Take(pendingItems.Count - 1)) + " and " + pendingItems.Last() : string.Concat(pendingItems));
                sb.Append(" associated with it. Would you like to cancel these, or choose another verified bank account?");
            }
            else
            {
                // Hiding this layout also decides the request shape, since
                // RemoveAccountButton_Tapped checks its visibility.
                OtherAccountOrCancelStackLayout.IsVisible = false;

                // A count below 2 reads "a pending payment, … after the payment is finished
                // processing"; a count of 3 reads "3 pending payments, … after the payments have
                // finished processing."
                sb.Append("Your " + FundingSourceToRemove.Name + " account has " +
                    (FundingSourceDependencies.PendingTransfers.Count < 2 ? "a " : $"{FundingSourceDependencies.PendingTransfers.Count} "));
                sb.Append("pending payment" + (FundingSourceDependencies.PendingTransfers.Count < 2 ? "," : "s,") + " and will be removed after the ");
                sb.Append("payment" + (FundingSourceDependencies.PendingTransfers.Count < 2 ? " is" : "s have") + " finished processing.");
            }

            PendingPaymentsAndRequestsLabel.Text = sb.ToString();

            // Sets the picker's starting state from the radio button, which the CheckedChanged
            // handler then keeps in step.
            HandleAccountPickerEnabledState();
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            HandleAccountPickerEnabledState();
        }

        private void RemoveAccountButton_Tapped(object sender, System.EventArgs e)
        {
            var request = new RemoveFundingSourceAndUpdateDependenciesRequest();

            // The layout is visible only when scheduled payments or transfer requests were found
            // in OnAppearing.
            if (OtherAccountOrCancelStackLayout.IsVisible)
            {
                if (AssignDifferentAccountRadioButton.IsChecked)
                {
                    var selectedAccount = (GetMoneyTransferFundingSourceResponse)OtherAccountPicker.SelectedItem;

                    // With no account picked, it alerts and returns, so no request is sent.
                    if (selectedAccount == null)
                    {
                        ShowErrorAlert("", "You have not selected an account to assign pending activities to.");
                        return;
                    }

                    // The removed source's Id is passed alongside its ExternalId, while the
                    // replacement is sent by Id only.
                    request.FundingSourceId = new MoneyTransferIdRequest() { Id = FundingSourceToRemove.Id, ExternalId = FundingSourceToRemove.ExternalId };
                    request.DependenciesRequest = new UpdateFundingSourceDependenciesRequest()
                    {
                        NewFundingSourceId = selectedAccount.Id,
                        Action = MoneyTransferFundingSourceDependenciesAction.AssignToDifferentAccount
                    };
                }
                else
                {
                    request.FundingSourceId = new MoneyTransferIdRequest() { Id = FundingSourceToRemove.Id, ExternalId = FundingSourceToRemove.ExternalId };
                    request.DependenciesRequest = new UpdateFundingSourceDependenciesRequest()
                    {
                        Action = MoneyTransferFundingSourceDependenciesAction.Cancel
                    };
                }
            }
            else
            {
                // Without pending scheduled payments or requests, the request carries no
                // DependenciesRequest, only the source to remove.
                request.FundingSourceId = new MoneyTransferIdRequest() { Id = FundingSourceToRemove.Id, ExternalId = FundingSourceToRemove.ExternalId };
            }

            // Any subscriber to this message name with Application as the sender gets the request;
            // nothing here waits for a result or closes the popup.
            MessagingCenter.Send(Application.Current, "HandleRemoveFundingSource", request);
        }

        private async void ClosePopupButton_Tapped(object sender, EventArgs e)
        {
            // Pops the top popup off the Rg.Plugins.Popup stack, which is this page while it is
            // showing.
            await PopupNavigation.Instance.PopAsync();
        }

        private void HandleAccountPickerEnabledState()
        {
            // The picker is usable only while the reassign option is checked, so its selection
            // matters only then.
            OtherAccountPicker.IsEnabled = AssignDifferentAccountRadioButton.IsChecked;
        }
    }
}
