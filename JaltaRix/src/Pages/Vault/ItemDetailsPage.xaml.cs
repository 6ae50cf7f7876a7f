/*
 * Shows the details of one vault item in a popup page: title, favorite state, description, type,
 * size, dates, location and an image preview. When the page appears, it fetches preview info from
 * the vault API and then does a full render of every field. While the page is visible, an
 * "UpdateLocalVaultItem" message swaps in a new item and triggers a refresh render that updates
 * only the name, favorite, description and trash details. The preview image is either shown at
 * once or hidden behind a tap-to-load layout, and a load error switches back to that layout so the
 * user can retry. Every method catches its exceptions and reports them through RaygunHelper
 * instead of throwing.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using JaltaRix.Controls.Pages;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using Rg.Plugins.Popup.Services;
using JaltaRix.Models.Vault.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.Models.Vault;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailsPage : BasePopupPage
    {
        /// <summary>
        /// The item being rendered; UpdateLocalVaultItem replaces it with the item carried by each
        /// message.
        /// </summary>
        VaultItem _vaultItem = null;
        /// <summary>
        /// Stays null until FetchPreviewInfoAsync succeeds, so it is null when offline or after a
        /// server error; the preview source and location label then fall back to an empty string.
        /// </summary>
        VaultItemPreviewInfo _previewInfo;
        readonly VaultApiService _vaultApiService = null;

        public ItemDetailsPage(VaultItem vaultItem)
        {
            // The API service comes from the app-wide service provider rather than from the
            // caller; only the vault item is passed in.
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

            InitializeComponent();

            _vaultItem = vaultItem;
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. With refresh set to true, the block
        /// under "if (!refresh)" is skipped, so only the fields above it are recomputed.
        /// </summary>
        public Task UpdateDetailPageAsync(bool refresh = false)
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

                if (String.IsNullOrEmpty(_vaultItem.Description))
                {
                    DescriptionLabel.Text = "No description set";
                    DescriptionLabel.TextColor = Color.LightGray;
                }

                else 
                {
                    DescriptionLabel.Text = _vaultItem.Description;
                    DescriptionLabel.TextColor = Color.Black;
                }

                // The date comes from the culture, but the time is always a fixed 12-hour "h:mm
                // tt"; with a short date pattern of "M/d/yyyy" the result is "M/d/yyyy, h:mm tt".
                var dateFormat = $"{CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern}, h:mm tt";

                // Only trashed items change the location title and the trashed-date row; for other
                // items these keep their current values.
                if (_vaultItem.IsTrashed)
                {
                    LocationTitleLabel.Text = "Original Location";

                    if (_vaultItem.TrashedDate != null)
                    {
                        DateTrashedLayout.IsVisible = true;

                        // TrashedDate is nullable and is treated as UTC, so it is cast and then
                        // converted to local time before formatting.
                        var dateTrashed = TimeZoneInfo.ConvertTimeFromUtc((DateTime)_vaultItem.TrashedDate, TimeZoneInfo.Local);
                        DateTrashedLabel.Text = dateTrashed.ToString(dateFormat);
                    }
                }

                // On a refresh, type, size, icon, upload date, preview and location keep the
                // values from the first render, even if the new item differs.
                if (!refresh)
                {
                    // The folder MIME type is shown as "Folder"; any other type is shown as its
                    // raw string.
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

                    var dateUploaded = TimeZoneInfo.ConvertTimeFromUtc(_vaultItem.CreatedDate, TimeZoneInfo.Local);
                    DateUploadedLabel.Text = dateUploaded.ToString(dateFormat);

                    if (_vaultItem.HasThumbnail)
                    {
                        // Larger previews load only on tap. A 6 MB file (6,291,456 bytes, over the
                        // 5,242,880 limit) shows the tap layout, and on Android every item with a
                        // thumbnail does, whatever its size.
                        if (_vaultItem.FileSize > 5*1024*1024 || Device.RuntimePlatform == Device.Android)
                        {
                            TapToLoadLayout.IsVisible = true;
                            PreviewImage.IsVisible = false;
                        }
                        else
                        {
                            TapToLoadLayout.IsVisible = false;
                            PreviewImage.IsVisible = true;

                            // If the preview info was never fetched, the source becomes an empty
                            // string and no image loads.
                            PreviewImage.Source = _previewInfo?.PreviewUrl ?? String.Empty;
                        }
                    }
                    else
                    {
                        PreviewImage.IsVisible = false;
                        NoPreviewLayout.IsVisible = true;
                    }

                    LocationLabel.Text = _previewInfo?.ParentItemName ?? String.Empty;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return Task.CompletedTask;
        }

        protected override async void OnAppearing()
        {
            try
            {
                // The preview info is fetched first so that the render can use the preview URL and
                // parent name. That fetch catches its own errors, so rendering still runs when it
                // fails.
                await FetchPreviewInfoAsync();
                await this.UpdateDetailPageAsync();

                base.OnAppearing();
                // Each time the page appears, a handler is added for "UpdateLocalVaultItem" and it
                // is removed again in OnDisappearing.
                // The handler replaces _vaultItem with the item carried by the message and
                // re-renders.
                MessagingCenter.Subscribe<Application, VaultItem>(this, "UpdateLocalVaultItem", async (sender, vaultItem) =>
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
                // Removing the subscription here keeps the next OnAppearing from adding a second
                // handler for the same message.
                MessagingCenter.Unsubscribe<Application, VaultItem>(this, "UpdateLocalVaultItem");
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
                // Any image load still in progress is cancelled and the source cleared before the
                // popup is closed.
                PreviewImage.Cancel();

                PreviewImage.Source = "";
                await PopupNavigation.Instance.PopAsync();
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
                // The API is called only when there is internet access; offline, the preview
                // layouts are hidden and an alert is shown.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var previewInfoResult = await _vaultApiService.GetVaultItemPreviewInfoAsync(_vaultItem.ItemID);

                    // On a failed result, the user is alerted and _previewInfo keeps its previous
                    // value, which is null on the first fetch.
                    if (!previewInfoResult.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve preview.");
                        return;
                    }

                    _previewInfo = previewInfoResult.Value;
                }
                else
                {
                    PreviewImage.IsVisible = false;
                    TapToLoadLayout.IsVisible = false;
                    NoPreviewLayout.IsVisible = true;

                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.");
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
                await ShowPopupPageAsync(new ItemOptionsPopover(_vaultItem, true));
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
                // Loading on demand still requires an internet connection. It reuses the URL
                // fetched when the page appeared and requests it again only if that fetch failed.
                if (_vaultItem.HasThumbnail)
                {
                    if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                    {
                        if (_previewInfo == null)
                            await FetchPreviewInfoAsync();
                        // If the retried fetch also failed, the tap layout stays visible so the
                        // user can tap again.
                        if (_previewInfo == null)
                            return;
                        TapToLoadLayout.IsVisible = false;
                        PreviewImage.IsVisible = true;

                        PreviewImage.Source = _previewInfo?.PreviewUrl ?? String.Empty;
                    }
                    else
                    {
                        await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Used by the message subscription: it stores the new item and then does a refresh render,
        /// not a full one.
        /// </summary>
        public async Task UpdateLocalVaultItem(object sender, VaultItem vaultItem)
        {
            try
            {
                _vaultItem = vaultItem;

                await this.UpdateDetailPageAsync(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PreviewImage_Error(object sender, FFImageLoading.Forms.CachedImageEvents.ErrorEventArgs e)
        {
            try
            {
                // On a load error the tap layout returns, so a tap goes through
                // LoadTapGestureRecognizer_Tapped, which reuses the stored preview URL.
                PreviewImage.IsVisible = false;
                TapToLoadLayout.IsVisible = true;

                TapToLoadLabel.Text = "Error loading preview. Tap to try again.";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
