/*
 * Turns taps on a funding-source list cell into app-wide MessagingCenter messages and leaves the
 * handling to subscribers. Most handlers send the cell's BindingContext, cast to
 * GetMoneyTransferFundingSourceResponse, as the payload, with Application.Current as the sender.
 * Subscribers must therefore match both the message name and that sender and payload type.
 */
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevVerifiedFundingSource : ViewCell
    {
        public DevVerifiedFundingSource()
        {
            // If the XAML fails to load, the error is reported in the background and the cell is
            // still created.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        
        private void RemoveFundingSource_Tapped(object sender, EventArgs e)
        {
            // A null context passes through as null, and any other type throws
            // InvalidCastException.
            var fundingSource = (GetMoneyTransferFundingSourceResponse) this.BindingContext;
            MessagingCenter.Send(Application.Current, "RemoveFundingSource", fundingSource);
        }

        private void SetDefaultFundingSource_Tapped(object sender, EventArgs e)
        {
            var fundingSource = (GetMoneyTransferFundingSourceResponse) this.BindingContext;
            MessagingCenter.Send(Application.Current, "SetDefaultFundingSource", fundingSource);
        }

        private void UpdateFundingSource_Tapped(object sender, EventArgs e)
        {
            var fundingSource = (GetMoneyTransferFundingSourceResponse)this.BindingContext;
            MessagingCenter.Send(Application.Current, "UpdateFundingSource", fundingSource);
        }

        private void ExpressPay_Tapped(object sender, EventArgs e)
        {
            // No payload is sent, so subscribers must use the Subscribe overload without
            // arguments.
            MessagingCenter.Send(Application.Current, "ShowExpressPayAlert");
        }

        private void ReverifyFundingSource_Tapped(object sender, EventArgs e)
        {
            var fundingSource = (GetMoneyTransferFundingSourceResponse) this.BindingContext;
            MessagingCenter.Send(Application.Current, "ReverifyFundingSource", fundingSource);
        }

        private void ResetFundingSourceLogin_Tapped(object sender, EventArgs e)
        {
            var fundingSource = (GetMoneyTransferFundingSourceResponse) this.BindingContext;
            MessagingCenter.Send(Application.Current, "ResetFundingSourceLogin", fundingSource);
        }
    }
}
