/*
 * Displays a money-transfer funding source as a list cell, and its tap handlers broadcast
 * MessagingCenter messages from Application.Current for a subscriber to act on; the update and
 * reverify messages carry the bound funding source.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultFundingSource : ViewCell
    {
        public DefaultFundingSource()
        {
            // If loading the XAML fails, the error is reported in the background and swallowed, so
            // the cell is still built.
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
            // A BindingContext of any other type makes this cast throw.
            var fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
            MessagingCenter.Send(Application.Current, "UpdateFundingSource", fundingSource);
        }

        private void ReverifyFundingSource_Tapped(object sender, EventArgs e)
        {
            var fundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
            MessagingCenter.Send(Application.Current, "ReverifyFundingSource", fundingSource);
        }

        private void ExpressPay_Tapped(object sender, EventArgs e)
        {
            MessagingCenter.Send(Application.Current, "ShowExpressPayAlert");
        }
    }
}
