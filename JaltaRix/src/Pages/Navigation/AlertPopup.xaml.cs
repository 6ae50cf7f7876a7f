/*
 * Shows a titled message with a single confirm button. Confirming closes the popup and then runs
 * the caller's action, while tapping the close area only closes it. Both handlers catch every
 * exception and pass it to RaygunHelper, because nothing awaits an async void handler.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using JaltaRix.Controls.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertPopup : BasePopupPage
    {
        Action ConfirmAction { get; set; }
        Func<Task> ConfirmFunc { get; set; }

        public AlertPopup(string title, string description, Action confirmAction, string confirmText = "Ok")
        {
            InitializeComponent();

            AlertTitle.Text = title;
            AlertDescription.Text = description;
            AlertConfirmButton.Text = confirmText;
            // A null action is allowed, and the confirm button then only closes the popup.
            ConfirmAction = confirmAction;
        }

        // event handlers
        async void AlertConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The close is awaited before the action runs, so any popup the action opens
                // starts after this one is gone.
                await ClosePopup();
                ConfirmAction?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void CloseTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await ClosePopup();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
