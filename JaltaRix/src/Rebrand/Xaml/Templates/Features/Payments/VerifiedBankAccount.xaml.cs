/*
 * A list cell for a verified bank funding source that shows or hides an express-pay setup prompt
 * based on the bound funding-source response, and turns user taps into app-wide MessagingCenter
 * messages. Each time the binding context changes, the prompt's visibility is worked out again.
 * The options icon opens an action sheet built for the current platform; its choices send
 * "SetDefaultFundingSource" or "RemoveFundingSource" with the bound source. Other taps send
 * "UpdateFundingSource" or "ShowExpressPayAlert". Most handlers pass exceptions to
 * RaygunHelper.SendInBackground instead of rethrowing.
 */
using Acr.UserDialogs;
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifiedBankAccount : ViewCell
    {
        public VerifiedBankAccount()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs whenever the cell receives a new item, so the prompt's visibility follows the
        /// current item rather than an earlier one.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetTemplate();
        }

        private void SetTemplate()
        {
            try
            {
                // A null context throws NullReferenceException at the property read, and a context
                // of another type throws InvalidCastException; both are caught, leaving visibility
                // as it was.
                var source = (GetMoneyTransferFundingSourceResponse)this.BindingContext;

                if (source.PromptPlaidUpgrade)
                {
                    SetUpExpressPayLayout.IsVisible = true;
                }
                else
                {
                    SetUpExpressPayLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground((ex));
            }
        }

        private void SetAndroidActionSheet()
        {
            try
            {
                var config = new ActionSheetConfig()
                    .SetCancel("Cancel")
                    .SetTitle("Options")
                    .Add("Set as default", () =>
                    {
                        // BindingContext is read when the option is chosen, not when the sheet is
                        // built, so the message carries the item bound at that moment.
                        var currentSource = (GetMoneyTransferFundingSourceResponse)this.BindingContext;
                        MessagingCenter.Send(Application.Current, "SetDefaultFundingSource", currentSource);
                    })
                    .Add("Remove account", () =>
                    {
                        var currentSource = (GetMoneyTransferFundingSourceResponse)this.BindingContext;
                        MessagingCenter.Send(Application.Current, "RemoveFundingSource", currentSource);
                    });

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground((ex));
            }
        }
        private void SetiOSActionSheet()
        {
            try
            {
                var config = new ActionSheetConfig()
                    .SetCancel("Cancel")
                    .SetDestructive("Remove account", () =>
                    {
                        var currentSource = (GetMoneyTransferFundingSourceResponse)this.BindingContext;
                        MessagingCenter.Send(Application.Current, "RemoveFundingSource", currentSource);
                    })
                    .Add("Set as default", () =>
                    {
                        var currentSource = (GetMoneyTransferFundingSourceResponse)this.BindingContext;
                        MessagingCenter.Send(Application.Current, "SetDefaultFundingSource", currentSource);
                    });

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground((ex));
            }
        }

        private void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                // These are two separate checks, so on any other platform no sheet opens and the
                // tap does nothing.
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
                RaygunHelper.SendInBackground((ex));
            }
        }

        private void UpdateFundingSource_Tapped(object sender, EventArgs e)
        {
            // Unlike most handlers here, this one has no try/catch, so a failed cast propagates
            // out of the event handler.
            var currentSource = (GetMoneyTransferFundingSourceResponse)this.BindingContext;
            MessagingCenter.Send(Application.Current, "UpdateFundingSource", currentSource);
        }

        private void ExpressPay_Tapped(object sender, EventArgs e)
        {
            // No payload is sent, so a subscriber must use the Subscribe overload without an
            // argument type to receive it.
            MessagingCenter.Send(Application.Current, "ShowExpressPayAlert");
        }

        private async void SVGIconButton_SVGIconClickedEvent_1(object sender, EventArgs e)
        {
            try
            {
                // The await happens inside async void, so an exception is only handled by this
                // catch; anything uncaught would surface on the synchronization context.
                await UserDialogs.Instance.AlertAsync("Make payments up to 4 days faster.", "Set up express pay", "Okay");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground((ex));
            }
        }
    }
}
