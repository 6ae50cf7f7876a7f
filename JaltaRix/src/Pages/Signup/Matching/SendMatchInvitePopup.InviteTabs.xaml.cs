/*
 * Styles the invite popup's three tabs (email, text message, copy code), colors the send button,
 * shows verification-code feedback and error styling on the email field, and copies the invite
 * code when tapped. Each Select method highlights one tab button and shows only that tab's body.
 * Each Unselect method returns one button to its plain look. A Select method changes only its own
 * button, so the other two buttons keep their look until their Unselect methods run. The tap
 * handler uses the class's _matchidCopyTracked flag and _inviteCode.
 */
using System;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using PhoneNumbers;
using JaltaRix.Controls.Pages;
using JaltaRix.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.Matching
{
    public partial class SendMatchInvitePopup : BasePopupPage
        
    {
        private void SelectEmailInviteTab()
        {
            EmailButtonFrame.BackgroundColor = Color.FromHex("#68c4a4");
            EmailButtonFrame.BorderColor = Color.FromHex("#68c4a4");
            EmailButtonLabel.TextColor = Color.Black;

            // Hiding the status icon and clearing the error state here keeps feedback from another
            // tab from carrying over into this one.
            CheckingCodeStatusIndicator.IsVisible = false;
            SetErrorState(false, "");
            EmailInviteBody.IsVisible = true;
            PhoneInviteBody.IsVisible = false;
            CodeInviteBody.IsVisible = false;
            EmailButtonImage.Source = "black_email.png";
        }

        /// <summary>
        /// Resets only this tab's button; which body is visible is left to whichever Select method
        /// runs.
        /// </summary>
        private void UnselectEmailInviteTab()
        {
            EmailButtonFrame.BackgroundColor = Color.Transparent;
            EmailButtonFrame.BorderColor = Color.White;
            EmailButtonLabel.TextColor = Color.White;
            EmailButtonImage.Source = "light_green_email.png";
        }

        private void SelectTextInviteTab()
        {
            TextButtonFrame.BackgroundColor = Color.FromHex("#68c4a4");
            TextButtonFrame.BorderColor = Color.FromHex("#68c4a4");
            TextButtonLabel.TextColor = Color.Black;

            // Same reset as the email tab, but only the phone body is shown.
            CheckingCodeStatusIndicator.IsVisible = false;
            SetErrorState(false, "");
            EmailInviteBody.IsVisible = false;
            PhoneInviteBody.IsVisible = true;
            CodeInviteBody.IsVisible = false;
            TextButtonImage.Source = "black_textsms.png";
        }

        private void UnselectTextInviteTab()
        {
            TextButtonFrame.BackgroundColor = Color.Transparent;
            TextButtonFrame.BorderColor = Color.White;
            TextButtonLabel.TextColor = Color.White;
            TextButtonImage.Source = "light_green_textsms.png";
        }

        private void SelectCopyInviteTab()
        {
            CodeButtonFrame.BackgroundColor = Color.FromHex("#68c4a4");
            CodeButtonFrame.BorderColor = Color.FromHex("#68c4a4");
            CodeButtonLabel.TextColor = Color.Black;

            // Same reset again, showing only the code body.
            CheckingCodeStatusIndicator.IsVisible = false;
            SetErrorState(false, "");
            EmailInviteBody.IsVisible = false;
            PhoneInviteBody.IsVisible = false;
            CodeInviteBody.IsVisible = true;
            CodeButtonImage.Source = "black_copy.png";
        }

        private void UnselectCopyInviteTab()
        {
            CodeButtonFrame.BackgroundColor = Color.Transparent;
            CodeButtonFrame.BorderColor = Color.White;
            CodeButtonLabel.TextColor = Color.White;
            CodeButtonImage.Source = "light_green_copy.png";
        }

        /// <summary>
        /// Only the colors change here; nothing in this method sets whether the button accepts
        /// taps.
        /// </summary>
        private void DisableSendButton()
        {
            SendEmailInviteButton.BackgroundColor = Color.Gray;
            SendEmailInviteButton.TextColor = Color.White;
        }

        private void EnableSendButton()
        {
            SendEmailInviteButton.BackgroundColor = Color.FromHex("#0A6968");
            SendEmailInviteButton.TextColor = Color.White;
        }
        
        /// <summary>
        /// Both branches hide the spinner and show the message. Only success also shows the check
        /// icon and uses white text; failure uses red text and leaves the status icon as it was.
        /// </summary>
        private void ShowVerificationResult(bool verified, string message)
        {
            if (verified)
            {
                CheckingCodeIndicator.IsVisible = false;
                CheckingCodeStatusIndicator.IsVisible = true;
                CheckingCodeStatusIndicator.Source = "v_check.png";
                VerificationCodeErrorLabel.TextColor = Color.White;
                VerificationCodeErrorLabel.Text = message;
                VerificationCodeErrorLabel.IsVisible = true;
            }               
            else
            {
                CheckingCodeIndicator.IsVisible = false;
                VerificationCodeErrorLabel.TextColor = Color.Red;
                VerificationCodeErrorLabel.Text = message;
                VerificationCodeErrorLabel.IsVisible = true;
            }
        }

        /// <summary>
        /// Passing true paints the email label and frame border red on a light gray background;
        /// false restores white text, a light gray border and a white background.
        /// </summary>
        private void SetErrorState(bool value)
        {
            if (value)
            {
                EmailAddressLabel.TextColor = Color.Red;
                CoparentEmailAddressFrame.BorderColor = Color.Red;
                CoparentEmailAddressFrame.BackgroundColor = Color.LightGray;
            }                
            else
            {
                EmailAddressLabel.TextColor = Color.White;
                CoparentEmailAddressFrame.BorderColor = Color.FromHex("#cfcfcf");
                CoparentEmailAddressFrame.BackgroundColor = Color.White;
            }                  
        }

        private async void CopyInvite_Tapped(object sender, EventArgs e)
        {
            // The flag limits the analytics event to one report per popup instance, however often
            // the code is copied.
            if (!_matchidCopyTracked)
            {
                _eventTrackingService.TrackSignupCopyMatchId();
                _matchidCopyTracked = true;
            }
            // The toast is built after the awaited copy, so it appears only once the clipboard
            // write has finished; if the write throws, no toast is shown.
            await Clipboard.SetTextAsync(_inviteCode);
            var toastConfig = new ToastConfig("Match ID copied to clipboard");
            toastConfig.Icon = "check.png";
            toastConfig.Position = ToastPosition.Top;
            toastConfig.MessageTextColor = Xamarin.Forms.Color.FromHex("#0a6968");
            toastConfig.BackgroundColor = Xamarin.Forms.Color.FromHex("#d1ede3");
            UserDialogs.Instance.Toast(toastConfig);
        }
    }
}
