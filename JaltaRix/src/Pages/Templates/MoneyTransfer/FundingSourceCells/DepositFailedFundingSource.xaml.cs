/*
 * Cell for a funding source whose deposit failed. Tapping remove broadcasts the bound funding
 * source over MessagingCenter as "RemoveFundingSource", leaving the removal itself to whichever
 * subscriber handles that message.
 */
namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    using Setter = Xamarin.Forms.Setter;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ALRITRA.Core.DTOs.MoneyTransfer.Response;
    using ALRITRA.Core.DTOs.MoneyTransfer;
    using ALRITRA.Core.Models.MoneyTransfer;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositFailedFundingSource : ViewCell
    {
        public DepositFailedFundingSource()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // Layout errors are reported in the background and swallowed, so the cell may show
                // without its XAML content.
                RaygunHelper.SendInBackground(ex);
            }
        }

        void RemoveFundingSource_Tapped(object sender, EventArgs e)
        {
            // A null context is sent as null, but any other type throws here.
            GetMoneyTransferFundingSourceResponse item = (GetMoneyTransferFundingSourceResponse)BindingContext ;
            MessagingCenter.Send<Xamarin.Forms.Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "RemoveFundingSource", item);
        }
    }
}
