/*
 * Switches the match page between a pending-invite layout and a matched layout, and copies the
 * current match code to the clipboard. The copy path reads the shared _unmatchedInfo field, shows
 * a confirmation toast, records a tracking event and reports any failure to Raygun instead of
 * letting it escape. The two Show methods set the visibility of the same page sections in opposite
 * ways.
 */
using System;
using Acr.UserDialogs;
using AutoMapper;
using FFImageLoading;
using FFImageLoading.Transformations;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Pages.Navigation;
using JaltaRix.Pages.Signup.VerifyEmail;
using JaltaRix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.TPControls;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.Net.Http;

namespace JaltaRix.Pages.Signup.Matching
{
    public partial class MatchPage : BaseContentPage, IMatchInterruptPage
    {
        /// <summary>
        /// The handler only forwards to CopyInviteCode, which catches its own errors.
        /// </summary>
        private void CopyInviteCodeButton_Clicked(object sender, EventArgs e) => CopyInviteCode();

        /// <summary>
        /// Because this is async void, no caller can observe its exceptions, so the whole body sits
        /// inside a try block.
        /// </summary>
        private async void CopyInviteCode()
        {
            try
            {
                // Nothing is copied and no toast appears when there is no unmatched info or its
                // code is null or empty.
                if (_unmatchedInfo != null && !String.IsNullOrEmpty(_unmatchedInfo.MatchCode))
                {
                    await Clipboard.SetTextAsync(_unmatchedInfo.MatchCode);
                    var toastConfig = new ToastConfig("Match ID copied to clipboard");
                    toastConfig.Icon = "check.png";
                    toastConfig.Position = ToastPosition.Bottom;
                    // The casts turn the Xamarin.Forms colours into System.Drawing colours for the
                    // toast's colour properties.
                    toastConfig.MessageTextColor = (System.Drawing.Color)Color.FromHex("#0a6968");
                    toastConfig.BackgroundColor = (System.Drawing.Color)Color.FromHex("#d1ede3");
                    UserDialogs.Instance.Toast(toastConfig);
                }
                // The tracking event fires on every click, even when no code was copied.
                _eventTrackingService.TrackMatchingCopyMatchID();

            }
            catch (Exception e)
            {
                // Clipboard, toast and tracking failures are reported in the background without
                // telling the user.
                RaygunHelper.SendInBackground(e);
            }
        }

        private void ShowInvitePage()
        {
            MatchPageBody.IsVisible = true;
            InviteCodeBody.IsVisible = true;
            MatchInformationBody.IsVisible = true;
            CopyInviteCodeButton.IsVisible = true;
            SendInvitationLabel.IsVisible = true;
            MatchedCoparentInfoBody.IsVisible = false;
            UpgradeInfoLabel.IsVisible = false;
            UpgradeButton.IsVisible = false;
            // The pending state shows its status text in red.
            AccountMatchStatusLabel.Text = "Pending Match";
            AccountMatchStatusLabel.TextColor = Color.FromHex("#D63927");

        }

        private void ShowMatchConnectionPage()
        {

            MatchPageBody.IsVisible = true;
            InviteCodeBody.IsVisible = false;
            MatchInformationBody.IsVisible = false;
            CopyInviteCodeButton.IsVisible = false;
            SendInvitationLabel.IsVisible = false;
            MatchedCoparentInfoBody.IsVisible = true;
            UpgradeInfoLabel.IsVisible = true;
            UpgradeButton.IsVisible = true;
            // Besides swapping sections, the matched state hides the edit-info and delete-account
            // buttons, disables delete and restyles sign-out.
            EditPersonalInfoButton.IsVisible = false;
            AccountMatchStatusLabel.Text = "Matched";
            SignOut.BackgroundColor = Color.Transparent;
            SignOut.TextColor = Color.Black;
            DeleteAccountButton.IsVisible = false;
            DeleteAccountButton.IsEnabled = false;

        }
    }
}
