/*
 * Shows a short-lived popup banner with a message, coloured from application resources, and
 * removes it after a delay or when the user taps it. ShowAsync picks a constructor: with no event
 * name it uses the warning and position variant, and otherwise the action variant. It pushes the
 * popup onto the popup navigation stack and starts a detached delay that later removes it. The
 * close icon and the action tap can remove it earlier. Errors are reported in the background
 * rather than thrown.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToastBar : Rg.Plugins.Popup.Pages.PopupPage
    {
        int TimeToLive { get; set; }
        string ActionEventName { get; set; }
        Func<Task> ActionAsync { get; set; }

        public ToastBar(string message, bool isWarning = false, bool isOnTop = true)
        {
            InitializeComponent();

            // At the bottom, the frame anchors to the page end and the close icon is hidden.
            if (!isOnTop)
            {
                this.ToastFrame.VerticalOptions = LayoutOptions.End;
                this.CloseToastImage.IsVisible = false;
            }

            Application.Current.Resources.TryGetValue("SecondaryLightBlue", out var defaultColor);
            Application.Current.Resources.TryGetValue("NotificationNotifyColor", out var notifyColor);

            // Both resource keys must hold Color values, because the cast throws on a missing or
            // different value.
            this.ToastFrame.BackgroundColor = isWarning ? (Color)notifyColor : (Color)defaultColor;

            ToastBarLbl.Text = message;
        }

        public ToastBar(string message, string actionEventName = null)
        {
            InitializeComponent();

            Application.Current.Resources.TryGetValue("SecondaryLightBlue", out var defaultColor);
            Application.Current.Resources.TryGetValue("NotificationNotifyColor", out var notifyColor);

            this.ToastFrame.BackgroundColor = (Color)defaultColor; 
            ToastBarLbl.Text = message;

            // The name is kept only when given, so ToastAction_Clicked can later broadcast it.
            if (actionEventName != null)
            {
                ActionEventName = actionEventName;
            }

            ToastBarLbl.Text = message;
        }

        private async void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                await ClosePopupSafely(this);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ToastAction_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(ActionEventName))
                {
                    // Broadcasts with Application.Current as sender and 0 as argument, then closes
                    // the popup; with no stored name a tap does nothing.
                    MessagingCenter.Send(Application.Current, ActionEventName, 0);
                    await ClosePopupSafely(this);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public static async Task ShowAsync(string message, int millisecondsDuration = 3000, bool isWarning = false, bool isOnTop = true, string actionEventName = "")
        {
            try
            {
                ToastBar toastPopup = string.IsNullOrEmpty(actionEventName) ? new ToastBar(message, isWarning, isOnTop) : new ToastBar(message, actionEventName);
                await PopupNavigation.Instance.PushAsync(toastPopup);
                // Not awaited, so ShowAsync returns once the popup is shown; by default removal
                // follows 3000 ms later.
                _ = Task.Delay(millisecondsDuration).ContinueWith(async _ =>
                {
                    await ClosePopupSafely(toastPopup);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shared by the timer and both taps; removal exceptions go to RaygunHelper instead of the
        /// caller.
        /// </summary>
        private static async Task ClosePopupSafely(PopupPage page)
        {
            try
            {
                await PopupNavigation.Instance?.RemovePageAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
