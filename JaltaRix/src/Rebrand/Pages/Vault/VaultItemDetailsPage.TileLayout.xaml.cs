/*
 * Fills the vault item details tile layout from `_vaultItem` and `_previewInfo`: the header title
 * and favorite icon, the description, the location, the removed date, and on the first pass the
 * type, size, created date and preview area. Passing `refresh` as true skips the fields that are
 * set once and calls `UpdatePageTitle` instead. A deleted item closes the page rather than being
 * shown. Any exception is reported through `RaygunHelper` and not rethrown.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using JaltaRix.Models.Vault.Helpers;
using Telerik.XamarinForms.Input;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace JaltaRix.Rebrand.Pages.Vault
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultItemDetailsPage : BaseSubPage
    {
        private async Task SetupTileLayout(bool refresh)
        {
	        try
	        {
	            // Returning right after the pop keeps the rest of the method from writing to a
	            // page that is being left.
	            if (this._vaultItem.IsDeleted)
	            {
	                await this.PopPageAsync();

		            return;
	            }

                this.VaultItemActions.IsVisible = !this._vaultItem.IsTrashed;

                this.PageHeader.Title = this._vaultItem.Name;
	            // A starred item always shows the active icon, even when trashed; a trashed item
	            // that is not starred gets an empty resource, so no favorite action is offered.
	            this.PageHeader.ActionItem1ResourceId = this._vaultItem.IsStarred
		            ? "icons-fontawesome-gray-favorite-active.svg"
		            : this._vaultItem.IsTrashed
			            ? string.Empty
			            : "icons-fontawesome-gray-favorite.svg";

                // Null and empty descriptions are treated alike: placeholder text is shown, and
                // the next statement makes it gray instead of charcoal.
                this.labelFileDescription.Text = string.IsNullOrEmpty(this._vaultItem.Description)
		            ? AppResources.VaultItemDetailsNoDescription
		            : this._vaultItem.Description;
	            this.labelFileDescription.TextColor = string.IsNullOrEmpty(this._vaultItem.Description)
		            ? (Color)Application.Current.Resources["NeutralsMediumGray"]
		            : (Color)Application.Current.Resources["NeutralsCharcoal"];
	            this.labelFileLocation.Text = this._previewInfo?.ParentItemName ?? string.Empty;

	            // The quoted 'at' is a literal in the format string, so the result is the
	            // culture's short date followed by "at" and a 12-hour time with AM/PM.
	            var dateFormat = $"{CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern} 'at' h:mm tt";

	            // The removed-date label's text is set only when this condition holds, so any
	            // older text stays hidden otherwise.
	            this.DateRemovedLayout.IsVisible = this._vaultItem.IsTrashed && this._vaultItem.TrashedDate.HasValue;

	            if (this._vaultItem.IsTrashed)
	            {
		            if (this._vaultItem.TrashedDate.HasValue)
		            {
			            // Stored dates are treated as UTC and converted to the device's local zone
			            // before formatting.
			            var formattedRemovedDate = TimeZoneInfo.ConvertTimeFromUtc(this._vaultItem.TrashedDate.Value, TimeZoneInfo.Local);
			            this.labelFileDateRemoved.Text = formattedRemovedDate.ToString(dateFormat);
		            }
	            }

	            if (!refresh)
	            {
		            // Folders get the localized folder label, and files show their MIME type.
		            this.labelFileType.Text = this._vaultItem.IsFolder ? AppResources.VaultItemDetailsFolderType : this._vaultItem.MimeType;

		            string formattedFileSize =
			            TPLocalVaultFileHelper.ReadableFileSize(this._vaultItem.FileSize);
		            var formattedCreatedDate = TimeZoneInfo.ConvertTimeFromUtc(this._vaultItem.CreatedDate, TimeZoneInfo.Local);
		            var createdDateString = formattedCreatedDate.ToString(dateFormat);

		            this.labelFileDetails.Text =
			            $"{formattedFileSize}, uploaded on {createdDateString}";

                    this.labelFileDate.Text = createdDateString;

		            if (this._vaultItem.HasThumbnail)
		            {
			            // On Android, or above this size limit, the image is not loaded
			            // automatically; a placeholder with a tap-to-load prompt is shown instead.
			            if (this._vaultItem.FileSize > 5242880 || Device.RuntimePlatform == Device.Android)
			            {
				            this.TapToLoadLayout.IsVisible = true;
				            this.PreviewPlaceholderLayout.IsVisible = true;
				            this.PreviewImage.IsVisible = false;
			            }
			            else
			            {
				            this.PreviewPlaceholderLayout.IsVisible = false;
				            this.PreviewImage.IsVisible = true;

				            // A missing `_previewInfo` yields an empty source rather than a null
				            // one.
				            this.PreviewImage.Source = this._previewInfo?.PreviewUrl ?? string.Empty;
			            }
		            }
		            else
		            {
			            this.TapToLoadLayout.IsVisible = false;
			            this.PreviewImage.IsVisible = false;
			            this.NoPreviewLayout.IsVisible = true;
			            this.PreviewPlaceholderLayout.IsVisible = true;
		            }
	            }
	            else
	            {
		            this.UpdatePageTitle();
	            }
            }
	        catch (Exception ex)
	        {
		        // Errors are only reported, so a failure can leave the layout partly filled.
		        RaygunHelper.SendInBackground(ex);
	        }
        }
    }
}
