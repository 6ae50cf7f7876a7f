/*
 * A base page that subclasses build on. It gets the navigation and event-tracking services from
 * the static service provider and runs the subclass's subscribe and unsubscribe hooks as the page
 * appears and disappears. It keeps at most one loading spinner in a shared field, and all changes
 * to that spinner are posted to the main thread. It also wraps alerts and NavigationHelper calls.
 * The page disposes itself as soon as it loses its parent.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Pages;
using JaltaRix.Classes.Navigation;
using JaltaRix.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms.PlatformConfiguration;
using Page = Xamarin.Forms.Page;

namespace JaltaRix.TPControls
{
	public abstract class BaseContentPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Resolved once in the constructor with GetService, which returns null when the container
        /// has no registration, so this field then stays null.
        /// </summary>
        protected readonly IMainNavigationService _mainNavigationService;
        protected readonly IEventTrackingService _eventTrackingService;

        /// <summary>
        /// Set to true just before base.OnAppearing and never reset here. An override that reads it
        /// before calling base sees false only on the first appearance.
        /// </summary>
        protected bool FirstLoadComplete { get; set; }

        private const string _genericErrorMessage = "Something went wrong. Please check your connection and try again. If the problem continues, please contact support.";

        /// <summary>
        /// Read on each appear and disappear. Changing it while the page is shown makes that
        /// disappearance skip the unsubscribe or call it without a matching subscribe.
        /// </summary>
        protected bool UseMessagingCenter { get; set; }

        /// <summary>
        /// The one spinner this page owns. ShowPopupLoadingSpinner replaces it, and
        /// ClearPopupLoadingSpinner and Dispose null it.
        /// </summary>
        private IProgressDialog _loadingSpinner;

        private bool _disposed;

        public BaseContentPage(bool useMessagingCenter = true, bool useSafeAreaOniOS = false)
        {
            _mainNavigationService = Startup.ServiceProvider.GetService<IMainNavigationService>();
            _eventTrackingService = Startup.ServiceProvider.GetService<IEventTrackingService>();

            UseMessagingCenter = useMessagingCenter;

            // The safe area is applied only when both conditions hold, so the flag has no effect
            // on Android.
            if(Device.RuntimePlatform == Device.iOS && useSafeAreaOniOS)
            {
                On<iOS>().SetUseSafeArea(true);
            }
        }

        protected override void OnAppearing()
        {
            if(UseMessagingCenter)
            {
                SubscribeToEvents();
            }

            if(!FirstLoadComplete)
            {
                FirstLoadComplete = true;
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            if (UseMessagingCenter)
            {
                UnsubscribeFromEvents();
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// Empty hooks for subclasses. They run from OnAppearing and OnDisappearing only when
        /// UseMessagingCenter is true.
        /// </summary>
        public virtual void SubscribeToEvents()
        {

        }

        public virtual void UnsubscribeFromEvents()
        {

        }

        protected virtual void InitUI()
        {

        }

		/// <summary>
		/// Returns at once if UserDialogs.Instance is null. Otherwise the work is queued to the
		/// main thread, so the spinner appears after this method returns.
		/// </summary>
		protected void ShowPopupLoadingSpinner(string message = null)
        {
            try
            {
                if(UserDialogs.Instance == null)
                {
                    return;
                }

                // The inner try catches errors raised while the lambda runs on the main thread,
                // which the outer catch cannot reach.
                Device.BeginInvokeOnMainThread(() => 
                {
                    try
                    {
                        // Hides and disposes any earlier spinner first. Calls with "A" then "B"
                        // leave only the "B" spinner on screen.
                        _loadingSpinner?.Hide();
                        _loadingSpinner?.Dispose();
                        _loadingSpinner = UserDialogs.Instance.Loading(message);
                        _loadingSpinner.Show();
                    }
                    catch (Exception ex)
                    {
                        RaygunHelper.SendInBackground(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Also queued to the main thread. The null check makes repeated calls harmless, and
        /// nulling the field lets a later Show start fresh.
        /// </summary>
        protected void ClearPopupLoadingSpinner()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if(_loadingSpinner != null)
                    {
                        _loadingSpinner.Hide();
                        _loadingSpinner.Dispose();
                        _loadingSpinner = null;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected void ShowErrorAlert(string title, string message)
        {
            // The task is not awaited, so this returns before the alert is shown or dismissed.
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await App.AlertAsync(new AlertConfig()
                {
                    Title = title,
                    Message = message
                });
            });
        }

        protected void ShowGenericErrorAlert()
        {
            // Clears any spinner so it is not left running behind the error alert. The alert has
            // an empty title and the fixed message above.
            ClearPopupLoadingSpinner();

            Device.InvokeOnMainThreadAsync(async () =>
            {
                await App.AlertAsync(new AlertConfig()
                {
                    Title = "",
                    Message = _genericErrorMessage
                });
            });
        }

        /// <summary>
        /// When resetNavigationStack is true, allowStacking is not used.
        /// </summary>
        protected async Task PushNavigationPage(Page page, bool resetNavigationStack = false, bool allowStacking = false)
        {
            if(resetNavigationStack)
            {
                await NavigationHelper.PushPageAndPopCurrentAsync(Navigation, page);                
            }
            else
            {
                await NavigationHelper.PushPageAsync(Navigation, page, allowStacking);
            }            
        }

        /// <summary>
        /// Pushes the page over this one even when it is of the same type (a vault subfolder over its
        /// parent folder); changeTitle gives it this page's title.
        /// </summary>
        protected async Task PushNavigationPage(Page page, bool animated, bool changeTitle, bool allowStacking = true)
        {
            if(changeTitle)
            {
                page.Title = Title;
            }

            // Unlike the other overload, allowStacking defaults to true here and the animated flag
            // is passed through.
            await NavigationHelper.PushPageAsync(Navigation, page, allowStacking, animated);
        }

        protected async Task ShowPopupPageAsync(PopupPage popupPage)
        {
            await NavigationHelper.PushPopupAsync(popupPage, false, false);
        }

        protected void SetRootNavigationPage(Page rootPage)
        {
            // Synchronous variant that passes null as the second argument. Use the Async version
            // to await the switch.
            _mainNavigationService.LoggedIn_SetDetailPage(rootPage, null);
        }

        protected async Task SetRootNavigationPage_Async(Page rootPage)
        {
            await _mainNavigationService.LoggedIn_SetDetailPageAsync(rootPage);
        }

        protected void ClearNavigationStack()
        {
            NavigationHelper.ClearNavigationStack(Navigation, this);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // A null Parent means the page was detached, so detaching disposes it. If it is
            // detached again later, _disposed turns that call into a no-op.
            if(Parent == null)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running Dispose(false) after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing argument is true from Dispose() and false from the finalizer. The managed
        /// hook runs only when it is true, while the unmanaged hook and spinner cleanup run on both
        /// paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // get rid of managed resources
                DisposeManagedResources();
            }

            // get rid of unmanaged resources
            DisposeUnmanagedResources();

            if (_loadingSpinner != null)
            {
                _loadingSpinner.Dispose();
                _loadingSpinner = null;
            }

            // Set last, so any later call returns at the top.
            _disposed = true;
        }

        /// <summary>
        /// Empty hooks for subclasses. Each runs at most once because of the _disposed guard.
        /// </summary>
        protected virtual void DisposeManagedResources()
        {

        }

        protected virtual void DisposeUnmanagedResources()
        {

        }

        ~BaseContentPage()
        {
            Dispose(disposing: false);
        }
    }
}
