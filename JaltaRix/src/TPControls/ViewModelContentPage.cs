/*
 * Pages bound to a view model of type V. Load, update and reset each run on a thread-pool task.
 * Each flow first calls a subclass's API method. On success it processes the data off the main
 * thread and then calls SetOrUpdateView_UI on the main thread. On a false result it runs a failure
 * hook, then posts a failure UI hook. Exceptions are reported, and only the failure hook runs. The
 * two-type variant stores its page parameters before building the view model.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using JaltaRix.Classes.Navigation;
using JaltaRix.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace JaltaRix.TPControls
{
	public abstract class ViewModelContentPage<V> : BaseContentPage
    {
        /// <summary>
        /// Expected to be assigned by the subclass's InitViewModel. It holds default(V) until then.
        /// </summary>
        protected V ViewModel;

        /// <summary>
        /// useMessagingCenter defaults to false here but true in BaseContentPage. An exception from
        /// InitViewModel, including the NotImplementedException when it is not overridden, is
        /// reported and swallowed, so construction completes with ViewModel unset.
        /// </summary>
        public ViewModelContentPage(bool useMessagingCenter = false, bool useSafeAreaOniOS = false, bool initViewModel = true) : base(useMessagingCenter, useSafeAreaOniOS)
        {
            try
            {
                if(initViewModel)
                {
                    InitViewModel();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected virtual void InitViewModel()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns immediately. Because of ConfigureAwait(false), ProcessViewModelData_Async runs
        /// off the main thread and must not touch views. Only SetOrUpdateView_UI and the failed UI
        /// hook are posted back to the main thread.
        /// </summary>
        public void GetViewModelData()
        {
            Task.Run(async () =>
            {
                try
                {
                    if(await GetViewModelDataFromApi_Async().ConfigureAwait(false))
                    {
                        await ProcessViewModelData_Async().ConfigureAwait(false);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdateView_UI(false);
                        });
                    }
                    else
                    {
                        // HandleApiGetFailed runs on the background thread, before the UI hook is
                        // queued.
                        HandleApiGetFailed();

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GetViewModelDataFromApiFailed_UI();
                        });
                    }                    
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by processing land here too. In that case no UI hook runs,
                    // so any on-screen feedback must come from HandleApiGetFailed.
                    RaygunHelper.SendInBackground(ex);
                    HandleApiGetFailed();
                }
            });
        }

        public virtual Task<bool> GetViewModelDataFromApi_Async()
        {
            throw new NotImplementedException();
        }

        public virtual void HandleApiGetFailed()
        {

        }

        public virtual void GetViewModelDataFromApiFailed_UI()
        {

        }

        /// <summary>
        /// The flags tell the flows apart: get passes (false, false), update passes (true, false)
        /// and reset passes (false, true).
        /// </summary>
        public virtual Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            throw new NotImplementedException();
        }

        public void ProcessViewModelData(bool isUpdate)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same sequence as GetViewModelData, but it uses the update API method, isUpdate true,
        /// SetOrUpdateView_UI(true) and the separate update failure hooks.
        /// </summary>
        public void UpdateViewModelData()
        {
            Task.Run(async () =>
            {
                try
                {
                    if(await UpdateViewModelDataFromApi_Async().ConfigureAwait(false))
                    {
                        await ProcessViewModelData_Async(true).ConfigureAwait(false);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdateView_UI(true);
                        });
                    }
                    else
                    {
                        HandleApiUpdateFailed();

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdateViewModelDataFromApiFailed_UI();
                        });
                    }     
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                    HandleApiUpdateFailed();
                }
            });
        }

        public virtual Task<bool> UpdateViewModelDataFromApi_Async()
        {
            throw new NotImplementedException();
        }

        public virtual void HandleApiUpdateFailed()
        {

        }

        public virtual void UpdateViewModelDataFromApiFailed_UI()
        {

        }

        /// <summary>
        /// Reset reuses the get failure hooks and calls SetOrUpdateView_UI(false), so overrides
        /// cannot tell a failed reset from a failed first load.
        /// </summary>
        public void ResetViewModelData()
        {
            Task.Run(async () =>
            {
                try
                {
                    if(await ResetViewModelDataFromApi_Async().ConfigureAwait(false))
                    {
                        await ProcessViewModelData_Async(false, true).ConfigureAwait(false);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SetOrUpdateView_UI(false);
                        });
                    }
                    else
                    {
                        HandleApiGetFailed();

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GetViewModelDataFromApiFailed_UI();
                        });
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                    HandleApiGetFailed();
                }
            });
        }

        public virtual Task<bool> ResetViewModelDataFromApi_Async()
        {
            throw new NotImplementedException();
        }

        public virtual void SetOrUpdateView_UI(bool isUpdate)
        {
            throw new NotImplementedException();
        }
    }

    public abstract class ViewModelContentPage<P, V> : ViewModelContentPage<V>
    {
        protected P PageParams;

        /// <summary>
        /// Passes initViewModel false to the base so that InitViewModel runs only after PageParams
        /// is set. Otherwise it would see default(P).
        /// </summary>
        public ViewModelContentPage(P pageParams, bool useMessagingCenter = false, bool useSafeAreaOniOS = false) : base(useMessagingCenter, useSafeAreaOniOS, false)
        {         
            try
            {                
                PageParams = pageParams;
                InitViewModel();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
