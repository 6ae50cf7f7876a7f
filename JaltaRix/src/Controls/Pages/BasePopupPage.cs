/*
 * Base for popup pages that dims the screen, hooks subclass event subscriptions to appearing and
 * disappearing, and gives shared helpers for the loading spinner, alerts, stacked popups and
 * closing itself. Services are resolved once from Startup.ServiceProvider when the page is built.
 * Spinner calls are queued onto the main thread, so a show followed by a clear runs in that order.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using JaltaRix.Classes.Navigation;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Interfaces;
using Xamarin.Forms;

namespace JaltaRix.Controls.Pages {
    public abstract class BasePopupPage : PopupPage {
        protected readonly IMainNavigationService _mainNavigationService;
        protected readonly IEventTrackingService _eventTrackingService;

        /// <summary>
        /// Holds the single live spinner; null means none is showing, and only the spinner helpers
        /// below change it.
        /// </summary>
        IProgressDialog _loadingSpinner;
        public bool FirstLoadComplete { get; set; }

        public BasePopupPage() {
            // GetService returns null for an unregistered service, so these fields can be null if
            // registration is missing.
            _mainNavigationService = Startup.ServiceProvider.GetService<IMainNavigationService>();
            _eventTrackingService = Startup.ServiceProvider.GetService<IEventTrackingService>();

            // Black at 80% opacity, so the page behind stays faintly visible.
            BackgroundColor = new Color(0, 0, 0, 0.8);
        }

        protected override void OnAppearing() {
            // Runs on every appearing and pairs with the unsubscribe in OnDisappearing, so showing
            // the page again subscribes again.
            SubscribeToEvents();

            // Set on the first appearing and never reset here, so subclasses can tell a first load
            // from a later return.
            if (!FirstLoadComplete) {
                FirstLoadComplete = true;
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            UnsubscribeFromEvents();
        }

        public virtual void SubscribeToEvents() { }
        public virtual void UnsubscribeFromEvents() { }

        /// <summary>
        /// Only one spinner handle is kept. Showing twice without clearing hides the first
        /// spinner before the second replaces it.
        /// </summary>
        protected void ShowPopupLoadingSpinner(string message = "", MaskType? maskType = null) {
            try {
                // The work is queued onto the main thread, so this try only covers the queuing and
                // not errors raised inside the lambda.
                Device.BeginInvokeOnMainThread(() => {
                    _loadingSpinner?.Hide();
                    _loadingSpinner?.Dispose();
                    _loadingSpinner = UserDialogs.Instance.Loading(message, null, null, true, maskType);
                    _loadingSpinner.Show();
                });
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Does nothing when no spinner is showing; nulling the handle means the next show has
        /// nothing old to hide.
        /// </summary>
        protected void ClearPopupLoadingSpinner() {
            try {
                Device.BeginInvokeOnMainThread(() => {
                    if (_loadingSpinner != null) {
                        _loadingSpinner.Hide();
                        _loadingSpinner.Dispose();
                        _loadingSpinner = null;
                    }
                });
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected void ShowErrorAlert(string title, string message) {
            // The returned task is not awaited, so the method returns before the alert is shown or
            // dismissed.
            Device.InvokeOnMainThreadAsync(async () => {
                await App.AlertAsync(new AlertConfig() { Title = title, Message = message });
            });
        }

        protected async Task PushSubPageAsync(BaseSubPage subPage, bool allowStacking = false) {
            // Unlike ShowPopupPageAsync, passes true as the third argument, and stacking defaults
            // to off here.
            await NavigationHelper.PushPopupAsync(subPage, allowStacking, true, false);
        }
        /// <summary>
        /// Event-handler entry point; async void, so its exceptions are caught here because no
        /// caller can observe them.
        /// </summary>
        public async void Close_PopupPage(object sender, EventArgs e) {
            try {
                await ClosePopup();
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }
        public async Task ClosePopup() {
            try {
                await Device.InvokeOnMainThreadAsync(async () => {
                    // Removes this page from the popup stack on the main thread.
                    await PopupNavigation.Instance.RemovePageAsync(this);
                });
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected async Task ShowPopupPageAsync(PopupPage popupPage, bool allowStacking = true) {
            await NavigationHelper.PushPopupAsync(popupPage, allowStacking, false, false);
        }

    }
}
