/*
 * Shows a popup saying the user is on a complimentary plan of the given type and records whether
 * they chose to contact support. Both the header close and the contact button close the popup, but
 * only the button sets the flag.
 */
using System;
using Rg.Plugins.Popup.Enums;
using JaltaRix.Controls.Pages;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComplimentaryPlanPopup : BasePopupPage
    {
        /// <summary>
        /// Stays false unless the contact button was tapped, so code reading it after close can
        /// tell the two exits apart.
        /// </summary>
        public bool ContactSupportClicked;
        
        public ComplimentaryPlanPopup(string type)
        {
            InitializeComponent();

            DescriptionLabel.Text =
                $"You're on a complimentary {type} Plan. To make changes to your complimentary plan, please contact support.";
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        private async void ContactSupportButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Set before closing so the flag is already true once the popup closes.
                ContactSupportClicked = true;

                await ClosePopup();
            }
            catch (Exception exc)
            {
                // Errors are reported here rather than escaping the async void handler.
                RaygunHelper.SendInBackground(exc);
            }
        }
    }
}
