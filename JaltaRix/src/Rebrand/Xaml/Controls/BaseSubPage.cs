/*
 * Provides the base for sub-pages shown as Rg.Plugins.Popup popups, which slide in and out from
 * the right over a transparent background. Attached header and footer views are hidden during both
 * the appearing and disappearing animations and shown again when the appearing animation ends,
 * which is also when the iOS background turns white. Lifecycle, PageState, loading-spinner, alert
 * and navigation helpers follow the same rules as the full-page base; here the state hooks are
 * empty virtuals to override, and popup pushes and pops go through NavigationHelper and
 * PopupNavigation. Disposal runs once, when the popup loses its parent or is finalized.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using JaltaRix.Classes.Navigation;
using JaltaRix.Rebrand.Xaml.Components.GenericErrorPopover;
using JaltaRix.Services.Interfaces;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls
{
    public abstract class BaseSubPage : PopupPage, IDisposable
    {
        protected readonly IMainNavigationService _mainNavigationService;
        
        protected readonly IEventTrackingService _eventTrackingService;

        protected PageState PageState { get; set; }

        protected bool FirstOnAppearingComplete { get; set; }

        private bool _useMessagingCenter { get; set; }

        private bool _usePageState { get; set; }
        
        private ContentView _header { get; set; }

        private ContentView _footer { get; set; }
        
        private bool _disposed;
        
        private IProgressDialog _loadingSpinner { get; set; }

        public BaseSubPage(bool useMessagingCenter = true, bool usePageState = false)
        {
            // Starts transparent so the popup does not cover what lies behind it while animating
            // in; OnAppearingAnimationEnd changes this on iOS.
            BackgroundColor = Color.Transparent;

            // Appearing and disappearing both move from the right, and the background is not
            // animated.
            Animation = new SafeMoveAnimation(MoveAnimationOptions.Right, MoveAnimationOptions.Right)
            {
                HasBackgroundAnimation = false
            };
            
            _mainNavigationService = Startup.ServiceProvider.GetService<IMainNavigationService>();

            _eventTrackingService = Startup.ServiceProvider.GetService<IEventTrackingService>();
            
            _useMessagingCenter = useMessagingCenter;

            _usePageState = usePageState;

            // HasSystemPadding is on, so the popup applies system padding around its content.
            HasSystemPadding = true;
        }
        
        protected virtual void InitPage()
        {
            
        }

        public virtual void SetOrUpdatePage_UI(bool isUpdate = false)
        {
            
        }
        
        /// <summary>
        /// The two-argument overload replaces both views. Each single-argument overload sets one
        /// view and leaves the other as it was, so a footer attached earlier survives
        /// AttachNavigation(header).
        /// </summary>
        public virtual void AttachNavigation(ContentView header, ContentView footer)
        {
            _header = header;
            _footer = footer;
        }
        
        public virtual void AttachNavigation(ContentView header)
        {
            _header = header;
        }
        
        public virtual void AttachFooterNavigation(ContentView footer)
        {
            _footer = footer;
        }

        /// <summary>
        /// Header and footer are hidden while the popup slides in, and views that were never
        /// attached are skipped; OnAppearingAnimationEnd restores them.
        /// </summary>
        protected override void OnAppearingAnimationBegin()
        {
            if (_header != null)
            {
                _header.Opacity = 0;
            }
            
            if (_footer != null)
            {
                _footer.Opacity = 0;
            }

            BackgroundColor = Color.Transparent;
            
            base.OnAppearingAnimationBegin();
        }
        
        /// <summary>
        /// Restores full opacity. The white background is applied only on iOS, so on other
        /// platforms the popup stays transparent after the animation.
        /// </summary>
        protected override void OnAppearingAnimationEnd()
        {
            if (_header != null)
            {
                _header.Opacity = 1;
            }
         
            if (_footer != null)
            {
                _footer.Opacity = 1;
            }

            // Includes the status bar for consistency
            if (Device.RuntimePlatform == "iOS")
            {
                BackgroundColor = Color.White;
            }

            base.OnAppearingAnimationEnd();
        }
        
        /// <summary>
        /// Hides the views and clears the background again before sliding out, undoing what
        /// OnAppearingAnimationEnd set.
        /// </summary>
        protected override void OnDisappearingAnimationBegin()
        {
            if (_header != null)
            {
                _header.Opacity = 0;
            }
            
            if (_footer != null)
            {
                _footer.Opacity = 0;   
            }

            BackgroundColor = Color.Transparent;
            
            base.OnDisappearingAnimationBegin();
        }
        
        public virtual void SubscribeToEvents() {}
        
        public virtual void UnsubscribeFromEvents() {}

        /// <summary>
        /// Subscribes only with useMessagingCenter true; exceptions are reported rather than
        /// thrown, and a throw before base.OnAppearing skips it.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                if (_useMessagingCenter)
                {
                    SubscribeToEvents();
                }

                if (!FirstOnAppearingComplete)
                {
                    FirstOnAppearingComplete = true;
                }
                
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);    
            }
        }
        
        protected override void OnDisappearing()
        {
            try
            {
                if (_useMessagingCenter)
                {
                    UnsubscribeFromEvents();
                }

                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        /// <summary>
        /// Does nothing unless the sub-page was built with usePageState true; with autoUpdateUI
        /// false, only the stored state changes.
        /// </summary>
        protected void SetPageState(PageState state, bool autoUpdateUI = false)
        {
            if (_usePageState)
            {
                PageState = state;

                if (autoUpdateUI)
                {
                    UpdatePageUIFromState();
                }
            }
        }

        protected void UpdatePageUIFromState()
        {
            // Runs on the main thread; each listed PageState calls one of the hooks below, and any
            // other value does nothing.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (_usePageState)
                {
                    switch (PageState)
                    {
                        case PageState.Loading:
                            SetLoadingState();
                            break;
                        case PageState.Loaded:
                            SetLoadedState();
                            break;
                        case PageState.Disconnected:
                            SetDisconnectedState();
                            break;
                        case PageState.Error:
                            SetErrorState();
                            break;
                        case PageState.Welcome:
                            SetWelcomeState();
                            break;
                        default:
                            break;
                    }   
                }
            });
        }
        
        /// <summary>
        /// This hook and the four after it are empty until a subclass overrides them.
        /// </summary>
        protected virtual void SetLoadingState()
        {
            
        }
        
        protected virtual void SetLoadedState()
        {
            
        }
        
        protected virtual void SetDisconnectedState()
        {
            
        }
        
        protected virtual void SetErrorState()
        {
           
        }
        
        protected virtual void SetWelcomeState()
        {
            
        }
        
        /// <summary>
        /// Passes allowStacking through to NavigationHelper.PushPopupAsync, whereas
        /// ShowPopupPageAsync relies on that method's default.
        /// </summary>
        protected async Task PushPageAsync(BaseSubPage subPage, bool allowStacking = false)
        {
            await NavigationHelper.PushPopupAsync(subPage, allowStacking);
        }
        
        protected async Task PopPageAsync()
        {
            // Removes this particular popup from the popup stack, whether or not it is the topmost
            // one.
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
        
        protected async Task ShowPopupPageAsync(PopupPage popupPage)
        {
            await NavigationHelper.PushPopupAsync(popupPage);
        }
        
        protected void SetRootNavigationPage(Page rootPage)
        {
            _mainNavigationService.LoggedIn_SetDetailPage(rootPage);
        }
        
        protected async Task SetRootNavigationPage_Async(Page rootPage)
        {
            await _mainNavigationService.LoggedIn_SetDetailPageAsync(rootPage);
        }

        protected void ClearNavigationStack()
        {
            NavigationHelper.ClearNavigationStack(Navigation, this);
        }
        
        /// <summary>
        /// A null Parent after detaching triggers Dispose, as in the full-page base.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (Parent == null)
            {
                Dispose();
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed turns repeat calls into no-ops. DisposeManagedResources runs only from
        /// Dispose(), while unmanaged cleanup and the spinner release also run from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            
            if (disposing)
            {
                DisposeManagedResources();
            }

            DisposeUnmanagedResources();
            
            if (_loadingSpinner != null)
            {
                _loadingSpinner.Dispose();
                _loadingSpinner = null;
            }
            
            _disposed = true;
        }

        protected virtual void DisposeManagedResources() {}

        protected virtual void DisposeUnmanagedResources() {}

        ~BaseSubPage() // the finalizer
        {
            Dispose(false);
        }

        /// <summary>
        /// Replaces any spinner already held, so at most one is kept. The inner try reports errors
        /// that occur when the queued lambda later runs on the main thread.
        /// </summary>
        protected void ShowPopupLoadingSpinner(string message = null)
        {
            try
            {
                if (UserDialogs.Instance == null)
                {
                    return;
                }
                
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        _loadingSpinner?.Hide();
                        _loadingSpinner?.Dispose();
                        _loadingSpinner = UserDialogs.Instance.Loading(message, cancelText: null);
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
        /// async void: the caller cannot await the popover push.
        /// </summary>
        protected async void ShowGenericErrorPopover()
		{
            await ShowPopupPageAsync(new GenericErrorPopover());
        }

        protected void ClearPopupLoadingSpinner()
        {
            try
            {
                // Needs to be back on the main thread for iOS to avoid possible crash
                Device.BeginInvokeOnMainThread(() =>
                {
                    // With no spinner held, the queued lambda does nothing.
                    if (_loadingSpinner != null)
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
            // Not awaited, so this returns before the alert closes.
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await App.AlertAsync(new AlertConfig
                {
                    Title = title,
                    Message = message
                });
            });
        }

        protected void ShowGenericErrorAlert()
        {
            // The spinner is cleared before the generic alert is queued, so the alert is not
            // hidden behind it.
            ClearPopupLoadingSpinner();
            
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await App.AlertAsync(new AlertConfig
                {
                    Title = "",
                    Message = "Something went wrong. Please check your connection and try again. If the problem continues, please contact support."
                });
            });
        }
    }
}
