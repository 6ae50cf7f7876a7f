/*
 * Shows an email address in a popup so the user can confirm it. The okay button closes the popup
 * and then passes the stored address to the edit page's ConfirmChangeEmail, while cancel and
 * use-different-email only close it. Exceptions in cancel and in appearing go to
 * RaygunHelper.SendInBackground.
 */
using System;
using Rg.Plugins.Popup.Animations;

namespace JaltaRix.Rebrand.Pages.Account.GeneralInfo
{
    public partial class ConfirmEmailPopup : JaltaRix.Controls.Pages.BasePopupPage
    {
        private string _email;
        /// <summary>
        /// Page that receives the confirmed address; both fields are set only by the constructor.
        /// </summary>
        private EditEmailPage _editEmailPage;
        
        public ConfirmEmailPopup(string email, EditEmailPage editEmailPage)
        {
            InitializeComponent();
            _email = email;
            _editEmailPage = editEmailPage;
        }

        async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The label is refreshed from the stored address every time the popup appears.
                emailLabel.Text = _email;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void OkayButton_Clicked(object sender, EventArgs e)
        {
            // The popup is popped first, so ConfirmChangeEmail runs only after it has left the
            // navigation stack.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            _editEmailPage.ConfirmChangeEmail(_email);
        }

        private async void UseDifferentEmailButton_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
