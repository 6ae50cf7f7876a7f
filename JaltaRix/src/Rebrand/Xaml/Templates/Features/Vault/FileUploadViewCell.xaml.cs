/*
 * Shows one pending vault upload as a list cell. On first appearance it subscribes to progress
 * messages keyed by the upload's Guid and sets the file icon. Each progress message updates the
 * label and bar. At 100 it swaps the cancel icon for a done icon, shows a toast and sends
 * "UploadComplete" once. Tapping remove deletes the upload's temp record and refreshes the list.
 */
using System;
using JaltaRix.Models.Vault;
using JaltaRix.Models.Vault.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileUploadViewCell : ViewCell
    {

		/// <summary>
		/// Guards the completion branch so the toast and "UploadComplete" message fire once, even
		/// if 100 arrives more than once.
		/// </summary>
		bool _uploadComplete = false;
        bool _onAppearingComplete = false;

        public FileUploadViewCell()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // A cell can appear many times while scrolling; this flag keeps the subscription and
            // icon setup to one run per cell.
            if (!_onAppearingComplete)
            {
                UpdateCell();
                _onAppearingComplete = true;
            }

            base.OnAppearing();
        }

        private void UpdateCell()
        {
            try
            {
                // If BindingContext is not a TPTempVaultUpload, the cast throws, the error is
                // reported, and the cell never gets a subscription.
                var vaultUpload = (TPTempVaultUpload)BindingContext;

                MessagingCenter.Subscribe<Application, int>
                    (Application.Current, vaultUpload.Guid, (sender, progress) =>
                    {
                        UpdateUploadProgressAsync(sender, progress);
                    });

                var iconText = VaultItemSVGIconConverter.GetIconForFileName(vaultUpload.FileName);
                UploadFileIcon.ResourceId = iconText;
                var isPdfIcon = iconText == "icons-fa-dark-gradient-file.svg" || iconText == "icons-fa-dark-gradient-pdf.svg";
                // These two icon files get width 17, and every other icon gets 19.
                UploadFileIcon.WidthRequest = isPdfIcon ? 17 : 19;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async void UpdateUploadProgressAsync(object sender, int progress)
        {
			if (progress == 100 && !_uploadComplete) 
			{
				_uploadComplete = true;

                VaultUploadItemCancelIcon.IsVisible = false;
                VaultUploadCompleteIcon.IsVisible = true;
                await Rebrand.Xaml.Components.ToastBar.ShowAsync(Resx.AppResources.VaultFileUploadComplete, 3 * 1000);
                MessagingCenter.Send(Application.Current, "UploadComplete", true);
			}
            
            lblUploadProgress.Text = progress.ToString() + "%";
            // A progress of 45 becomes 0.45, which the bar animates to linearly over 100 ms.
            double calculatedProgress = progress / 100.0;
            await UploadProgressBar.ProgressTo(calculatedProgress, 100, Easing.Linear);
        }

        void RemoveTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            var vaultUpload = (TPTempVaultUpload)BindingContext;

            if (App.VaultUploadManager.IsFileBeingUploaded(vaultUpload))
            {
                App.VaultUploadManager.EraseCurrentVaultUpload();
            }

            TPTempVaultUploadHelper.RemoveTempLocalFileByGuid(vaultUpload.Guid);
            App.VaultUploadManager.UpdateTempLocalFiles();
        }
    }
}
