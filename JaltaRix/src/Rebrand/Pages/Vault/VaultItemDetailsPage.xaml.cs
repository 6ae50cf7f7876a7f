/*
 * Shows the details of one vault item. The constructor resolves the API service, builds the XAML
 * and an action sheet for the item, then starts InitPage. InitPage sets the title, fetches the
 * preview info and redraws the tiles, and only then swaps the loading view for the body. The
 * preview image stays hidden until the user taps to load it. Starring, trash, delete, restore,
 * download and share go to the shared VaultItemActionSheet, while edit and move open popovers
 * whose closing triggers a redraw.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FFImageLoading.Forms;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using ALRITRA.Core;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.Vault;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.Rebrand.Pages.Vault
{
    public partial class VaultItemDetailsPage : BaseSubPage
    {
        /// <summary>
        /// The item being shown, replaced when an update or move supplies a new one; the action
        /// sheet built from it in the constructor is not rebuilt when this field changes.
        /// </summary>
        VaultItem _vaultItem;
        VaultItemActionSheet _vaultActionSheet;

        /// <summary>
        /// Preview info from the API; null until a fetch succeeds, and the tap handler uses that
        /// null to decide whether to fetch again.
        /// </summary>
        VaultItemPreviewInfo _previewInfo;
        private readonly VaultApiService _vaultApiService;
        /// <summary>
        /// Set to true whenever UpdateLocalVaultItem or MoveLocalVaultItem replaces the item;
        /// nothing in this page reads it.
        /// </summary>
        public bool RefreshParent = false;
        public VaultItemDetailsPage(VaultItem vaultItem) : base(true, false)
        {
            this._vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

            InitializeComponent();

            this._vaultItem = vaultItem;
            this._vaultActionSheet = new VaultItemActionSheet(_vaultItem);
            this.AttachNavigation(this.PageHeader);
            
            // InitPage is async void, so the constructor returns before the fetch and redraw
            // finish; the loading view stays up until InitPage reaches its last step.
            InitPage();
        }

        protected override async void InitPage()
        {
            this.UpdatePageTitle();

            await this.FetchPreviewInfoAsync();
            await this.UpdateDetailPageAsync();

            // The subscription is made only after the first fetch and redraw complete, so an
            // update message sent earlier is not handled by this page.
            MessagingCenter.Subscribe<Xamarin.Forms.Application, VaultItem>(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem", async (sender, vaultItem) =>
            {
                await this.UpdateLocalVaultItem(sender, vaultItem);
            });

            // Runs last, so the body appears only once the title, preview info and tiles are in
            // place.
            this.SetPageBodyLayoutVisible(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // InitPage is called only from the constructor, so once this runs the page stops
            // receiving the update message even if it is shown again.
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application, VaultItem>(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem");
        }

        async void SetPageBodyLayoutVisible(bool isVisible)
        {
            // Marshalled to the main thread because callers may resume after awaits off the UI
            // thread.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                this.PageBodyLayout.IsVisible = isVisible;
                this.LoadingView.IsVisible = !isVisible;
            });
        }

        async private void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await this.PopPageAsync();
        }

        void UpdatePageTitle()
        {
            this.labelFileTitle.Text = this._vaultItem.Name;
        }

        public async Task UpdateDetailPageAsync(bool refresh = false)
        {
            try
            {
                // Delegates: the body named views and a reload this page lacks; SetupTileLayout draws the fields.
                await this.SetupTileLayout(refresh);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task FetchPreviewInfoAsync()
        {
            try
            {
                // Offline, no request is made: the preview area switches to the no-preview layout
                // and the user is told to connect.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var result = await this._vaultApiService.GetVaultItemPreviewInfoAsync(this._vaultItem.ItemID);
                    // On a failed result the alert is shown and _previewInfo keeps its previous
                    // value, which is null on the first fetch.
                    if (!result.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve preview.", "OK");
                        return;
                    }

                    this._previewInfo = result.Value;
                }
                else
                {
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

        async void LoadTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Items without a thumbnail ignore the tap, so no request is made for them.
                if (!this._vaultItem.HasThumbnail)
                {
                    return;
                }

                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // Reuses preview info fetched by InitPage; fetches only when that attempt left
                    // it null.
                    if (this._previewInfo == null)
                        await this.FetchPreviewInfoAsync();
                    // Checked again because the fetch can fail; it has already shown its own
                    // alert, so this returns quietly and leaves the tap-to-load layout in place.
                    if (this._previewInfo == null)
                        return;
                    this.TapToLoadLayout.IsVisible = false;
                    this.PreviewPlaceholderLayout.IsVisible = false;
                    this.PreviewImage.IsVisible = true;
                    // A null URL becomes an empty source, so the image shows nothing rather than
                    // receiving null.
                    this.PreviewImage.Source = this._previewInfo.PreviewUrl ?? string.Empty;
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task UpdateLocalVaultItem(object sender, VaultItem vaultItem)
        {
            try
            {
                this.RefreshParent = true;
                this._vaultItem = vaultItem;
                // Called from the update message with refresh set, unlike MoveLocalVaultItem,
                // which redraws without it.
                await this.UpdateDetailPageAsync(refresh: true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task MoveLocalVaultItem(object sender, VaultItem vaultItem)
        {
            try
            {
                this.RefreshParent = true;
                this._vaultItem = vaultItem;
                await this.UpdateDetailPageAsync(refresh: false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void PageHeader_FavoriteIconTapped(object sender, EventArgs e)
        {
            await this._vaultActionSheet.ToggleVaultItemStarAsync();
        }

        void PageHeader_OptionsIconTapped(object sender, EventArgs e)
        {
            // Trashed items offer only restore and permanent delete; other items offer edit, move
            // and move-to-trash.
            if (this._vaultItem.IsTrashed)
            {
                var config = new ActionSheetConfig()
                    .SetCancel(AppResources.CommonCancelText, null, null)
                    .Add(AppResources.VaultItemActionSheetRestore, () => RestoreVaultItem(), null)
                    .SetDestructive(AppResources.VaultItemDetailsOptionsDelete, () => this.DeletePermanently(), null);

                UserDialogs.Instance.ActionSheet(config);
            }
            else
            {
                var config = new ActionSheetConfig()
                    .SetCancel(AppResources.CommonCancelText, null, null)
                    .Add(AppResources.VaultItemDetailsOptionsEditDetails, async () => await this.OpenEditDetails(), null)
                    .Add(AppResources.VaultItemActionSheetMoveFile, () => this.OpenMoveItem(), null)
                    .SetDestructive(AppResources.VaultItemDetailsOptionsMoveToTrash, () => this.MoveToTrash(), null);

                UserDialogs.Instance.ActionSheet(config);
            }
        }

        async void OpenMoveItem()
        {
            VaultMoveItemPopover vaultMoveItemPopover = new VaultMoveItemPopover(this._vaultItem);
            vaultMoveItemPopover.Disappearing += VaultMoveItemPopover_Disappearing;
            await this.ShowPopupPageAsync(vaultMoveItemPopover);
        }

        private async void VaultMoveItemPopover_Disappearing(object sender, EventArgs e)
        {
            // Only a completed move re-fetches preview info and redraws; a cancelled popover
            // leaves the page as it is.
            if ((sender as VaultMoveItemPopover).MoveSuccessful)
            {
                await this.FetchPreviewInfoAsync();
                await this.UpdateDetailPageAsync(refresh: true);
            }
        }

        async void MoveToTrash()
        {
            await this._vaultActionSheet.Trash_ClickedAsync();
        }

        async void DeletePermanently()
        {
            await this._vaultActionSheet.DeleteButton_ClickedAsync();
        }

        async void RestoreVaultItem()
        {
            await this._vaultActionSheet.RestoreButton_ClickedAsync();
        }

        async Task OpenEditDetails()
        {
            EditVaultItemPopover popover = new EditVaultItemPopover(this._vaultItem);
            popover.Disappearing += EditDetailsPopover_Disappearing;
            await this.ShowPopupPageAsync(popover);
        }

        async void EditDetailsPopover_Disappearing(object sender, System.EventArgs e)
        {
            // Redraws whenever the edit popover closes, whether or not anything was saved.
            await this.UpdateDetailPageAsync(refresh: true);
        }

        void PreviewImage_Error(object sender, CachedImageEvents.ErrorEventArgs e)
        {
            try
            {
                // On a load failure the image is hidden and the tap-to-load prompt returns with
                // error text, so tapping again retries the load.
                this.PreviewImage.IsVisible = false;
                this.PreviewPlaceholderLayout.IsVisible = true;

                this.NoPreviewLayout.IsVisible = false;
                this.TapToLoadLayout.IsVisible = true;
                this.TapToLoadLabel.Text = AppResources.VaultItemDetailsPreviewImageError;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void DownloadButtonTapped(object sender, EventArgs e)
        {
            await this._vaultActionSheet.Download_ClickedAsync();
        }

        void ShareButtonTapped(object sender, EventArgs e)
        {
            this._vaultActionSheet.Share_Clicked();
        }

        void ExpandButtonTapped(object sender, EventArgs e)
        {

        }
    }
}
