/*
 * Shows the vault's storage quota in a popup and offers a guided intro to vault features. Each
 * time the popup appears, it requests quota data, which fills the free-space label, the
 * used-of-max label and a progress bar. Failures leave those controls as they were and are
 * reported in the background. The info button builds an ordered list of intro steps and opens them
 * in a separate popup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using JaltaRix.Controls.Pages;
using JaltaRix.Interfaces;
using JaltaRix.Pages.Templates;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SettingsPopover : BasePopupPage
    {
        private readonly VaultNavigationPage _parent;
        private readonly VaultApiService _vaultApiService;
        public SettingsPopover(VaultNavigationPage parent)
        {
            // The API service comes from the app's service provider before InitializeComponent, so
            // it is ready when the page first appears.
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
            _parent = parent;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so the quota figures refresh each time the popup is
            // shown.
            await GetVaultAccountQuotaInfoAsync();
        }

        private async Task GetVaultAccountQuotaInfoAsync()
        {
            try
            {
                var connectivity = DependencyService.Get<IConnectivity>();
                // When offline, no request is made and the labels keep their current text.
                if (connectivity.HasInternetAccess())
                {
                    var apiRequestResult = await _vaultApiService.GetVaultAccountQuotaInfoAsync();
                    // A failed result returns silently, with no error shown to the user.
                    if (!apiRequestResult.Success) return;
                    var quotaInfo = apiRequestResult.Value;
                    // For example, a maximum of 10 GB with 3 GB used gives 7 GB available.
                    var availableSpaceVal = quotaInfo.QuotaMaxBytes - quotaInfo.QuotaBytesUsed;
                    // The ",3" alignment right-pads the text to at least three characters.
                    AvailableUsageLine.Text = $@"{ALRITRA.Core.Helpers.SizeHelper.GetSizeSuffix(availableSpaceVal, 1),3}";
                    CurrentUsageLine.Text = $@"{ALRITRA.Core.Helpers.SizeHelper.GetSizeSuffix(quotaInfo.QuotaBytesUsed, 2)} of {ALRITRA.Core.Helpers.SizeHelper.GetSizeSuffix(quotaInfo.QuotaMaxBytes, 1),2}";
                    // Gives a fraction from 0 to 1 when usage is within quota, for example 3/10 =
                    // 0.3. Division by a zero maximum yields NaN or infinity, not an exception.
                    var progressValue = (double)quotaInfo.QuotaBytesUsed / (double)quotaInfo.QuotaMaxBytes;
                    CurrentUsageProgressBar.Progress = progressValue;
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported, not rethrown, because an async void caller cannot
                // observe them.
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void InfoButton_Clicked(object sender, EventArgs e)
        {
            // The steps appear in the popup in list order.
            var steps = new List<IntroPopupStep>()
            {
                new IntroPopupStep("v_intro_welcome.png", "Let us show you around.", "The Vault is your private, secure storage space for all of your co-parenting pictures, videos, and files of any kind. It is not accessible by the other parent."),
                new IntroPopupStep("v_intro_additems.png", "Add items to your vault", "Easily add items to your Vault by selecting the + icon in the top right corner. Choose items from your device to add to the Vault."),
                new IntroPopupStep("v_intro_shareitems.png", "Sharing Vault Items", "Select 'Share' from the item options to create a shareable link. Choose how long to grant to access the file."),
                new IntroPopupStep("v_intro_addattachment.png", "Attach to Conversations", "Attach Vault Items directly to your conversations. Choose the attachment paperclip icon and then select the Vault option."),
                new IntroPopupStep("v_intro_storage.png", "Vault Storage", "View your Vault storage capacity by selecting the gear icon in the upper left."),
                new IntroPopupStep("v_intro_trash.png", "Trash Items", "You can remove items from your Vault to the Trash. In the Trash, you can view, restore, or permanently delete your removed items."),
            };

            var helpPage = new IntroPopupPage(steps);
            await ShowPopupPageAsync(helpPage, true);
        }
    }
}
