/*
 * A chat message cell that, when tapped, opens an action sheet whose one option copies the text of
 * lblMessage to the clipboard and then shows a "Copied" toast at the bottom of the screen.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace JaltaRix.PririLio.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightMessageTemplate : ViewCell
    {
        public RightMessageTemplate()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Choosing the option calls CopyToClipboard, which is async void, so nothing here
            // waits for it to finish.
            var actionConfig = new ActionSheetConfig()
                .SetTitle("Message Options")
                .SetCancel("Cancel")
                .Add("Copy Message Text", () => CopyToClipboard());
            UserDialogs.Instance.ActionSheet(actionConfig);
        }

        private async void CopyToClipboard()
        {
            // The toast is shown only after this write completes.
            await Clipboard.SetTextAsync(lblMessage.Text);
            var toastConfig = new ToastConfig("Copied");
            toastConfig.Icon = "check.png";
            toastConfig.Position = ToastPosition.Bottom;
            toastConfig.MessageTextColor = System.Drawing.Color.White;
            toastConfig.BackgroundColor = System.Drawing.Color.LightGreen;
            UserDialogs.Instance.Toast(toastConfig);
        }

        private void EmptyTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }
    }
}
