/*
 * Shows a short-lived popup with a message, an optional icon and an optional action button, and
 * removes itself after a delay. Each constructor starts a background task that sleeps for the
 * time-to-live in milliseconds and then removes the page on the main thread. Pressing the action
 * button either awaits a supplied callback or sends a MessagingCenter message carrying the event
 * name and an item ID, and then removes the popup. The callback and the event name are
 * alternatives, and the click handler checks the event name first.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToastPopup : PopupPage
    {
        /// <summary>
        /// Milliseconds the popup stays before it removes itself; the constructors default it to
        /// 5000.
        /// </summary>
        private int TimeToLive { get; set; }

        private string ActionEventName { get; set; }

        private int? ActionEventItemID { get; set; }

        private Func<Task> ActionAsync { get; set; }

        /// <summary>
        /// Message-based form: the action button appears only when actionText is non-null, and a
        /// click sends actionEventName instead of running a callback.
        /// </summary>
        public ToastPopup(string message, string actionText = null, string iconSource = null, string actionEventName = null, int? actionEventItemID = null, int timeToLive = 5000)
        {
            InitializeComponent();

            this.TimeToLive = timeToLive;
            if (actionText != null)
            {
                this.ActionButton.IsVisible = true;
                this.ActionButton.Text = actionText;
            }

            if (actionEventName != null)
            {
                this.ActionEventName = actionEventName;
            }

            if (iconSource != null)
            {
                this.ToastMessageIcon.Source = iconSource;
                this.ToastMessageIcon.IsVisible = true;
            }
            this.ActionEventItemID = actionEventItemID;
            this.ToastMessageLabel.Text = message;
            // The dismissal timer starts at construction, not when the page appears, so the
            // countdown runs even before the popup is pushed.
            _ = Task.Run(AutomaticDismiss);
        }

        /// <summary>
        /// Callback form: the button and icon are always made visible here, and ActionEventName
        /// stays unset, so a click awaits actionAsync.
        /// </summary>
        public ToastPopup(string message, string actionText, string iconSource, Func<Task> actionAsync, int? actionEventItemID = null,  int timeToLive = 5000)
        {
            InitializeComponent();

            this.ToastMessageLabel.Text = message;

            this.ActionButton.IsVisible = true;
            this.ActionButton.Text = actionText;

            this.TimeToLive = timeToLive;
            this.ActionAsync = actionAsync;

            this.ToastMessageIcon.Source = iconSource;
            this.ToastMessageIcon.IsVisible = true;
            this.ActionEventItemID = actionEventItemID;

            _ = Task.Run(AutomaticDismiss);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async Task AutomaticDismiss()
        {
            try
            {
                // Holds a pool thread for the whole lifetime; a value of 0 removes the popup at
                // once.
                System.Threading.Thread.Sleep(this.TimeToLive);
                // Removal is marshalled to the UI thread, and any exception from it is swallowed.
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () => await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this));
            }
            catch (Exception )
            {
            }
        }

        private async void ActionButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(this.ActionEventName))
                {
                    await this.ActionAsync();

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
                else
                {
                    // A missing item ID is sent as 0, so subscribers cannot tell it apart from an
                    // actual ID of 0.
                    if (this.ActionEventItemID != null)
                    {
                        MessagingCenter.Send<Application, int>(Application.Current, this.ActionEventName, this.ActionEventItemID.Value);

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                    }
                    else
                    {
                        MessagingCenter.Send<Application, int>(Application.Current, this.ActionEventName, 0);

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the callback, the message send or the removal go to RaygunHelper
                // rather than escaping the async void handler.
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
