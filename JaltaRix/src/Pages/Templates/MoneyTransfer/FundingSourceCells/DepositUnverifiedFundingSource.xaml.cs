/*
 * Shows an unverified deposit funding source as a list cell whose tap handlers read the bound
 * funding source from BindingContext; the set-default tap broadcasts it through MessagingCenter.
 */
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositUnverifiedFundingSource : ViewCell
    {
        public DepositUnverifiedFundingSource()
        {
            // If XAML loading fails, the exception goes to Raygun and the cell is still
            // constructed.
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
            var selectedFundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;
        }

        private void SetDefaultFundingSource_Tapped(object sender, EventArgs e)
        {
            // The cast throws if the cell is bound to any other type.
            var selectedFundingSource = (GetMoneyTransferFundingSourceResponse)BindingContext;

            // Subscribers receive this only if they register with Application as sender type and
            // GetMoneyTransferFundingSourceResponse as argument type.
            MessagingCenter.Send((Application)Application.Current, "SetDefaultFundingSource", selectedFundingSource);
        }
    }
}
