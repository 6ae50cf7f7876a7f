/*
 * A message list cell that, when tapped, offers an action sheet whose one option copies the cell's
 * message text to the clipboard and confirms with a "Copied" toast.
 */
using Acr.UserDialogs;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;


namespace JaltaRix.PririLio.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LeftMessageTemplate : ViewCell
	{
		public LeftMessageTemplate()
		{
			InitializeComponent();
		}

		private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
			// Cancel only closes the sheet; the copy option starts CopyToClipboard without waiting
			// for it.
			ActionSheetConfig config = new ActionSheetConfig()
                                .SetTitle("Message Options")
                                .SetCancel("Cancel")
                                .Add("Copy Message Text", () => CopyToClipboard());
                                
			UserDialogs.Instance.ActionSheet(config);
		}

        async void CopyToClipboard()
		{
			// The toast is built only after this write finishes, so "Copied" follows the clipboard
			// update.
			await Clipboard.SetTextAsync(lblMessage.Text);

			var toastConfig = new ToastConfig("Copied")
			{
				Icon = "check.png",
				Position = ToastPosition.Top,
				MessageTextColor = System.Drawing.Color.White,
				BackgroundColor = System.Drawing.Color.LightGreen
			};

			UserDialogs.Instance.Toast(toastConfig);
		}

		private void EmptyTapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
        }
	}
}
