/*
 * A Xamarin.Forms list cell for a money-transfer funding source that turns taps into app-wide
 * MessagingCenter messages. Three handlers send the cell's bound funding source under a message
 * name, and one sends a message with no payload. Receivers must subscribe with sender type
 * Application and the same message string.
 */
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevDefaultFundingSource : ViewCell
    {
        public DevDefaultFundingSource()
        {
            // If the XAML fails to load, the error is reported to Raygun and swallowed, so the
            // cell still exists but may lack its controls.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void UpdateFundingSource_Tapped(object sender, EventArgs e)
        {
            // The cast throws if BindingContext is another type; a null context is sent as a null
            // payload.
            GetMoneyTransferFundingSourceResponse fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
            MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "UpdateFundingSource", fundingSource);
        }

        private void ReverifyFundingSource_Tapped(object sender, EventArgs e)
        {
            GetMoneyTransferFundingSourceResponse fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
            MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "ReverifyFundingSource", fundingSource);
        }
        
        private void ExpressPay_Tapped(object sender, EventArgs e)
        {
            // No payload here, so subscribers use the one-type-argument Subscribe form.
            MessagingCenter.Send<Application>(Application.Current, "ShowExpressPayAlert");
        }

        private void ResetFundingSourceLogin_Tapped(object sender, EventArgs e)
        {
            GetMoneyTransferFundingSourceResponse fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
            MessagingCenter.Send<Application, GetMoneyTransferFundingSourceResponse>(Application.Current, "ResetFundingSourceLogin", fundingSource);
        }
    }
}
