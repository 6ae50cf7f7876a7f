/*
 * Shares one vault item in one of two ways. In link mode it fetches a share link and copies it to
 * the clipboard. In email mode it asks the server to email the link, with an optional note, to a
 * recipient the user types in. The constructor fixes the mode from its flag, sets the header,
 * button text and email field visibility, and defaults the expiry to 24 hours from now. The radio
 * handlers overwrite the shared expiry ticks that both paths send with their request, and the
 * email path runs only after the recipient passes a basic format check.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using ALRITRA.Core;
using ALRITRA.Core.DTOs;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.Models.Vault;
using ALRITRA.Core.DTOs.Vault.Requests;

namespace JaltaRix.Rebrand.Pages.Vault
{
    public partial class ShareVaultItemLinkPopover : BaseBCPopupPage
    {
        /// <summary>
        /// UTC ticks of the moment the shared link stops working, recomputed by each radio handler
        /// from the time it fires.
        /// </summary>
        private long _expireTicks;
        private VaultItem _vaultItem;
        private bool _sendAsEmail;

        private readonly VaultApiService _vaultApiService;

        public ShareVaultItemLinkPopover(VaultItem vaultItem, bool shareViaEmail)
        {
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

            InitializeComponent();

            _vaultItem = vaultItem;
            _sendAsEmail = shareViaEmail;

            PageHeader.Text = shareViaEmail ? AppResources.VaultItemShareLinkEmailTitle : AppResources.VaultItemShareLinkTitle;
            EmailLinkLayout.IsVisible = shareViaEmail;
            btnShare.Text = shareViaEmail ? AppResources.VaultItemShareLinkEmailSendButton : AppResources.VaultItemShareLinkCopyButton;
            // Default expiry, counted from when the popup is built, used if no radio handler fires
            // before sharing.
            _expireTicks = DateTime.UtcNow.AddHours(24).Ticks;
        }

        private async void ShareButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!_sendAsEmail) // Share via link
                {
                    await ShareAsync();
                }
                else // Share via email
                {
                    // Invalid input leaves the error state set by ValidateEmailInput on screen and
                    // sends nothing.
                    if (ValidateEmailInput()) await EmailShareAsync();
                }
            }
            catch (Exception ex)
            {
                // Failures are reported in the background instead of escaping, because nothing can
                // await an async void handler to catch them.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private bool ValidateEmailInput()
        {
            bool valid = !string.IsNullOrEmpty(txtEmailRecipient.Text) // is not empty
                         && txtEmailRecipient.Text.Contains('@') && txtEmailRecipient.Text.Contains('.'); // contains the @ symbol and TLD separator

            // The border turns red on failure and grey on success, so a corrected entry clears
            // earlier error styling.
            txtEmailRecipient.BorderColor = !valid ? Color.FromHex("#d90000") : Color.FromHex("#979797");
            lblEmailRecipientError.IsVisible = !valid;
            // Empty input gets the empty-field message; non-empty but malformed input gets the
            // invalid-address message.
            lblEmailRecipientError.Text = valid ? string.Empty
                                         : !string.IsNullOrEmpty(txtEmailRecipient.Text) ? AppResources.VaultItemShareLinkEmailInvalid
                                         : AppResources.VaultItemShareLinkEmailEmpty;

            return valid;
        }

        private async Task ShareAsync()
        {
            IProgressDialog dlgLoading = null;
            try
            {
                // Show loading dialog
                dlgLoading = UserDialogs.Instance.Loading("");

                var param = new GetVaultShareLinkParam
                {
                    ItemID = _vaultItem.ItemID,
                    ExpiresWhenTicks = _expireTicks
                };
                var response = await _vaultApiService.GetShareLinkAsync(param);

                // Close dlg loading
                dlgLoading?.Hide();

                // The loading dialog is hidden before this check so the failure alert is not
                // covered. On failure the popup stays open for a retry.
                if (!response.Success)
                {
                    await DisplayAlert("", "Something went wrong. Please try again", AppResources.CommonCloseText);
                    return;
                }

                // Copy link to clipboard
                await Clipboard.SetTextAsync((response.Value != null ? response.Value.ToString() : ""));

                // The popup closes only after the clipboard write, and a null link value is copied
                // as an empty string. The in-app toast that follows is shown only on iOS and on
                // Android below major version 13.
                await ClosePopup();

                // Show toast
                if (Device.RuntimePlatform == Device.iOS ||
                    Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major < 13) // platforms that does not offer a native toast
                    await ToastBar.ShowAsync(AppResources.VaultItemShareLinkCopied, 3000, false, true, "");
            }
            catch (Exception e)
            {
                // Hidden again here because an exception from the API call skips the normal Hide.
                // The dialog is still null if Loading itself threw.
                dlgLoading?.Hide();
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task EmailShareAsync()
        {
            IProgressDialog dlgLoading = null;
            try
            {
                dlgLoading = UserDialogs.Instance.Loading("");

                // Recipient and note are read straight from the entries at send time, and the note
                // may be empty.
                var param = new ShareEmailParam
                {
                    VaultItemID = _vaultItem.ItemID,
                    ExpiresWhenTicks = _expireTicks,
                    Email = txtEmailRecipient.Text,
                    Note = txtEmailNote.Text
                };
                var response = await _vaultApiService.PostShareEmailAsync(param);

                // Close dlg loading
                dlgLoading?.Hide();

                if (!response.Success)
                {
                    await DisplayAlert("", "Something went wrong. Please try again", AppResources.CommonCloseText);
                    return;
                }

                // Unlike the link path, the sent toast is shown on every platform.
                await ClosePopup();

                // Show toast
                await ToastBar.ShowAsync(AppResources.VaultItemShareLinkEmailSent, 3000, false, true, "");
            }
            catch (Exception e)
            {
                dlgLoading?.Hide();
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void Close_clicked()
        {
            await ClosePopup();
        }

        private void radio24hrs_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            // Counting restarts from the moment the selection changes, not from when the popup
            // opened.
            _expireTicks = DateTime.UtcNow.AddHours(24).Ticks;
        }

        private void radio48hrs_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            _expireTicks = DateTime.UtcNow.AddHours(48).Ticks;
        }

        private void radioNever_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            // "Never" is sent as five years from now, because the request always carries an expiry
            // tick value.
            _expireTicks = DateTime.UtcNow.AddYears(5).Ticks;
        }
    }
}
