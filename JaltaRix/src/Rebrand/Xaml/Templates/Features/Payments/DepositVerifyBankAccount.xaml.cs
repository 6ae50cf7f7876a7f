/*
 * Shows a list cell for a bank account funding source that is waiting for micro-deposit
 * verification. Tapping the cell's icon button opens an action sheet built for the current
 * platform. Choosing an option publishes a "VerifyMicroDeposit" or "RemoveFundingSource" message
 * through MessagingCenter, carrying the cell's BindingContext cast to
 * GetMoneyTransferFundingSourceResponse. Other code subscribes to these messages and acts on them.
 * The info icon only shows an explanatory alert, and any exception is sent to RaygunHelper instead
 * of being rethrown.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

using Acr.UserDialogs;

using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositVerifyBankAccount : ViewCell
    {
        public DepositVerifyBankAccount()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists Verify and Remove as plain items. The option callbacks run later, when the user
        /// picks one, so this try block only covers building and showing the sheet, not the cast or
        /// the send.
        /// </summary>
        private void SetAndroidActionSheet()
        {
            try
            {
                var actionSheet = new ActionSheetConfig()
               .SetCancel("Cancel", null)
               .SetTitle("Options")
               .Add("Verify", () =>
               {
                   // The cast reads BindingContext when the option is chosen, not when the sheet
                   // opens.
                   var fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
                   MessagingCenter.Send(Application.Current, "VerifyMicroDeposit", fundingSource);
               })
               .Add("Remove account", () =>
               {
                   var fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
                   MessagingCenter.Send(Application.Current, "RemoveFundingSource", fundingSource);
               });

                UserDialogs.Instance.ActionSheet(actionSheet);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Marks Remove as the destructive choice, which the dialog library can style apart from
        /// the normal Verify item.
        /// </summary>
        private void SetiOSActionSheet()
        {
            try
            {
                var actionSheet = new ActionSheetConfig()
               .SetCancel("Cancel", null)
               .SetDestructive("Remove account", () =>
               {
                   var fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
                   MessagingCenter.Send(Application.Current, "RemoveFundingSource", fundingSource);
               })
               .Add("Verify", () =>
               {
                   var fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
                   MessagingCenter.Send(Application.Current, "VerifyMicroDeposit", fundingSource);
               });

                UserDialogs.Instance.ActionSheet(actionSheet);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                // Only Android and iOS get a sheet; on any other platform the tap does nothing.
                if (Device.RuntimePlatform == Device.Android)
                {
                    SetAndroidActionSheet();
                }
                if (Device.RuntimePlatform == Device.iOS)
                {
                    SetiOSActionSheet();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The handler is async void because event handlers must return void, so the try block is
        /// what catches failures from the awaited alert.
        /// </summary>
        private async void InfoIcon_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await UserDialogs.Instance.AlertAsync("Continue verifying your bank by entering the small deposits we sent to your account.", "Ready to verify", "Okay");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
