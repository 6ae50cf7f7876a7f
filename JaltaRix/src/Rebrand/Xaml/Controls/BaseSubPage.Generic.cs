/*
 * Generic sub-page bases that hold a typed view model and, in the two-parameter form, page
 * parameters. Each of the three public flows (initial load, update, reset) runs a virtual API hook
 * on a background task. On true it sets Loaded, awaits ProcessViewModelData_Async, then posts
 * SetOrUpdatePage_UI and UpdatePageUIFromState to the main thread in that order. On false it picks
 * Disconnected or Error from App.HasConnectivity, and on an exception it reports through
 * RaygunHelper and sets Error. The hooks return false by default, so a subclass that overrides
 * none of them always ends in Disconnected or Error.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using JaltaRix.Services;

namespace JaltaRix.Rebrand.Xaml.Controls
{
    public abstract class BaseSubPage<V> : BaseSubPage
    {
        /// <summary>
        /// Not assigned here; it stays at the default of V unless InitViewModel or a subclass sets
        /// it.
        /// </summary>
        protected V ViewModel;

        /// <summary>
        /// InitViewModel is a virtual call made from this base constructor, so an override runs
        /// before any derived constructor body. For example, PageParams in BaseSubPage&lt;P, V&gt;
        /// is still unassigned at that point.
        /// </summary>
        public BaseSubPage(bool useMessagingCenter = false, bool usePageState = false) : base(useMessagingCenter, usePageState)
        {
            try
            {
                InitViewModel();
            }
            catch(Exception ex)
            {
                // The exception is reported and not rethrown, so the page is still constructed
                // even if the view model failed to initialise.
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected virtual void InitViewModel() { }

        /// <summary>
        /// Fire-and-forget: returns at once, and all the work below runs inside
        /// BackgroundTaskHelper.TryRun.
        /// </summary>
        public void GetDataFromAPI()
        {
            BackgroundTaskHelper.TryRun(async () =>
            {
                try
                {
                    // ConfigureAwait(false) lets the rest of this lambda continue off the UI
                    // thread. That is why every UI call below is posted through
                    // Device.BeginInvokeOnMainThread.
                    if (await GetViewModelDataFromApi_Async().ConfigureAwait(false))
                    {
                        await ProcessViewModelAndUpdateUI_Async(false, false).ConfigureAwait(false);
                    }
                    else
                    {
                        // A failed fetch with no connectivity shows Disconnected rather than
                        // Error.
                        if (!App.HasConnectivity())
                        {
                            SetPageState(Xaml.Controls.PageState.Disconnected);
                        }
                        else
                        {
                            SetPageState(Xaml.Controls.PageState.Error);
                        }

                        // The page content is posted before the state-driven UI update, so
                        // UpdatePageUIFromState acts on content that is already built.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI();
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
                    SetPageState(Xaml.Controls.PageState.Error);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetOrUpdatePage_UI();
                    });

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdatePageUIFromState();
                    });
                }
            });
        }

        /// <summary>
        /// Sets Loaded before processing, so the UpdatePageUIFromState call queued afterwards sees
        /// Loaded. isUpdate is passed to both ProcessViewModelData_Async and SetOrUpdatePage_UI,
        /// while isReset goes only to processing.
        /// </summary>
        public async Task ProcessViewModelAndUpdateUI_Async(bool isUpdate, bool isReset)
        {
            SetPageState(Xaml.Controls.PageState.Loaded);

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
        /// Subclasses override this to fetch data and return true on success. The default false
        /// sends GetDataFromAPI into its failure branch.
        /// </summary>
        public virtual Task<bool> GetViewModelDataFromApi_Async()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// On success this flow sets Loaded before the data is reprocessed.
        /// </summary>
        public void UpdateViewModelData()
        {
            BackgroundTaskHelper.TryRun(async () =>
            {
                try
                {
                    // The success branch performs the same steps as
                    // ProcessViewModelAndUpdateUI_Async(true, false).
                    if (await UpdateViewModelDataFromApi_Async().ConfigureAwait(false))
                    {
                        SetPageState(Xaml.Controls.PageState.Loaded);

                        await ProcessViewModelData_Async(isUpdate: true).ConfigureAwait(false);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI(isUpdate: true);
                        });

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdatePageUIFromState();
                        });
                    }
                    else
                    {
                        if (!App.HasConnectivity())
                        {
                            SetPageState(Xaml.Controls.PageState.Disconnected);
                        }
                        else
                        {
                            SetPageState(Xaml.Controls.PageState.Error);
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Both the success and the no-data branches pass isUpdate: true, while
                            // the catch block below calls SetOrUpdatePage_UI with no argument.
                            SetOrUpdatePage_UI(isUpdate: true);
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
                    SetPageState(Xaml.Controls.PageState.Error);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetOrUpdatePage_UI();
                    });

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdatePageUIFromState();
                    });
                }
            });
        }

        public virtual Task<bool> UpdateViewModelDataFromApi_Async()
        {
            return Task.FromResult(false);
        }

        public void ResetViewModelData()
        {
            BackgroundTaskHelper.TryRun(async () =>
            {
                try
                {
                    if (await ResetViewModelDataFromApi_Async().ConfigureAwait(false))
                    {
                        SetPageState(Xaml.Controls.PageState.Loaded);

                        // Processing is told isReset, but the UI call below gets no isUpdate
                        // argument. The failure branch further down passes isUpdate: true.
                        await ProcessViewModelData_Async(isReset: true).ConfigureAwait(false);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI();
                        });

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdatePageUIFromState();
                        });
                    }
                    else
                    {
                        if (!App.HasConnectivity())
                        {
                            SetPageState(Xaml.Controls.PageState.Disconnected);
                        }
                        else
                        {
                            SetPageState(Xaml.Controls.PageState.Error);
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdatePage_UI(isUpdate: true);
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
                    SetPageState(Xaml.Controls.PageState.Error);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetOrUpdatePage_UI();
                    });

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdatePageUIFromState();
                    });
                }
            });
        }

        public virtual Task<bool> ResetViewModelDataFromApi_Async()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// The default does no processing and completes at once. The Task&lt;bool&gt; it creates is
        /// returned as a plain Task, so its value is not seen by callers.
        /// </summary>
        public virtual Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            return Task.FromResult(false);
        }
    }

    /// <summary>
    /// Adds typed page parameters on top of the view-model base.
    /// </summary>
    public abstract class BaseSubPage<P, V> : BaseSubPage<V>
    {
        protected P PageParams;

        public BaseSubPage(P pageParams, bool useMessagingCenter = false, bool usePageState = false) : base(useMessagingCenter, usePageState)
        {
            try
            {
                // This runs after the base constructor, and therefore after InitViewModel has
                // already run.
                PageParams = pageParams;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only delegates to the base implementation.
        /// </summary>
        public override void AttachNavigation(ContentView header, ContentView footer)
        {
            base.AttachNavigation(header, footer);
        }
    }
}
