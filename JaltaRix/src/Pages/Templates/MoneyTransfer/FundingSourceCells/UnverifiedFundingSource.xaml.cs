/*
 * A list cell for a funding source whose tap handlers broadcast the bound funding-source response
 * through MessagingCenter, leaving the remove or set-default work to subscribers. Constructor
 * errors are reported rather than thrown.
 */
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnverifiedFundingSource : ViewCell
    {
        public UnverifiedFundingSource()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The exception is swallowed after reporting, so the cell is still built even if
                // its XAML fails to load.
                RaygunHelper.SendInBackground(ex);
            }
        }

        void RemoveFundingSource_Tapped(object sender, System.EventArgs e)
        {
            // The cast throws unless BindingContext is a funding-source response, and a null
            // context is sent as null.
            var request = (GetMoneyTransferFundingSourceResponse)this.BindingContext;
            // Subscribers must use Application as the sender type and this exact message name.
            MessagingCenter.Send(Application.Current, "RemoveFundingSource", request);
        }

        void SetDefaultFundingSource_Tapped(object sender, System.EventArgs e)
        {
            var request = (GetMoneyTransferFundingSourceResponse)this.BindingContext;
            MessagingCenter.Send(Application.Current, "SetDefaultFundingSource", request);

        }
    }
}
