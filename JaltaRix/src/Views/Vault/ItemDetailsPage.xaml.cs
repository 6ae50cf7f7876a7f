/*
 * Shows one vault item's details in a popup: name, favorite state, description, type, size, upload
 * and trash dates, location and an image preview. When the page appears, it first fetches preview
 * info from the server and then fills the labels, so the preview URL and parent location are ready
 * for the first render. It then subscribes to "UpdateLocalVaultItem" messages, which swap in a new
 * item and redraw only the changeable fields, and it unsubscribes when the page disappears. A
 * preview loads at once only for items up to 5 MiB on platforms other than Android; otherwise the
 * user taps to load it. Every method catches its exceptions and reports them through RaygunHelper
 * instead of rethrowing.
 */
using Acr.UserDialogs;
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using JaltaRix.Interfaces;
using PrideTor;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using RestSharp;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using JaltaRix.Models.Vault.Helpers;

namespace JaltaRix.Views.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailsPage : PopupPage
    {
        /// <summary>
        /// The item being displayed; UpdateLocalVaultItem replaces it when an update message
        /// arrives.
        /// </summary>
        TPVaultItem _vaultItem = null;
        /// <summary>
        /// Stays null until FetchPreviewInfoAsync gets an OK response, so offline or failed fetches
        /// leave it null and every reader null-checks it.
        /// </summary>
        TPVaultItemPreviewInfo _previewInfo = null;

        public ItemDetailsPage(TPVaultItem vaultItem)
        {
            InitializeComponent();
            _vaultItem = vaultItem;
        }

        /// <summary>
        /// With refresh true, only the name, favorite, description and trash fields are redrawn;
        /// type, size, icon, upload date, preview and location keep what the first call set.
        /// </summary>
        public async Task UpdateDetailPageAsync(bool refresh = false)
        {
            try
            {
                FileTitleLabel.Text = _vaultItem.Name;

                if (_vaultItem.IsStarred)
                {
                    FavoriteStatusImage.Source = "v_heart.png";
                    FavoriteStatusLabel.Text = "Favorited";
                    FavoriteStatusLabel.TextColor = Color.Black;
                }
                else
                {
                    FavoriteStatusImage.Source = "v_heart_outline.png";
                    FavoriteStatusLabel.Text = "Not in favorites";
                    FavoriteStatusLabel.TextColor = Color.LightGray;
                }

                if (string.IsNullOrEmpty(_vaultItem.Description))
                {
                    DescriptionLabel.Text = "No description set";
                    DescriptionLabel.TextColor = Color.LightGray;
                }
                else
                {
                    DescriptionLabel.Text = _vaultItem.Description;
                    DescriptionLabel.TextColor = Color.Black;
                }

                // Appends a 12-hour clock with an AM/PM designator to the culture's short date
                // pattern, whatever time format the culture itself uses.
                var dateFormat = $"{DateTimeFormatInfo.CurrentInfo.ShortDatePattern}, h:mm tt";
                // For trashed items, the location row is relabelled, and the trash date row
                // appears only when a date is present.
                if (_vaultItem.IsTrashed)
                {
                    this.LocationTitleLabel.Text = "Original Location";

                    if (_vaultItem.TrashedDate.HasValue)
                    {
                        DateTrashedLayout.IsVisible = true;
                        // Stored dates are treated as UTC and shown in the device's local zone.
                        DateTime localTrashedDate = TimeZoneInfo.ConvertTimeFromUtc(_vaultItem.TrashedDate.Value, TimeZoneInfo.Local);
                        DateTrashedLabel.Text = localTrashedDate.ToString(dateFormat);
                    }                    
                }

                if (!refresh)
                {
                    // Folders carry this MIME type and display as "Folder". A null MimeType would
                    // throw here and end the update in the catch below.
                    if (_vaultItem.MimeType.Equals("application/vnd.dranevel.folder"))
                    {
                        TypeLabel.Text = "Folder";
                    }
                    else
                    {
                        TypeLabel.Text = _vaultItem.MimeType;
                    }
                    SizeLabel.Text = TPLocalVaultFileHelper.ReadableFileSize(_vaultItem.FileSize);

                    FileTitleImage.Source = VaultItemIconConverter.GetIconForFileName(_vaultItem.Name);

                    DateTime localCreatedDate = TimeZoneInfo.ConvertTimeFromUtc(_vaultItem.CreatedDate, TimeZoneInfo.Local);
                    DateUploadedLabel.Text = localCreatedDate.ToString(dateFormat);

                    if (_vaultItem.HasThumbnail)
                    {
                        // 5242880 is 5 × 1024 × 1024 bytes. Larger items, and every item on
                        // Android, wait for a tap before the image downloads.
                        if (_vaultItem.FileSize > 5242880 || Device.RuntimePlatform == "Android")
                        {
                            TapToLoadLayout.IsVisible = true;
                            PreviewImage.IsVisible = false;
                        }
                        else
                        {
                            TapToLoadLayout.IsVisible = false;
                            PreviewImage.IsVisible = true;
                            // If the preview info failed to load, the source is set to an empty
                            // string, so no image is fetched.
                            PreviewImage.Source = _previewInfo?.PreviewUrl ?? string.Empty;
                        }
                    }
                    else
                    {
                        PreviewImage.IsVisible = false;
                        NoPreviewLayout.IsVisible = true;
                    }

                    // The location comes from the preview info, so it stays empty when the fetch
                    // failed.
                    LocationLabel.Text = _previewInfo?.ParentItemName ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                // The preview info has to be fetched before the first UpdateDetailPageAsync, which
                // reads _previewInfo for the preview URL and the location.
                await this.FetchPreviewInfoAsync();
                await this.UpdateDetailPageAsync();
                base.OnAppearing();

                // Subscribed only after the first fill. Each message replaces the held item and
                // redraws with refresh true.
                MessagingCenter.Subscribe<Xamarin.Forms.Application, TPVaultItem>(this, "UpdateLocalVaultItem", async (sender, vaultItem) =>
                {
                    await UpdateLocalVaultItem(sender, vaultItem);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Pairs with the subscription in OnAppearing, so a hidden page stops redrawing on
                // update messages.
                MessagingCenter.Unsubscribe<Xamarin.Forms.Application, TPVaultItem>(this, "UpdateLocalVaultItem");
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CloseGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Cancels any in-progress preview download and clears the source before the popup
                // closes.
                this.PreviewImage.Cancel();
                this.PreviewImage.Source = "";
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task FetchPreviewInfoAsync()
        {
            try
            {
                var connectivity = DependencyService.Get<IConnectivity>();
                if (connectivity.HasInternetAccess())
                {
                    var result = await RestHelper.GetVaultItemPreviewInfoAsync(_vaultItem.ItemID);

                    // Forbidden is checked first: a 403 still arrives as a completed response, so
                    // it would otherwise fall through to the generic server error instead of the
                    // sign-out prompt.
                    if (result.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    // Not completed means the request itself failed, such as a timeout or no
                    // connection, rather than the server answering with an error.
                    if (result.ResponseStatus != ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    // Any remaining non-OK status leaves _previewInfo null.
                    if (result.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", $"Unable to retrieve preview.", "OK");
                        return;
                    }

                    _previewInfo = result.Data;
                }
                else
                {
                    // Offline, the preview area switches to the no-preview layout before the alert
                    // is shown.
                    this.PreviewImage.IsVisible = false;
                    this.TapToLoadLayout.IsVisible = false;
                    this.NoPreviewLayout.IsVisible = true;

                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void OptionsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new ItemOptionsPopover(_vaultItem, true));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void LoadTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Taps are ignored for items that have no thumbnail.
                if (_vaultItem.HasThumbnail)
                { 
                    var connectivity = DependencyService.Get<IConnectivity>();
                    if (connectivity.HasInternetAccess())
                    {
                        // Refetches only when an earlier fetch failed. The second null check stops
                        // here if the retry also failed, since FetchPreviewInfoAsync has already
                        // shown the alert or the sign-out prompt.
                        if (this._previewInfo == null)
                            await this.FetchPreviewInfoAsync();
                        if (this._previewInfo == null)
                            return;
                        this.TapToLoadLayout.IsVisible = false;
                        this.PreviewImage.IsVisible = true;
                        this.PreviewImage.Source = this._previewInfo.PreviewUrl ?? string.Empty;
                    }
                    else
                    {
                        await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Public, and also the target of the message subscription. It redraws with refresh true,
        /// so the preview and other fixed fields are not touched.
        /// </summary>
        public async Task UpdateLocalVaultItem(object sender, TPVaultItem vaultItem)
        {
            try
            {
                this._vaultItem = vaultItem;
                await this.UpdateDetailPageAsync(refresh: true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Falls back to the tap prompt with error text. Tapping again runs
        /// LoadTapGestureRecognizer_Tapped, which reuses the cached _previewInfo and sets the same
        /// URL again.
        /// </summary>
        private void PreviewImage_Error(object sender, FFImageLoading.Forms.CachedImageEvents.ErrorEventArgs e)
        {
            try
            {
                this.PreviewImage.IsVisible = false;
                this.TapToLoadLayout.IsVisible = true;
                this.TapToLoadLabel.Text = "Error loading preview. Tap to try again.";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
