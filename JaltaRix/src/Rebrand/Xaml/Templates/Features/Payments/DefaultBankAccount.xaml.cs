/*
 * Displays one funding-source row and turns its taps into app-wide messages. Each time the binding
 * context changes, SetTemplate picks the visible layout from the bound
 * GetMoneyTransferFundingSourceResponse's flags. The tap handlers publish MessagingCenter messages
 * with Application.Current as sender, so subscribers must use the same message name and type
 * arguments.
 */
using System;
using System.Text;
using Xamarin.Forms;
using Acr.UserDialogs;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultBankAccount : ViewCell
    {
        public DefaultBankAccount()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A cell can be rebound to another item, so the layout is worked out again on every change
        /// instead of once in the constructor.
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
                // A null context casts without error but throws on the flag read below; that
                // exception is caught and reported through RaygunHelper.
                var model = (GetMoneyTransferFundingSourceResponse)BindingContext;
                
                // Either flag means the account needs user action, and that takes priority over
                // showing it as verified.
                if (model.PromptPlaidUpgrade || model.NeedsLinkUpdate)
                {
                    AdditionalStepsLayout.IsVisible = true;
                    VerifiedLayout.IsVisible = false;

                    return;
                }
                VerifiedLayout.IsVisible = true;
            }
            catch (Exception e) { RaygunHelper.SendInBackground(e); }
            
        }

        private void UpdateFundingSource_Tapped(object sender, EventArgs e)
        {
            var model = (GetMoneyTransferFundingSourceResponse)BindingContext;
            // The bound model is the payload, so the subscriber knows which account to update.
            MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "UpdateFundingSource", model);
        }

        private void ReverifyFundingSource_Tapped(object sender, EventArgs e)
        {
            var model = (GetMoneyTransferFundingSourceResponse)BindingContext;
            MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "ReverifyFundingSource", model);
        }

        private void ExpressPay_Tapped(object sender, EventArgs e)
        {
            MessagingCenter.Send<Application>(Application.Current, "ShowExpressPayAlert");
        }

        private async void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                var model = (GetMoneyTransferFundingSourceResponse)BindingContext;
                // The explanation appears only for accounts flagged for an upgrade; for any other
                // account the click does nothing.
                if (model.PromptPlaidUpgrade)
                {
                    var stepsToUpgrade = new StringBuilder();
                    stepsToUpgrade.Append("Make payments up to 4 days faster.");
                    await UserDialogs.Instance.AlertAsync(stepsToUpgrade.ToString(), "Set up express pay", "Okay");
                }
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }
    }
}
