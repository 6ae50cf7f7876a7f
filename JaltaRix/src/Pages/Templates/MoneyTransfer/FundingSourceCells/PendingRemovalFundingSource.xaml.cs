/*
 * A list cell for a funding source pending removal that builds its XAML layout and, when tapped,
 * explains that removal waits for pending payments.
 */
using System;
using System.CodeDom.Compiler;
using Acr.UserDialogs;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingRemovalFundingSource : ViewCell
    {
        public PendingRemovalFundingSource()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The exception is passed on rather than rethrown, so the cell still constructs,
                // possibly with an incomplete layout.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Same fixed message on every tap, with an empty title and only a Close button.
            UserDialogs.Instance.Alert("This account will be removed once all associated pending payments are done processing.", "", "Close");
        }
    }
}
