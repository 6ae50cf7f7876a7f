/*
 * Provides the shared base for full-screen pages. The constructor pulls navigation and
 * event-tracking services from Startup.ServiceProvider and applies the iOS safe-area and
 * navigation-bar settings. Appearing and disappearing switch event subscriptions on and off, and
 * helpers wrap NavigationHelper, the main navigation service, loading spinners and alerts.
 * BasePage<V> adds a view model and three background flows (load, update, reset): each takes one
 * static semaphore, calls an API hook, sets PageState from the result and from connectivity, then
 * posts the page UI pass and the state pass to the main thread. BasePage<P, V> also stores page
 * parameters, and disposal runs once, when the page loses its parent or is finalized.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Pages;
using JaltaRix.Classes.Navigation;
using JaltaRix.Rebrand.Xaml.Components.GenericErrorPopover;
using JaltaRix.Services;
using JaltaRix.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace JaltaRix.Rebrand.Xaml.Controls
{
    public abstract partial class BasePage : ContentPage, IDisposable
    {
        /// <summary>
        /// Static and declared on the non-generic class, so one instance with a count of 1 is
        /// shared by every page type deriving from BasePage. GetDataFromAPI, UpdateViewModelData
        /// and ResetViewModelData on any such page all wait here, so only one of these flows runs
        /// at a time across those pages.
        /// </summary>
        protected static readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

        protected readonly IMainNavigationService _mainNavigationService;
        
        protected readonly IEventTrackingService _eventTrackingService;

        /// <summary>
        /// SetPageState writes this only when the page was built with usePageState true; otherwise
        /// it keeps its default value and UpdatePageUIFromState ignores it.
        /// </summary>
        protected PageState PageState { get; set; }

        /// <summary>
        /// Set to true on the first OnAppearing and never reset in this class, so subclasses can
        /// tell a first appearance from a later one.
        /// </summary>
        protected bool FirstOnAppearingComplete { get; set; }

        private bool _useMessagingCenter { get; set; }
        
        private bool _usePageState { get; set; }

        private bool _disposed;
        
        private IProgressDialog _loadingSpinner;

        /// <summary>
        /// Services come from the static provider, so it must be built before any page is
        /// constructed; GetService returns null for an unregistered service, which would leave the
        /// field null.
        /// </summary>
        public BasePage(bool useMessagingCenter = true, bool useSafeAreaOniOS = false, bool hasNavigationBar = false, bool usePageState = false)
        {
            _mainNavigationService = Startup.ServiceProvider.GetService<IMainNavigationService>();

            _eventTrackingService = Startup.ServiceProvider.GetService<IEventTrackingService>();
            
            _useMessagingCenter = useMessagingCenter;

            _usePageState = usePageState;

            // The safe-area setting applies only when the platform is iOS and the caller asked for
            // it; on other platforms the flag has no effect.
            if (Device.RuntimePlatform == "iOS" && useSafeAreaOniOS)
            {
                On<iOS>().SetUseSafeArea(true);
            }

            // Applies to this page whenever it is hosted in a NavigationPage; BasePage<V> always
            // passes false here.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, hasNavigationBar);
        }
        
        public virtual void SubscribeToEvents() {}
        
        public virtual void UnsubscribeFromEvents() {}
        
        /// <summary>
        /// Subscribes only when the page was built with useMessagingCenter true. Exceptions are
        /// reported through RaygunHelper rather than thrown, so if SubscribeToEvents throws,
        /// base.OnAppearing is skipped for that appearance.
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

        /// <summary>
        /// Mirrors OnAppearing: unsubscribes only with useMessagingCenter, and a throw from
        /// UnsubscribeFromEvents is reported and skips base.OnDisappearing.
        /// </summary>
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
        /// With autoUpdateUI false the state is stored, but nothing on screen changes until
        /// UpdatePageUIFromState runs. For example, SetPageState(PageState.Error) on a page built
        /// with usePageState false does nothing at all.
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

        /// <summary>
        /// The switch is posted to the main thread, so this can be called from the background flows
        /// below. Each listed PageState value maps to one Set...State hook, and any other value
        /// does nothing.
        /// </summary>
        protected void UpdatePageUIFromState()
        {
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
        /// With resetNavigationStack true, NavigationHelper.PushPageAndPopCurrentAsync is used and
        /// allowStacking is ignored; otherwise allowStacking is passed to
        /// NavigationHelper.PushPageAsync.
        /// </summary>
        protected async Task PushPageAsync(Page page, bool resetNavigationStack = false, bool allowStacking = false)
        {
			if (resetNavigationStack)
			{
                await NavigationHelper.PushPageAndPopCurrentAsync(Navigation, page);
			}
			else
			{
                await NavigationHelper.PushPageAsync(Navigation, page, allowStacking);
			}
        }
        
        /// <summary>
        /// Sub-pages are popups, so they go onto the popup stack through
        /// NavigationHelper.PushPopupAsync rather than through this page's Navigation.
        /// </summary>
        protected async Task PushSubPageAsync(BaseSubPage subPage)
        {
            await NavigationHelper.PushPopupAsync(subPage);
        }

        /// <summary>
        /// Failures while removing are reported, not thrown, so the caller carries on.
        /// </summary>
        protected void RemovePage()
        {
            try
            {
                NavigationHelper.RemovePage(this, Navigation);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);    
            }
        }
        
        protected async Task ShowPopupPageAsync(PopupPage popupPage)
        {
            await NavigationHelper.PushPopupAsync(popupPage);
        }
        
        protected void SetRootNavigationPage(Page rootPage, Page requiredPreviousPage = null)
        {
            if (requiredPreviousPage != null)
            {
                _mainNavigationService.LoggedIn_SetDetailPage(rootPage, requiredPreviousPage);
            }
            else
            {
                _mainNavigationService.LoggedIn_SetDetailPage(rootPage, null);
            }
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
        /// A null Parent after base.OnParentSet means the page has been detached, and that triggers
        /// Dispose; once detached, the page stays disposed even if it is attached again.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (Parent == null)
            {
                Dispose();
            }
        }

        /// <summary>
        /// SuppressFinalize after Dispose(true) stops the finalizer from running a second pass that
        /// covers only unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag turns repeat calls into no-ops. disposing is true from Dispose() and
        /// false from the finalizer, so DisposeManagedResources runs only on the explicit path,
        /// while DisposeUnmanagedResources and the spinner release run on both paths.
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

        ~BasePage() // the finalizer
        {
            Dispose(false);
        }

        /// <summary>
        /// Any earlier spinner is hidden and disposed before a new one is created, so the page
        /// holds at most one. The outer try covers only the scheduling step; the lambda runs later
        /// on the main thread and needs its own try to report failures from UserDialogs.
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

        protected void ClearPopupLoadingSpinner()
        {
            try
            {
                // Needs to be back on the main thread for iOS to avoid possible crash
                Device.BeginInvokeOnMainThread(() =>
                {
                    // With no spinner held, the queued lambda does nothing, so extra calls are
                    // harmless.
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
        
        /// <summary>
        /// The task from InvokeOnMainThreadAsync is not awaited, so this returns before the alert
        /// is shown or dismissed.
        /// </summary>
        protected void ShowErrorAlert(string title, string message)
        {
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await App.AlertAsync(new AlertConfig
                {
                    Title = title,
                    Message = message
                });
            });
        }

        /// <summary>
        /// async void: callers cannot await the popover push or observe its exceptions.
        /// </summary>
        protected async void ShowGenericErrorPopover()
		{
            await ShowPopupPageAsync(new GenericErrorPopover());
        }
        
        protected void ShowGenericErrorAlert()
        {
            // The spinner is cleared first so the alert does not sit behind a loading dialog; both
            // steps are queued to the main thread.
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

    public abstract partial class BasePage<V> : BasePage
    {
        /// <summary>
        /// Set by InitViewModel in the constructor; if that throws, the exception is only reported
        /// and ViewModel may stay unset.
        /// </summary>
        protected V ViewModel;
        
        /// <summary>
        /// Always passes hasNavigationBar false to the base, and defaults useMessagingCenter to
        /// false, whereas BasePage defaults it to true.
        /// </summary>
        public BasePage(bool useMessagingCenter = false, bool useSafeAreaOniOS = false, bool usePageState = false) : base(useMessagingCenter, useSafeAreaOniOS, false, usePageState)
        {
            try
            {
                InitViewModel();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex); 
            }
        }

        /// <summary>
        /// Load flow. On success, ProcessViewModelAndUpdateUI_Async sets Loaded and draws the page.
        /// On a false result, the state is Disconnected when App.HasConnectivity() is false and
        /// Error otherwise. On an exception, the error is reported and the state becomes Error.
        /// ConfigureAwait(false) lets continuations run off the main thread, which is why every UI
        /// call is posted with BeginInvokeOnMainThread.
        /// </summary>
        public void GetDataFromAPI()
        {
            BackgroundTaskHelper.TryRun(async () =>
            {
                // Held until the finally block, so a slow API call on one page delays these flows
                // on every other BasePage.
                await _semaphoreSlim.WaitAsync();

                try
                {
                    // While page is loading... Statuses below are updated after completion
                    var isSuccessful = await GetViewModelDataFromApi_Async().ConfigureAwait(false);

                    if (isSuccessful)
                    {
                        await ProcessViewModelAndUpdateUI_Async(false, false).ConfigureAwait(false);
                    }
                    else
                    {
                        if (App.HasConnectivity() == false)
                        {
                            SetPageState(PageState.Disconnected);
                        }
                        else
                        {
                            SetPageState(PageState.Error);
                        }

                        // SetPageState was called without autoUpdateUI, so the state pass is
                        // posted separately after the page UI pass; UpdatePageUIFromState posts
                        // again, so the state hooks run after SetOrUpdatePage_UI.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI(false);
                        });
                        
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdatePageUIFromState();
                        });
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                    SetPageState(PageState.Error);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetOrUpdatePage_UI(false);
                    });
                    
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdatePageUIFromState();
                    });
                }
                finally
                {
                    // Released in finally so that a failed call cannot leave every other page's
                    // flow waiting forever.
                    _semaphoreSlim.Release();
                }
            }, CancellationToken.None);
        }

        /// <summary>
        /// Does not take the semaphore itself; GetDataFromAPI calls it while holding the semaphore.
        /// PageState is already Loaded before processing starts, so if ProcessViewModelData_Async
        /// throws, the exception reaches the caller with the state still Loaded.
        /// </summary>
        public async Task ProcessViewModelAndUpdateUI_Async(bool isUpdate = false, bool isReset = false)
        {
            SetPageState(PageState.Loaded);
            
            await ProcessViewModelData_Async(isUpdate, isReset).ConfigureAwait(false);

            Device.BeginInvokeOnMainThread(() =>
            {
                SetOrUpdatePage_UI(isUpdate);
            });
            
            Device.BeginInvokeOnMainThread(() =>
            {
                UpdatePageUIFromState();
            });
        }
        
        /// <summary>
        /// On success PageState is set to Loaded. The failure and exception paths set Disconnected or Error.
        /// </summary>
        public void UpdateViewModelData()
        {
            // Same shape as GetDataFromAPI, but it calls the update hook and processes with
            // isUpdate true. The success and false-result paths pass true to SetOrUpdatePage_UI,
            // while the exception path passes false.
            BackgroundTaskHelper.TryRun(async () =>
            {
                await _semaphoreSlim.WaitAsync();

                try
                {
                    // While page is loading... Statuses below are updated after completion
                    var isSuccessful = await UpdateViewModelDataFromApi_Async().ConfigureAwait(false);

                    if (isSuccessful)
                    {
                        SetPageState(PageState.Loaded);
                        await ProcessViewModelData_Async(true, false).ConfigureAwait(false);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI(true);
                        });
                        
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdatePageUIFromState();
                        });
                    }
                    else
                    {
                        if (App.HasConnectivity() == false)
                        {
                            SetPageState(PageState.Disconnected);
                        }
                        else
                        {
                            SetPageState(PageState.Error);
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI(true);
                        });
                        
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdatePageUIFromState();
                        });
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                    SetPageState(PageState.Error);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetOrUpdatePage_UI(false);
                    });
                    
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdatePageUIFromState();
                    });
                }
                finally
                {
                    _semaphoreSlim.Release();
                }
            }, CancellationToken.None);
        }
        
        /// <summary>
        /// Reset flow: processing receives isReset true, and SetOrUpdatePage_UI receives false on
        /// success, true on a false result and false after an exception. The state follows the same
        /// Loaded, Disconnected and Error rules as the other flows.
        /// </summary>
        public void ResetViewModelData()
        {
            BackgroundTaskHelper.TryRun(async () =>
            {
                await _semaphoreSlim.WaitAsync();

                try
                {
                    var isSuccessful = await ResetViewModelDataFromApi_Async().ConfigureAwait(false);

                    if (isSuccessful)
                    {
                        SetPageState(PageState.Loaded);
                        await ProcessViewModelData_Async(false, true).ConfigureAwait(false);
                        
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI(false);
                        });
                        
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdatePageUIFromState();
                        });
                    }
                    else
                    {
                        if (App.HasConnectivity() == false)
                        {
                            SetPageState(PageState.Disconnected);
                        }
                        else
                        {
                            SetPageState(PageState.Error);
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI(true);
                        });
                        
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdatePageUIFromState();
                        });
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                    SetPageState(PageState.Error);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetOrUpdatePage_UI(false);
                    });
                    
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdatePageUIFromState();
                    });
                }
                finally
                {
                    _semaphoreSlim.Release();
                }
            }, CancellationToken.None);
        }
    }

    public abstract class BasePage<P, V> : BasePage<V>
    {
        protected P PageParams;

        /// <summary>
        /// PageParams is assigned only after the BasePage&lt;V&gt; constructor returns, so
        /// InitViewModel runs while PageParams still holds its default value.
        /// </summary>
        public BasePage(P pageParams, bool useMessagingCenter = false, bool useSafeAreaOniOS = false, bool usePageState = false) : base(useMessagingCenter, useSafeAreaOniOS, usePageState)
        {
            try
            {
                PageParams = pageParams;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex); 
            }
        }
    }
}
