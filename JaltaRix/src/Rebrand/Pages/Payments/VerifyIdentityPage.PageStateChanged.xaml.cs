using System;
using AutoMapper;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class VerifyIdentityPage : BasePage<VerifyIdentityPageViewModel>
    {
        #region Protected Methods

        protected async void OnPageStateChanged()
        {
            // SetLoadedState calls this.
            // Because this method is async void, an exception escaping it reaches no caller, so
            // every failure is reported to Raygun instead.
            try
            {
                // This runs on every page state change, and only the Loaded state builds the page.
                if (PageState != Xaml.Controls.PageState.Loaded)
                    return;

                // Set the values of the pickers before the page loads to get an instant load on the page
                SetPickerSource();
                SetupCreateCustomerLayout();
                SetupPhoneNumberField();

                // With no customer, or any other status, only the new-customer form set up above
                // is shown.
                if (ViewModel.MoneyTransferManager.Customer != null && ViewModel.MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.FailedWithRetry)
                {
                    ViewModel.IsRetryState = true;
                    SetupCustomerRetryLayout();
                }

                else if (ViewModel.MoneyTransferManager.Customer != null && ViewModel.MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.Document)
                    SetDocumentUploadView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
    }
}
