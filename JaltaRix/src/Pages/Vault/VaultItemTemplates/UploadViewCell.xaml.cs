/*
 * Shows one pending vault upload in a list. On first appearance it subscribes to progress messages
 * keyed by the upload's Guid and sets an icon from the file name. Each progress message animates
 * the bar, marks completion once at 100 and broadcasts "UploadComplete", and restores the pause
 * control while the shared upload manager is running. Tap handlers pause or resume that shared
 * queue, or remove this upload, erasing the in-flight transfer first when it is this file.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Models.Vault;
using JaltaRix.Models.Vault.Helpers;
using ALRITRA.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault.VaultItemTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadViewCell : ViewCell
    {
        /// <summary>
        /// Makes the check icon and the "UploadComplete" broadcast happen once, even if 100 is
        /// reported again.
        /// </summary>
        private bool _uploadComplete;

        /// <summary>
        /// A cell can appear many times as the list scrolls, so this keeps it from subscribing more
        /// than once.
        /// </summary>
        private bool _onAppearingComplete;

        public UploadViewCell()
        {
            InitializeComponent();            
        }  
        
        protected override void OnAppearing()
        {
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
                // A null or wrongly typed BindingContext throws here and is reported by the catch
                // instead of escaping.
                var uploadData = (TPTempVaultUpload)BindingContext;
                MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(Application.Current, uploadData.Guid, async (Xamarin.Forms.Application sender, int progress) =>
                {
                    await UpdateUploadProgressAsync(sender, progress);
                });

                UploadFileIcon.Source = VaultItemIconConverter.GetIconForFileName(uploadData.FileName);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task UpdateUploadProgressAsync(object sender, int progress)
        {
            // The first 100 sets the check; a later 100 falls through to the else branch.
            if(progress == 100 && !_uploadComplete)
            {
                _uploadComplete = true;
                PauseIcon.Source = "v_check.png";
                MessagingCenter.Send(Application.Current, "UploadComplete", true);
            }
            else
            {
                UploadFileNameLabel.TextColor = Color.FromHex("#1E1E1E");
            }
              
            // A chunk already on its way when the queue is paused still reports progress, so the
            // running state comes back only while the queue runs.
            if (!App.VaultUploadManager.Stopped)
            {
                RemoveUploadLayout.IsVisible = false;
                ResumeUploadLayout.IsVisible = false;
                PauseUploadLayout.IsVisible = true;
            }
           
            // A progress of 45 becomes 0.45, animated linearly over 100 ms.
            var progressIncrement = progress / 100.0;
            await ProgressBar.ProgressTo(progressIncrement, 100, Easing.Linear);
        }
        
        private void PauseTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            var uploadData = (TPTempVaultUpload)BindingContext;
            // Pausing stops the whole shared queue, not only this item.
            App.VaultUploadManager.PauseQueue();
            
            PauseUploadLayout.IsVisible = false;
            ResumeUploadLayout.IsVisible = true;
            RemoveUploadLayout.IsVisible = true;
        }

        private async void ResumeTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            var uploadData = (TPTempVaultUpload)BindingContext;
            // The layouts are not switched here; the pause control returns when the next progress
            // message arrives while the manager is not stopped.
            await App.VaultUploadManager.ResumeQueue();
        }
      
        private void RemoveTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            var uploadData = (TPTempVaultUpload)BindingContext;
            
            // The transfer is erased only when this file is the one in flight; the temp file and
            // the manager's list are cleared either way.
            if(App.VaultUploadManager.IsFileBeingUploaded(uploadData))
            {
                App.VaultUploadManager.EraseCurrentVaultUpload();
            }

            TPTempVaultUploadHelper.RemoveTempLocalFileByGuid(uploadData.Guid);

            App.VaultUploadManager.UpdateTempLocalFiles();
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
        }
    }
}
