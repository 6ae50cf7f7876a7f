/*
 * Shows a confirmation popup for removing a bank funding source. When the popup appears, it builds
 * a message from the source's dependencies (pending transfer requests, automatic payments and
 * scheduled payments) and fills an account picker with the manager's valid sources. The user can
 * either move those dependencies to another account or cancel them. Tapping remove builds a
 * removal request that matches the chosen option and the visible controls, broadcasts it through
 * MessagingCenter under "HandleRemoveFundingSource", and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts
{
    public partial class RemoveBankAccountPopup : global::JaltaRix.Rebrand.Xaml.Controls.BaseBCPopupPage
    {
        public bool Confirmed { get; set; }
        /// <summary>
        /// Supplies the valid and default funding sources that fill the picker.
        /// </summary>
        private JaltaRix.Managers.MoneyTransfer.MoneyTransferManager MoneyTransferData { get; set; }
        private ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferFundingSourceResponse FundingSourceToRemove { get; set; }
        /// <summary>
        /// Lists that decide which message and options the popup shows in OnAppearing.
        /// </summary>
        private ALRITRA.Core.DTOs.MoneyTransfer.Response.GetFundingSourceDependenciesResponse FundingSourceDependencies { get; set; }
        public RemoveBankAccountPopup(JaltaRix.Managers.MoneyTransfer.MoneyTransferManager mtd, ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferFundingSourceResponse fundingSource, ALRITRA.Core.DTOs.MoneyTransfer.Response.GetFundingSourceDependenciesResponse fundingSourceDependencies)
        {
            // Must run before the named XAML controls are used on the next line, since it creates
            // them.
            InitializeComponent();
            // Temporary text; OnAppearing replaces it with the dependency summary.
            PendingPaymentsAndRequestsLabel.Text = "Are you sure you want to remove " + fundingSource.Name + "?";
            MoneyTransferData = mtd;
            FundingSourceToRemove = fundingSource;
            FundingSourceDependencies = fundingSourceDependencies;
        }
        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Fills the picker before the message is built, so it is ready if the reassign
                // option is shown.
                SetupDefaultPayment();
                var sb = new System.Text.StringBuilder();
                // PendingTransfers is not part of this test, so a source that has only automatic
                // payments goes to the else branch.
                if (FundingSourceDependencies.PendingScheduledPayments.Any() || FundingSourceDependencies.PendingTransferRequests.Any())
                {
                    // Each part is empty when its list is null or empty and is singular when the
                    // count is 1, for example "1 request" or "3 requests".
                    var requests = FundingSourceDependencies.PendingTransferRequests != null && FundingSourceDependencies.PendingTransferRequests.Any()
                    ? $"{FundingSourceDependencies.PendingTransferRequests.Count} request{(FundingSourceDependencies.PendingTransferRequests.Count > 1 ? "s" : "")}"
                    : "";
                    var pendingTransfers = FundingSourceDependencies.PendingTransfers != null && FundingSourceDependencies.PendingTransfers.Any()
                    ? $"{FundingSourceDependencies.PendingTransfers.Count} automatic payment{(FundingSourceDependencies.PendingTransfers.Count > 1 ? "s" : "")}"
                    : "";
                    var scheduledPayments = FundingSourceDependencies.PendingScheduledPayments != null && FundingSourceDependencies.PendingScheduledPayments.Any()
                    ? $"{FundingSourceDependencies.PendingScheduledPayments.Count} scheduled payment{(FundingSourceDependencies.PendingScheduledPayments.Count > 1 ? "s" : "")}"
                    : "";
                    // Only parts that are not empty are kept, so the sentence never has empty
                    // items.
                    var moneyTransferDependencyList = new List<string>();
                    if (!string.IsNullOrWhiteSpace(requests))
                    {
                        moneyTransferDependencyList.Add(requests);
                    }
                    if (!string.IsNullOrWhiteSpace(pendingTransfers))
                    {
                        moneyTransferDependencyList.Add(pendingTransfers);
                    }
                    if (!string.IsNullOrWhiteSpace(scheduledPayments))
                    {
                        moneyTransferDependencyList.Add(scheduledPayments);
                    }
                    sb.Append(FundingSourceToRemove.Name + " has ");
                    if (moneyTransferDependencyList.Any())
                    {
                        // Joins the parts as English: the first is added as is, middle ones after
                        // ", ", and the last after " and ". With three parts this gives "1
                        // request, 3 automatic payments and 2 scheduled payments". With two it
                        // gives "2 requests and 1 scheduled payment".
                        for (int i = 0; i < moneyTransferDependencyList.Count; i++)
                        {
                            if (i == moneyTransferDependencyList.Count - 1 && i != 0)
                            {
                                sb.Append(" and " + moneyTransferDependencyList[i]);
                            }
                            else if (i != 0)
                            {
                                sb.Append(", " + moneyTransferDependencyList[i]);
                            }
                            else
                            {
                                sb.Append(moneyTransferDependencyList[i]);
                            }
                        }
                    }
                    sb.Append(" associated with it. Would you like to cancel these, or choose another verified bank account?");
                }
                else
                {
                    // This case offers no reassign or cancel choice, so a removal from here sends
                    // only the funding source id.
                    OtherAccountOrCancelStackLayout.IsVisible = false;
                    var count = FundingSourceDependencies.PendingTransfers.Count;
                    sb.Append("Your " + FundingSourceToRemove.Name + " account has ");
                    // A count of 0 or 1 gives the singular text. A count of 3 gives "3 pending
                    // payments, and will be removed after the payments have finished processing."
                    if (count < 2)
                    {
                        sb.Append("a pending payment,");
                    }
                    else
                    {
                        sb.Append($"{count} pending payments,");
                    }
                    sb.Append(" and will be removed after the payment" + (count < 2 ? " is" : "s have") + " finished processing.");
                }
                PendingPaymentsAndRequestsLabel.Text = sb.ToString();
                // Sets the picker's enabled state from the radio button's starting state.
                HandleAccountPickerEnabledState();
            }
            catch (Exception ex)
            {
                // Errors are reported and not rethrown, so the popup still opens, possibly with
                // its starting text.
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void SetSelectedFundingSource(ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferFundingSourceResponse selectedFundingSource)
        {
            try
            {
                // The argument only decides whether the picker is filled. The item selected is the
                // manager's DefaultFundingSource, and the binding path is the literal "Name".
                if (selectedFundingSource != null)
                {
                    OtherAccountPicker.ObjectItemSourceDisplayBinding = new Xamarin.Forms.Binding(nameof(selectedFundingSource.Name));
                    OtherAccountPicker.PickerObjectItemSource = MoneyTransferData.ValidFundingSources;
                    OtherAccountPicker.SetSelectedItem(MoneyTransferData.DefaultFundingSource);
                }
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
                // Nothing is done when the manager has no default source, so the picker stays
                // empty.
                ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferFundingSourceResponse fundingSource = null;
                fundingSource = MoneyTransferData.DefaultFundingSource;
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

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Keeps the picker enabled only while the reassign option is checked.
            HandleAccountPickerEnabledState();
        }

        private async void RemoveAccountButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                var removeFundingSourceAndDeps = new ALRITRA.Core.DTOs.MoneyTransfer.Request.RemoveFundingSourceAndUpdateDependenciesRequest();
                // The request's shape follows the visible controls. With reassign checked it
                // carries the picked account's id and the COMPLETED action. With cancel chosen it
                // carries SHUTDOWN. With the options hidden it has no dependencies request.
                if (OtherAccountOrCancelStackLayout.IsVisible)
                {
                    if (AssignDifferentAccountRadioButton.IsChecked)
                    {
                        var otherAccount = (ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferFundingSourceResponse)OtherAccountPicker.PickerSelectedItem;
                        // Stops with an alert and leaves the popup open, so nothing is broadcast
                        // without a target account.
                        if (otherAccount == null)
                        {
                            ShowErrorAlert("", "You have not selected an account to assign pending activities to.");
                            return;
                        }
                        removeFundingSourceAndDeps.FundingSourceId = new ALRITRA.Core.DTOs.MoneyTransfer.Request.MoneyTransferIdRequest { Id = FundingSourceToRemove.Id, ExternalId = FundingSourceToRemove.ExternalId };
                        removeFundingSourceAndDeps.DependenciesRequest = new ALRITRA.Core.DTOs.MoneyTransfer.Request.UpdateFundingSourceDependenciesRequest { NewFundingSourceId = otherAccount.Id, Action = ALRITRA.Core.Models.MoneyTransfer.MoneyTransferFundingSourceDependenciesAction.COMPLETED };
                    }
                    else
                    {
                        removeFundingSourceAndDeps.FundingSourceId = new ALRITRA.Core.DTOs.MoneyTransfer.Request.MoneyTransferIdRequest { Id = FundingSourceToRemove.Id, ExternalId = FundingSourceToRemove.ExternalId };
                        removeFundingSourceAndDeps.DependenciesRequest = new ALRITRA.Core.DTOs.MoneyTransfer.Request.UpdateFundingSourceDependenciesRequest { Action = ALRITRA.Core.Models.MoneyTransfer.MoneyTransferFundingSourceDependenciesAction.SHUTDOWN };
                    }
                }
                else
                {
                    removeFundingSourceAndDeps.FundingSourceId = new ALRITRA.Core.DTOs.MoneyTransfer.Request.MoneyTransferIdRequest { Id = FundingSourceToRemove.Id, ExternalId = FundingSourceToRemove.ExternalId };
                }
                // Handlers subscribed to this message key on Application.Current receive the
                // request; the popup itself does not call the manager.
                MessagingCenter.Send(Application.Current, "HandleRemoveFundingSource", removeFundingSourceAndDeps);
                await ClosePopup();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // The popup closes even on failure, but in that case no removal message has been
                // sent if the error came before the broadcast.
                await ClosePopup();
            }
        }

        private async void ClosePopupButton_Tapped(object sender, EventArgs e)
        {
            await ClosePopup();
        }

        private void HandleAccountPickerEnabledState()
        {
            // Reading IsChecked keeps the picker in step with the radio button whenever it
            // changes.
            OtherAccountPicker.IsEnabled = AssignDifferentAccountRadioButton.IsChecked;
        }
    }
}
