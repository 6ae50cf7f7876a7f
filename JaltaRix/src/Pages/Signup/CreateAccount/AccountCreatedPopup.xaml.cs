/*
 * Code-behind for a popup whose continue button closes the topmost Rg.Plugins popup and reports
 * any failure to RaygunHelper.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.CreateAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountCreatedPopup
    {
        public AccountCreatedPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exceptions escaping an async void handler can't be caught by the caller, so the
        /// try/catch keeps a failed close from going unhandled.
        /// </summary>
        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // PopAsync removes whichever popup is on top of the stack, not necessarily this
                // instance.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                // The exception is swallowed after reporting.
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
