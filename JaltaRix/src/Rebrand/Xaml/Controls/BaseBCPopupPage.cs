/*
 * Base class for popup pages that slide in from the bottom. The constructor gets the navigation
 * and event-tracking services from the app's service provider and sets a dimmed background with a
 * 250 ms move animation. Each time the page appears or disappears it calls overridable hooks, so
 * subclasses attach their handlers only while the page is shown. One loading spinner field is
 * replaced or cleared on the main thread. Other helpers show alerts, push child popups and remove
 * this page from the popup stack, and they send caught exceptions to RaygunHelper.
 */
#region Using Directives

using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations; 
using Rg.Plugins.Popup.Enums; 
using System;
using System.Threading.Tasks;
using JaltaRix.Classes.Navigation;
using JaltaRix.Services.Interfaces;
using Xamarin.Forms;
using Rg.Plugins.Popup.Interfaces.Animations; 
using Rg.Plugins.Popup.Services; 

#endregion

namespace JaltaRix.Rebrand.Xaml.Controls
{
    public abstract class BaseBCPopupPage : PopupPage
    {
        protected readonly IMainNavigationService _mainNavigationService;

        protected readonly IEventTrackingService _eventTrackingService;

        /// <summary>
        /// Holds at most one spinner. Both spinner helpers change it only inside main-thread
        /// callbacks, so show and clear requests run in the order they were queued.
        /// </summary>
        IProgressDialog _loadingSpinner;

        /// <summary>
        /// Becomes true during the first OnAppearing, before base.OnAppearing runs. Nothing here
        /// resets it, but the public setter lets other code clear it.
        /// </summary>
        public bool FirstLoadComplete { get; set; }

        public BaseBCPopupPage()
        {
            // The generic GetService returns null for an unregistered service, so either field can
            // be null.
            _mainNavigationService = Startup.ServiceProvider.GetService<IMainNavigationService>();
            _eventTrackingService = Startup.ServiceProvider.GetService<IEventTrackingService>();

            // Black at 55% opacity, which dims whatever is behind the popup.
            BackgroundColor = new Color(0.0, 0.0, 0.0, 0.55);
            HasSystemPadding = false;
            HasKeyboardOffset = true;

            // PositionIn and PositionOut are both Bottom, so the popup slides up from the bottom
            // edge and back down. The background is not animated.
            var anim = new MoveAnimation
            {
                HasBackgroundAnimation = false,
                DurationIn = 250,
                DurationOut = 250,
                PositionOut = MoveAnimationOptions.Bottom,
                PositionIn = MoveAnimationOptions.Bottom
            };

            Animation = anim; 
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, not only the first. It is paired with
            // UnsubscribeFromEvents in OnDisappearing, so handlers don't build up when the popup
            // is shown again.
            SubscribeToEvents();

            if (!FirstLoadComplete)
            {
                FirstLoadComplete = true;
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            UnsubscribeFromEvents();
        }

        #region Methods

        /// <summary>
        /// Subscribes to events in the VM
        /// </summary>
        public virtual void SubscribeToEvents()
        {
        }

        /// <summary>
        /// Unsubscribes from events in the VM
        /// </summary>
        public virtual void UnsubscribeFromEvents()
        {
        }

        #endregion
        #region Protected Methods
        /// <summary>
        /// Displays loading spinner on popup page
        /// </summary>
        /// <param name="message"></param>
        /// <param name="maskType"></param>
        protected void ShowPopupLoadingSpinner(string message = "", MaskType? maskType = null)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Hides and disposes any existing spinner before creating a new one, so
                    // repeated calls replace the spinner instead of stacking them.
                    _loadingSpinner?.Hide();
                    _loadingSpinner?.Dispose();
                    _loadingSpinner = UserDialogs.Instance.Loading(message: message, maskType: maskType);
                    _loadingSpinner.Show();
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Removes the loading spinner on popup page
        /// </summary>
        protected void ClearPopupLoadingSpinner()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The null check makes clearing a no-op when no spinner is shown. Setting the
                    // field to null lets a later show start fresh.
                    if (_loadingSpinner != null)
                    {
                        _loadingSpinner.Hide();
                        _loadingSpinner.Dispose();
                        _loadingSpinner = null;
                    }
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Displays an error alert on popup page
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        protected void ShowErrorAlert(string title, string message)
        {
            // The returned task is not awaited, so the caller carries on before the alert is
            // dismissed.
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await App.AlertAsync(new AlertConfig { Title = title, Message = message });
            });
        }

        /// <summary>
        /// Push sub popup page
        /// </summary>
        /// <param name="subPage"></param>
        /// <param name="allowStacking"></param>
        /// <returns></returns>
        protected async Task PushSubPageAsync(BaseSubPage subPage, bool allowStacking = false)
        {
            // Sub pages default to no stacking, while ShowPopupPageAsync defaults to stacking.
            await NavigationHelper.PushPopupAsync(subPage, allowStacking);
        }

        #endregion
        #region General Methods
        /// <summary>
        /// Handler to pop and close the current popup page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void Close_PopupPage(object sender, System.EventArgs e)
        {
            // An async void event handler cannot be awaited by its caller, so its exceptions are
            // caught here.
            try
            {
                await ClosePopup();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        public async Task ClosePopup()
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Removes this particular page, with animation, rather than whichever popup is
                    // on top.
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                // The failure is logged and swallowed, so callers awaiting ClosePopup never see an
                // exception.
                return;
            }
        }

        protected async Task ShowPopupPageAsync(PopupPage popupPage, bool allowStacking = true)
        {
            await NavigationHelper.PushPopupAsync(popupPage, allowStacking, justAppear: false);
        }

        #endregion
    }
}
