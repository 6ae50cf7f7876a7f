/*
 * Shows one money-transfer funding source as a list cell and routes the user's choices about that
 * account to the rest of the app. When a GetMoneyTransferFundingSourceResponse is bound, the cell
 * dims its ellipsis image if the account's micro-deposit status is UnverifiedBank. One tap handler
 * opens a platform-specific action sheet for accounts not in that status. The other shows a
 * pending-verification alert for accounts that are. The action-sheet options do no work here: they
 * publish MessagingCenter messages carrying the bound account, and any failure is reported to
 * Raygun instead of being thrown.
 */
using System;

using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaltaRix.Rebrand.Xaml.Controls.Simples;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositUnverifiedBankAccount : ViewCell
    {
        public DepositUnverifiedBankAccount()
        {
            // Builds the XAML-declared elements, including EllipsisImage, so it has to run before
            // SetEllipsis can touch them.
            InitializeComponent();
        }

        /// <summary>
        /// Runs whenever the cell gets a new account, so the ellipsis state follows the bound item
        /// rather than being set once at construction.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            SetEllipsis();
        }

        private void SetEllipsis() // If the Micro Deposit Status is eligible for micro deposits, show the red ellipsis. Otherwise grey out the ellipsis.
        {
            try
            {
                // A BindingContext of another type throws InvalidCastException here. A null one
                // passes the cast and fails on the next line. Both cases land in the catch below.
                var account = (GetMoneyTransferFundingSourceResponse)BindingContext;
                if (account.MicroDepositStatus == MoneyTransferMicroDepositStatus.UnverifiedBank)
                {
                    // Only the UnverifiedBank case assigns an image. Any other status leaves
                    // whatever ResourceId the image already has.
                    EllipsisImage.ResourceId = "disabled-ellipsis.svg";
                }
            }
            catch (Exception exception) { RaygunHelper.SendInBackground(exception); }
        }
        private void SetAndroidActionSheet()
        {
            try
            {
                // Android gets two plain options plus Cancel. No option is marked destructive.
                var config = new Acr.UserDialogs.ActionSheetConfig()
                                                .SetCancel("Cancel")
                                                .SetTitle("Options")
                                                .Add("Set as default",  () =>
                                                                        {
                                                                            // The account is read from BindingContext when the
                                                                            // option is tapped, not when the sheet is built, so
                                                                            // it reflects the cell's binding at that moment.
                                                                            var account = (GetMoneyTransferFundingSourceResponse)BindingContext;
                                                                            // Application.Current is the sender, so any
                                                                            // subscriber must register for Application senders
                                                                            // with this exact message name to receive the
                                                                            // account.
                                                                            MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "SetDefaultFundingSource", account);
                                                                        })
                                                .Add("Remove account",  () =>
                                                                        {
                                                                            var account = (GetMoneyTransferFundingSourceResponse)BindingContext;
                                                                            MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "RemoveFundingSource", account);
                                                                        });
                // This call only displays the sheet. The chosen option's callback runs later,
                // after this try block has already finished.
                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception exception) { RaygunHelper.SendInBackground(exception); }
        }
        private void SetiOSActionSheet()
        {
            try
            {
                // iOS lists Remove account as the destructive option and adds a Reset login option
                // that Android does not offer.
                var config = new Acr.UserDialogs.ActionSheetConfig()
                                                .SetCancel("Cancel")
                                                .SetDestructive("Remove account", () =>
                                                                                  {
                                                                                      var account = (GetMoneyTransferFundingSourceResponse)BindingContext;
                                                                                      MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "RemoveFundingSource", account);
                                                                                  })
                                                .Add("Reset login", () =>
                                                                    {
                                                                        var account = (GetMoneyTransferFundingSourceResponse)BindingContext;
                                                                        // Publishes a third message name,
                                                                        // ResetFundingSourceLogin, which only the iOS sheet
                                                                        // sends.
                                                                        MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "ResetFundingSourceLogin", account);
                                                                    })
                                                .Add("Set as default",  () =>
                                                                        {
                                                                            var account = (GetMoneyTransferFundingSourceResponse)BindingContext;
                                                                            MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "SetDefaultFundingSource", account);
                                                                        });
                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception exception) { RaygunHelper.SendInBackground(exception); }
        }

        private void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                var account = (GetMoneyTransferFundingSourceResponse)BindingContext;
                var status = account.MicroDepositStatus;
                // For UnverifiedBank accounts this handler does nothing, and the other handler
                // shows the alert instead.
                if(status != MoneyTransferMicroDepositStatus.UnverifiedBank) // If the account is ineligible for micro deposits, don't show options
                {
                    // These are two separate checks, so a platform that is neither Android nor iOS
                    // gets no action sheet.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        SetAndroidActionSheet();
                    }
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        SetiOSActionSheet();
                    }
                }
            }
            catch (Exception exception) { RaygunHelper.SendInBackground(exception); }
        }

        /// <summary>
        /// async void is the event-handler form. Because the awaited alert sits inside the try, its
        /// failures are still sent to Raygun rather than escaping.
        /// </summary>
        private async void SVGIconButton_SVGIconClickedEvent_1(object sender, EventArgs e)
        {
            try
            {
                var account = (GetMoneyTransferFundingSourceResponse)BindingContext;
                var status = account.MicroDepositStatus;
                if (status == MoneyTransferMicroDepositStatus.UnverifiedBank) // If the account is ineligible for micro deposits, show the information popup
                {
                    // The dialog has a single "Okay" button, and awaiting it just waits for
                    // dismissal. No result is read from it.
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync("This account is being verified with small deposits. It may take 1-3 business days for your account to receive these deposits. If you have not received the deposits after 3 days, please contact Support.", "Micro-deposit pending", "Okay");
                }
            }
            catch (Exception exception) { RaygunHelper.SendInBackground(exception); }
        }
    }
}
