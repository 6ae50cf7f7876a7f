/*
 * Displays a funding source that is awaiting micro-deposit verification. Both handlers pass the
 * bound funding source to app-wide MessagingCenter subscribers, under "VerifyMicroDeposit" or
 * "RemoveFundingSource", so the handling happens elsewhere.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositVerifyFundingSource : ViewCell
    {
        public DepositVerifyFundingSource()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exception)
            {
                // The exception is reported and then swallowed, so the cell can still exist with
                // no XAML content.
                RaygunHelper.SendInBackground(exception);
            }
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // The cast throws if the BindingContext has another type; a null context is passed on
            // as null.
            var fundingsource = (GetMoneyTransferFundingSourceResponse)BindingContext;
            // The message is sent from Application.Current, so subscribers must filter on that
            // sender type.
            MessagingCenter.Send(Application.Current, "VerifyMicroDeposit", fundingsource);
        }

        void RemoveFundingSource_Tapped(object sender, EventArgs e)
        {
            var fundingsource = (GetMoneyTransferFundingSourceResponse)BindingContext;
            MessagingCenter.Send(Application.Current, "RemoveFundingSource", fundingsource);
        }
    }
}
