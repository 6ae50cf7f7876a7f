/*
 * Shows download progress as a popup toast, starting with a spinner and switching to success or
 * failure colours and text when a "DownloadCompleteToast" message arrives through MessagingCenter.
 * ShowDownloadStartedAsync builds the toast, subscribes it to that message and pushes it. The
 * handler either updates this toast and removes it after three seconds or, if the user already
 * closed it, pushes a new toast in completed state through ReopenToastBarInCompletedState. After
 * the first completion message the subscription is dropped. In completed state the label becomes
 * tappable and sends the stored action event name.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;

using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Resx;

using ALRITRA.Core.Mobile;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadToastBar
    {
        /// <summary>
        /// Set by the close icon; the completion handler reads it to choose between updating this
        /// toast and opening a new one.
        /// </summary>
        private bool UserHasClosed { get; set; }

        private string ActionEventName { get; set; }

        /// <summary>
        /// Guards Unsubscribe so it only runs while a subscription made by this toast is active.
        /// </summary>
        private bool EventSubscribed { get; set; }

        public DownloadToastBar(string message, string actionEventName = null)
        {
            InitializeComponent();

            // set theme and message based on parameters
            Application.Current.Resources.TryGetValue("SecondaryLightBlue", out var successColor);
            ToastFrame.BackgroundColor = (Color)successColor;
            ToastBarLbl.Text = message;

            // When no name is given, ActionEventName stays null, so ToastAction_Clicked sends
            // nothing.
            if (actionEventName != null)
            {
                ActionEventName = actionEventName;
            }

            SetDownloadingState();
        }

        private async void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                UserHasClosed = true;

                await ClosePopupSafely(this);
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private void ToastAction_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(ActionEventName))
                {
                    // Sender is Application.Current and the payload is always 0, so subscribers
                    // must register for the Application and int pair under this name.
                    MessagingCenter.Send<Application, int>(Application.Current, ActionEventName, 0);
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private void SetDownloadingState()
        {
            DownloadingIndicator.IsVisible = true;
            DownloadCompleteIcon.IsVisible = false;
        }

        public void SetCompletedState(bool success)
        {
            try
            {
                // UI changes are dispatched to the main thread, so this can be called from any
                // thread, such as the completion message handler.
                Device.BeginInvokeOnMainThread(() =>
                {
                    DownloadingIndicator.IsVisible = false;
                    DownloadCompleteIcon.IsVisible = success;
                    NavgiteToFilesIcon.IsVisible = success;

                    // The label gets its tap handler only here, so taps during the downloading
                    // state do nothing.
                    TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
                    gestureRecognizer.Tapped += ToastAction_Clicked;
                    ToastBarLbl.GestureRecognizers.Add(gestureRecognizer);


                    // set theme and message
                    Application.Current.Resources.TryGetValue("SecondaryLightBlue", out var successColor);
                    Application.Current.Resources.TryGetValue("NotificationNotifyColor", out var failedColor);
                    // For example, success true gives the SecondaryLightBlue background and false
                    // gives NotificationNotifyColor.
                    ToastFrame.BackgroundColor = success ? (Color)successColor : (Color)failedColor;

                    ToastBarLbl.Text = success ? AppResources.DownloadToastBarDownloadSuccess : AppResources.DownloadToastBarDownloadFailed;
                });

            }
            catch (Exception e)
            {
                e.SendInBackground();
            }
        }

        private void SubscribeToDownloadCompletedEvent(PopupPage page)
        {
            // Senders must send an Application and bool pair under "DownloadCompleteToast"; the
            // bool becomes success.
            MessagingCenter.Subscribe<Application, bool>(Application.Current, "DownloadCompleteToast", async (sender, success) =>
            {
                try
                {
                    if (UserHasClosed)
                    {
                        // The downloading text passed here is replaced at once by
                        // SetCompletedState, and the new toast's label sends "NavigateToFilesApp"
                        // when tapped.
                        await ReopenToastBarInCompletedState(success, message: AppResources.DownloadToastBarDownloading, actionEventName: "NavigateToFilesApp");
                    }
                    else
                    {
                        SetCompletedState(success);
                        // The removal is started without awaiting, so the handler returns at once
                        // and the toast closes about three seconds later.
                        _ = Task.Delay(3000).ContinueWith(async _ =>
                        {
                            await ClosePopupSafely(page); 
                        });
                    }

                    // Removing the subscription after the first message means later completion
                    // messages leave this toast alone.
                    UnsubscribeToDownloadCompletedEvent();
                }
                catch (Exception error)
                {
                    error.SendInBackground();
                }
            });
            EventSubscribed = true;
        }

        private void UnsubscribeToDownloadCompletedEvent()
        {
            if (EventSubscribed)
            {
                MessagingCenter.Unsubscribe<Application, bool>(Application.Current, "DownloadCompleteToast");
                EventSubscribed = false;
            }
        }

        public static async Task ReopenToastBarInCompletedState(bool success, string message = "", string actionEventName = "")
        {
            try
            {
                // An empty name uses the one-argument constructor, which leaves ActionEventName
                // null.
                var toastPopup = string.IsNullOrEmpty(actionEventName)
                                  ? new DownloadToastBar(message)
                                  : new DownloadToastBar(message, actionEventName: actionEventName);

                toastPopup.SetCompletedState(success);

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(toastPopup, true);

                _ = Task.Delay(3000).ContinueWith(async _ =>
                {
                     await ClosePopupSafely(toastPopup); 
                });
            }
            catch (Exception e)
            {
                e.SendInBackground();
            }
        }

        public static async Task ShowDownloadStartedAsync(string message = "", string actionEventName = "")
        { 
            try
            {
                message = string.IsNullOrEmpty(message) ? AppResources.DownloadToastBarDownloading : message;
                var toastPopup = string.IsNullOrEmpty(actionEventName)
                                   ? new DownloadToastBar(message)
                                   : new DownloadToastBar(message, actionEventName);

                // Subscribing before the awaited push means a completion message sent while the
                // push is in progress still reaches this toast.
                toastPopup.SubscribeToDownloadCompletedEvent(toastPopup);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(toastPopup, true);
            }
            catch (Exception e)
            { 
                e.SendInBackground();
            } 
        }
        private static async Task ClosePopupSafely(PopupPage page)
        {
            try
            {
                // Any exception from removal is reported and not rethrown, so the timed closes and
                // the close button never see a failure.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance?.RemovePageAsync(page, true);
            }
            catch (Exception e)
            {
                e.SendInBackground();
            }
        }
    }
}
