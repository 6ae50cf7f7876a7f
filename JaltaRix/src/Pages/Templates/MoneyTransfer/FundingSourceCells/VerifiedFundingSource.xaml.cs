/*
 * Displays a verified funding source as a list cell. Each tap handler broadcasts the action
 * through MessagingCenter with Application.Current as sender, and code elsewhere that subscribes
 * to the message name carries it out. Most handlers pass the bound funding source as the payload.
 */
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifiedFundingSource : ViewCell
    {
        public VerifiedFundingSource()
        {
            // If loading the layout fails, the error is reported via RaygunHelper and swallowed,
            // so the cell still exists but may be blank.
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        void RemoveFundingSource_Tapped(object sender, EventArgs e)
        {
            // The explicit cast throws if the cell is bound to another type, while a null context
            // sends a null model.
            var model = (GetMoneyTransferFundingSourceResponse)BindingContext;

            MessagingCenter.Send(Application.Current, "RemoveFundingSource", model);
        }
        void SetDefaultFundingSource_Tapped(object sender, EventArgs e)
        {
            var model = (GetMoneyTransferFundingSourceResponse)BindingContext;

            MessagingCenter.Send(Application.Current, "SetDefaultFundingSource", model);
        }
        void UpdateFundingSource_Tapped(object sender, EventArgs e)
        {
            var model = (GetMoneyTransferFundingSourceResponse)BindingContext;

            MessagingCenter.Send(Application.Current, "UpdateFundingSource", model);
        }
        
        void ExpressPay_Tapped(object sender, EventArgs e)
        {
            // No payload is sent, so subscribers must register without an argument type.
            MessagingCenter.Send(Application.Current, "ShowExpressPayAlert");
        }

        void ReverifyFundingSource_Tapped(object sender, EventArgs e)
        {
            var model = (GetMoneyTransferFundingSourceResponse)BindingContext;

            MessagingCenter.Send(Application.Current, "ReverifyFundingSource", model);
        }
    }
}
