/*
 * A settings popup that fetches the vault account's storage quota each time it appears and shows
 * the free space, a used-of-total line and a usage progress bar. Its info button opens a six-step
 * intro tour popup. The quota is requested only when the device reports internet access. A
 * Forbidden reply shows the sign-out prompt, and any other incomplete reply leaves the labels as
 * they are. Exceptions are sent to Raygun in the background and never reach the user.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

using JaltaRix.Interfaces;

using PrideTor;
using RestSharp;
using ALRITRA.Core.Helpers;
using JaltaRix.Pages.Templates;

namespace JaltaRix.Views.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPopover : PopupPage
    {
        private VaultNavigationPage _parent;
        public SettingsPopover(VaultNavigationPage parent)
        {
            _parent = parent;
            InitializeComponent();
        }

        /// <summary>
        /// This is async void, so the page displays before the quota call finishes, and the labels
        /// fill in later.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await GetVaultAccountQuotaInfoAsync();
        }

        private async Task GetVaultAccountQuotaInfoAsync()
        {
            try
            {
                IConnectivity connectivity = DependencyService.Get<IConnectivity>();
                if (connectivity.HasInternetAccess())
                {
                    IRestResponse<TPVaultQuotaInfo> quotaInfoResponse = await RestHelper.GetVaultAccountQuotaInfoAsync();

                    // RestSharp marks an HTTP 403 as a completed transport, so this check must
                    // come before the ResponseStatus test, or the forbidden body would be read as
                    // quota data.
                    if (quotaInfoResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    // Timeouts and transport errors end here silently.
                    if (quotaInfoResponse.ResponseStatus != ResponseStatus.Completed)
                    {
                        return;
                    }

                    TPVaultQuotaInfo quotaInfo = quotaInfoResponse.Data;

                    // Free space is the maximum minus the amount used. The padding in {0,3} and
                    // {1,2} only widens strings shorter than three or two characters.
                    AvailableUsageLine.Text = string.Format("{0,3}", SizeHelper.GetSizeSuffix((quotaInfo.QuotaMaxBytes - quotaInfo.QuotaBytesUsed), 1));
                    CurrentUsageLine.Text = string.Format("{0} of {1,2}", SizeHelper.GetSizeSuffix(quotaInfo.QuotaBytesUsed, 2), SizeHelper.GetSizeSuffix(quotaInfo.QuotaMaxBytes, 1));

                    // The cast avoids integer division. For example, 250 used of 1000 gives 0.25,
                    // which fits the progress bar's 0 to 1 range, whereas integer division would
                    // give 0.
                    double percentageUsed = (double)(quotaInfo.QuotaBytesUsed) / quotaInfo.QuotaMaxBytes;
                    CurrentUsageProgressBar.Progress = percentageUsed;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void InfoButton_Clicked(object sender, EventArgs e)
        {
            var introPopup = new IntroPopupPage(new List<IntroPopupStep>() {
                new IntroPopupStep("v_intro_welcome.png", "Let us show you around.", "The Vault is your private, secure storage space for all of your co-parenting pictures, videos, and files of any kind. It is not accessible by the other parent."),
                new IntroPopupStep("v_intro_additems.png", "Add items to your vault", "Easily add items to your Vault by selecting the + icon in the top right corner. Choose items from your device to add to the Vault."),
                new IntroPopupStep("v_intro_shareitems.png", "Sharing Vault Items", "You can share individual items from your Vault with anyone! Select the three dots to the right of any item to create a shareable link. Choose how long you want the other person to access the file."),
                new IntroPopupStep("v_intro_addattachment.png", "Attach to Conversations", "Attach Vault Items directly to your conversations. Choose the attachment paperclip icon and then select the Vault option."),
                new IntroPopupStep("v_intro_storage.png", "Vault Storage", "View your Vault storage capacity by selecting the gear icon in the upper left."),
                new IntroPopupStep("v_intro_trash.png", "Trash Items", "You can remove items from your Vault to the Trash. In the Trash, you can view, restore, or permanently delete your removed items.")
            });
            // The second argument animates the push.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(introPopup, true);
        }

    }
}
