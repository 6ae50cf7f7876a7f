/*
 * Runs a forgot-password screen. It checks the typed email's format, sends it to the
 * forgot-password API service, and then shows either an instructions-sent popup or a generic
 * error. The submit button is disabled while a request runs, and typing enables it only when the
 * field has text. Focusing the field clears the error display.
 */
using System;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : BaseSubPage
    {
        /// <summary>
        /// Resolved from the app's service provider in the constructor rather than passed in.
        /// </summary>
        private readonly ForgotPasswordApiService _forgotPasswordApiService;
        
        public ForgotPasswordPage() : base(true, false)
        {
            _forgotPasswordApiService = Startup.ServiceProvider.GetService<ForgotPasswordApiService>();
            InitializeComponent();
        }

        private async void BackButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        private async void ButtonHelpTapped(object sender, EventArgs e)
        {
            await PushPageAsync(new ContactUsPage(true), false);
        }

        private async void ButtonSubmitEmail_Clicked(object sender, EventArgs e)
        {
            IProgressDialog dlgLoading = null;
            
            try
            {
                // Disabled first so further taps cannot start a second request while this one is
                // awaited.
                ButtonSubmitEmail.IsEnabled = false;

                if (CommonHelper.IsValidAppEmailFormat(EmailAddressEntry.Text))
                {
                    dlgLoading = Acr.UserDialogs.UserDialogs.Instance.Loading("");

                    var response = await _forgotPasswordApiService.SendForgotPasswordForEmailAsync(EmailAddressEntry.Text);

                    if (!response.Success)
                    {
                        // Hidden here because the early return skips the hide at the end of the
                        // handler.
                        dlgLoading?.Hide();
                        ShowGenericErrorPopover();
                        return;
                    }
                    else
                    {
                        await ShowPopupPageAsync(new EmailInstructionsSentPopover());
                    }
                }
                else
                {
                    // An invalid format marks the entry invalid and shows the error label without
                    // calling the API.
                    SetEmailErrorState(true);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the API call or the popup are reported in the background, and
                // execution then falls through to hide the dialog and re-enable the button.
                RaygunHelper.SendInBackground(ex);
                ShowGenericErrorPopover();
            }
            
            dlgLoading?.Hide();
            ButtonSubmitEmail.IsEnabled = true;
        }

        private void SetEmailErrorState(bool isError)
        {
            EmailAddressEntry.UpdateEntryValidState(!isError);
            EmailErrorLabel.IsVisible = isError;
        }

        private void EmailAddressEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only checks for non-empty text; the format is checked on submit.
            ButtonSubmitEmail.IsEnabled = !string.IsNullOrEmpty(EmailAddressEntry.Text);
        }

        private void EmailAddressEntry_OnFocused()
        {
            SetEmailErrorState(false);
        }
    }
}
