/*
 * Shows one pending vault upload as a list cell and keeps it in step with the shared upload
 * manager. While the cell is on screen it listens for MessagingCenter messages keyed by the
 * upload's Guid, each carrying an integer percent, and stops listening when it disappears. Each
 * message updates the icon, the label colour, the action buttons and the progress bar. Taps pause
 * or resume the whole queue through App.VaultUploadManager, or remove this upload.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Models.Vault.Helpers;

namespace JaltaRix.Views.Vault
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UploadViewCell : ViewCell
	{

		/// <summary>
		/// Keeps the key used to subscribe, so unsubscribing uses that key even if BindingContext
		/// changes; null means no subscription is active.
		/// </summary>
		private string subscribedGuid;

		public UploadViewCell ()
		{
			InitializeComponent ();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// The cell expects a TPTempVaultUpload as its binding context.
			var tempVaultUpload = (TPTempVaultUpload)BindingContext;
			subscribedGuid = tempVaultUpload.Guid;
			MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(this, tempVaultUpload.Guid, (sender, arg) =>
			{
				UpdateUploadProgress(sender, arg);
			});

			UploadFileIcon.Source = VaultItemIconConverter.GetIconForFileName(tempVaultUpload.FileName);
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			// Skips unsubscribing if OnAppearing never subscribed, and clearing the field stops a
			// second unsubscribe.
			if (subscribedGuid != null)
			{
				MessagingCenter.Unsubscribe<Xamarin.Forms.Application, int>(this, subscribedGuid);
				subscribedGuid = null;
			}
		}

		public void UpdateUploadProgress(object sender, int progress)
		{
			// Only exactly 100 swaps in the check icon; every other value just recolours the file
			// name.
			if (progress == 100)
			{
				this.PauseIcon.Source = "v_check.png";
			} else {
				this.UploadFileNameLabel.TextColor = Color.FromHex("#1E1E1E");
			}
            // The action buttons swap back only while the queue runs, so a progress message that
            // comes after a pause leaves the paused state showing, and one after a resume ends it.
            if (!App.VaultUploadManager.Stopped)
            {
                this.RemoveUploadLayout.IsVisible = false;
                this.ResumeUploadLayout.IsVisible = false;
                this.PauseUploadLayout.IsVisible = true;
            }
            // Progress is a percent, so 45 becomes 0.45, animated linearly over 100 ms.
            double percent = ((double)progress) / 100;
			ProgressBar.ProgressTo(percent, 100, Easing.Linear);
		}

		private void PauseTapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			var tempVaultUpload = (TPTempVaultUpload)BindingContext;

			App.VaultUploadManager.PauseQueue();

			this.PauseUploadLayout.IsVisible = false;
            this.ResumeUploadLayout.IsVisible = true;
            this.RemoveUploadLayout.IsVisible = true;
        }

		private async void ResumeTapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			var tempVaultUpload = (TPTempVaultUpload)BindingContext;

			await App.VaultUploadManager.ResumeQueue();
		}

        private void RemoveTapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			TPTempVaultUpload tpTempVaultUpload = (TPTempVaultUpload)BindingContext;
			// Erases the active upload first when it is this file, then drops its temporary entry
			// and refreshes the manager's list.
			if (App.VaultUploadManager.IsFileBeingUploaded(tpTempVaultUpload))
			{
				App.VaultUploadManager.EraseCurrentVaultUpload();
			}
			TPTempVaultUploadHelper.RemoveTempLocalFileByGuid(tpTempVaultUpload.Guid);
			App.VaultUploadManager.UpdateTempLocalFiles();
		}

		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{

		}
	}
}
