/*
 * Shows a popup where the user picks how long a share link for one vault item stays valid, then
 * either copies the link to the clipboard or has it emailed. The constructor fixes the mode and
 * preselects the 24-hour option. Each option tap repaints the three choices and overwrites the
 * shared _expireTicks, which the share button reads at click time. In email mode the click is
 * validated first and sent to EmailShareAsync; otherwise it goes to ShareAsync. Both check
 * connectivity, call VaultApiService with the item ID and expiry, and on success close the popup
 * and show a toast.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Vault.Requests;
using ALRITRA.Core.Models.Vault;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemSharePopover
    {
        /// <summary>
        /// Absolute UTC expiry in DateTime ticks, fixed when an option is tapped, not when Share is
        /// pressed. Tapping option two at 10:00 UTC gives 10:00 two days later, even if Share is
        /// pressed an hour afterwards.
        /// </summary>
        private long _expireTicks;
        private VaultItem _vaultItem;
        /// <summary>
        /// Set once in the constructor; it picks the email path in ShareButton_Clicked and reveals
        /// the email and note fields.
        /// </summary>
        private bool _sendAsEmail;

        private readonly VaultApiService _vaultApiService;
        
        public ItemSharePopover(VaultItem vaultItem, bool sendAsEmail = false)
        {
            // Resolved from Startup.ServiceProvider rather than passed into the constructor.
            _vaultApiService =
                Startup.ServiceProvider.GetService<VaultApiService>();

            // Must run before the named XAML elements below are used, since they are assigned
            // here.
            InitializeComponent();

            _vaultItem = vaultItem;
            _sendAsEmail = sendAsEmail;

            // In link mode the email and note layouts keep the visibility set in XAML.
            if (_sendAsEmail)
            {
                EmailInputLayout.IsVisible = true;
                NoteInputLayout.IsVisible = true;
                ShareButton.Text = "Send Link Via Email";
            }

            // A null item name is shown as "N/A".
            FileTitleLabel.Text = _vaultItem.Name ?? "N/A";

            // This starting highlight matches the 24-hour default set at the end of the
            // constructor, so the view and _expireTicks agree if the user taps nothing.
            OptionOneLabel.TextColor = Color.White;
            OptionTwoLabel.TextColor = Color.FromHex("#096767");
            OptionThreeLabel.TextColor = Color.FromHex("#096767");

            OptionOne.BackgroundColor = Color.FromHex("#096767");
            OptionTwo.BackgroundColor = Color.White;
            OptionThree.BackgroundColor = Color.White;

            _expireTicks = DateTime.UtcNow.AddHours(24).Ticks;
        }

        
        /// <summary>
        /// Each option handler repaints all three options so exactly one is highlighted, then
        /// replaces _expireTicks counted from now.
        /// </summary>
        private void OptionOneGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            OptionOneLabel.TextColor = Color.White;
            OptionTwoLabel.TextColor = Color.FromHex("#096767");
            OptionThreeLabel.TextColor = Color.FromHex("#096767");

            OptionOne.BackgroundColor = Color.FromHex("#096767");
            OptionTwo.BackgroundColor = Color.White;
            OptionThree.BackgroundColor = Color.White;

            _expireTicks = DateTime.UtcNow.AddHours(24).Ticks;
        }

        private void OptionTwoGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            OptionOneLabel.TextColor = Color.FromHex("#096767");
            OptionTwoLabel.TextColor = Color.White;
            OptionThreeLabel.TextColor = Color.FromHex("#096767");

            OptionOne.BackgroundColor = Color.White;
            OptionTwo.BackgroundColor = Color.FromHex("#096767");
            OptionThree.BackgroundColor = Color.White;

            _expireTicks = DateTime.UtcNow.AddHours(48).Ticks;
        }

        private void OptionThreeGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            OptionOneLabel.TextColor = Color.FromHex("#096767");
            OptionTwoLabel.TextColor = Color.FromHex("#096767");
            OptionThreeLabel.TextColor = Color.White;

            OptionOne.BackgroundColor = Color.White;
            OptionTwo.BackgroundColor = Color.White;
            OptionThree.BackgroundColor = Color.FromHex("#096767");

            // The longest choice: five years from the tap.
            _expireTicks = DateTime.UtcNow.AddYears(5).Ticks;
        }

        /// <summary>
        /// An exception escaping an async void handler cannot be caught by its caller, so
        /// everything is caught here.
        /// </summary>
        private async void ShareButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // In email mode the method returns whether or not validation passed, so it never
                // falls through to the clipboard path.
                if (_sendAsEmail)
                {
                    if (ValidateEmailInput())
                    {
                        await EmailShareAsync();
                    }

                    return;
                }

                await ShareAsync();
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private bool ValidateEmailInput()
        {
            if (String.IsNullOrEmpty(EmailEntry.Text))
            {
                ErrorLabel.Text = "Email field is empty.";
                ErrorLabel.IsVisible = true;
                return false;
            }

            if (EmailEntry.Text.Contains("@") && EmailEntry.Text.Contains("."))
            {
                ErrorLabel.Text = "";
                ErrorLabel.IsVisible = false;
                return true;

            }
            else
            {
                ErrorLabel.Text = "Please type a valid email address.";
                ErrorLabel.IsVisible = true;
                return false;

            }
        }

        /// <summary>
        /// Closes the popup without sharing anything.
        /// </summary>
        private async void CloseGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
        
        /// <summary>
        /// Requests a share link for the item and expiry, copies it to the clipboard, closes the
        /// popup and confirms with a toast.
        /// </summary>
        private async Task ShareAsync()
        {
            Acr.UserDialogs.IProgressDialog loading = null;
            try
            {
                // Without internet access only an alert is shown and no request is made.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    loading = Acr.UserDialogs.UserDialogs.Instance.Loading("");

                    var param = new GetVaultShareLinkParam()
                    {
                        ItemID = _vaultItem.ItemID,
                        ExpiresWhenTicks = _expireTicks
                    };

                    var result = await _vaultApiService.GetShareLinkAsync(param);

                    // On failure the loading dialog is hidden and the popup stays open with no
                    // message.
                    if (result.Success)
                    {
                        // The loading dialog is hidden before the popup is popped and the toast
                        // appears.
                        loading?.Hide();

                        // A null link value is copied as an empty string.
                        await Clipboard.SetTextAsync(result.Value != null ? result.Value.ToString() : "");
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

                        var toastConfig = new Acr.UserDialogs.ToastConfig("Link copied to clipboard.");
                        toastConfig.BackgroundColor = (System.Drawing.Color)Color.FromHex("#ffdea5");
                        toastConfig.MessageTextColor = (System.Drawing.Color)Color.FromHex("1e1e1e");
                        toastConfig.Position = Acr.UserDialogs.ToastPosition.Top;
                        toastConfig.Duration = TimeSpan.FromSeconds(3);

                        Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
                        // Cleared so a later failure does not hide the dialog twice.
                        loading = null;
                    }
                    else
                    {
                        loading?.Hide();
                    }
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception e)
            {
                loading?.Hide();
                e.SendInBackground();
            }
        }

        /// <summary>
        /// Follows the same steps as ShareAsync but posts the email address and note, and copies
        /// nothing to the clipboard.
        /// </summary>
        private async Task EmailShareAsync()
        {
            Acr.UserDialogs.IProgressDialog loading = null;
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    loading = Acr.UserDialogs.UserDialogs.Instance.Loading("");

                    var param = new ShareEmailParam()
                    {
                        VaultItemID = _vaultItem.ItemID,
                        ExpiresWhenTicks = _expireTicks,
                        Email = EmailEntry.Text,
                        Note = NoteEditor.Text
                    };
                    // EmailEntry has already passed ValidateEmailInput before this method is
                    // reached; the note may be empty.
                    var result = await _vaultApiService.PostShareEmailAsync(param);
                    if (result.Success)
                    {
                        loading?.Hide();
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        // EmailEntry.Text is read after the popup is popped; the entry object
                        // still holds the typed address.
                        var toastConfig = new Acr.UserDialogs.ToastConfig($"Link emailed to {EmailEntry.Text}.");
                        toastConfig.BackgroundColor = (System.Drawing.Color)Color.FromHex("#ffdea5");
                        toastConfig.MessageTextColor = (System.Drawing.Color)Color.FromHex("1e1e1e");
                        toastConfig.Position = Acr.UserDialogs.ToastPosition.Top;
                        toastConfig.Duration = TimeSpan.FromSeconds(3);

                        Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
                        // Cleared so the catch block does not hide an already hidden dialog.
                        loading =  null;
                    }
                    else
                    {
                        loading?.Hide();
                    }
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception e)
            {
                loading?.Hide();
                e.SendInBackground();
            }
        }
    }
}
