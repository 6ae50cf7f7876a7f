/*
 * Lets the user edit their account email, starting from the address passed to the constructor,
 * which is kept as the baseline. EmailEntry_TextChanged recomputes the error label, border colour
 * and Save button state on every edit. SaveButton_ClickedAsync checks the text and opens a
 * ConfirmEmailPopup that is given this page. ConfirmChangeEmail sends the new address through
 * MyAccountApiService. Handlers report exceptions to RaygunHelper instead of letting them escape
 * the async void event methods.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Services.Api;
using Acr.UserDialogs;

namespace JaltaRix.Rebrand.Pages.Account.GeneralInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEmailPage : Xaml.Controls.BaseSubPage
    {
        private readonly MyAccountApiService _myAccountApiService;
        /// <summary>
        /// The original address; edits are compared against it to decide whether anything changed.
        /// </summary>
        private readonly string _email;

        public EditEmailPage(string email) : base(true, false)
        {
            // The service is resolved from the static service provider rather than passed into the
            // constructor.
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            InitializeComponent();

            AttachNavigation(PageHeader, PageFooter);

            EmailEntry.Text = email;

            // This is never reassigned, so after a successful change the old address stays the
            // baseline.
            _email = email;
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception ex)
            {
                // Exceptions are caught here because an exception leaving an async void handler
                // cannot be caught by its caller.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SaveButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (EmailEntry.Text.Trim() == _email.Trim())
                {
                    SaveButton.IsEnabled = false;
                    return;
                }

                if (string.IsNullOrEmpty(EmailEntry.Text))
                {
                    SetErrorState("Please provide your email.");
                    return;
                }

                // This only requires both characters somewhere in the text, so "x.y@z" passes and
                // opens the confirmation popup.
                if (EmailEntry.Text.Contains("@") && EmailEntry.Text.Contains("."))
                {
                    // The popup is given this page, which exposes ConfirmChangeEmail publicly.
                    var confirmEmailPopup = new ConfirmEmailPopup(EmailEntry.Text, this);

                    await ShowPopupPageAsync(confirmEmailPopup);

                    return;
                }

                SetErrorState("Please provide a valid email.");
            }
            catch (Exception ex)
            { 
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows the message, disables Save and paints the entry border red. TextChanged clears
        /// this again on the next edit.
        /// </summary>
        private void SetErrorState(string message)
        {
            try
            {
                EmailErrorLabel.Text = message;
                EmailErrorLabel.IsVisible = true;
                SaveButton.IsEnabled = false;
                EmailEntry.BorderColor = Color.FromHex("#d90000");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetValidState()
        {
            try
            { 
                EmailErrorLabel.IsVisible = false;
                SaveButton.IsEnabled = true;
                EmailEntry.BorderColor = Color.FromHex("#979797");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On success Save is disabled, so the same address cannot be resubmitted until the text
        /// changes and TextChanged re-enables it.
        /// </summary>
        public async void ConfirmChangeEmail(string newEmail)
        {
            try
            {
                var result = await _myAccountApiService.ChangeEmailAsync(newEmail);

                if (result.Success)
                {
                    await Xaml.Components.ToastBar.ShowAsync("Success! Verification email sent.", 3000);

                    SaveButton.IsEnabled = false;
                }
                else
                {
                    // On failure Save stays enabled, so the user can retry.
                    UserDialogs.Instance.Alert("Could not send verification email. Please try again.", "Error");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void EmailEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(EmailEntry.Text))
                {
                    SetErrorState("Please provide your email.");
                    return;
                }

                // Text that matches the baseline clears any error but keeps Save disabled, since
                // there is nothing to submit.
                if (EmailEntry.Text.Trim() == _email.Trim())
                {
                    SetValidState();
                    SaveButton.IsEnabled = false;
                    return;
                }

                if (EmailEntry.Text.Trim() != _email.Trim())
                {
                    SetValidState();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
