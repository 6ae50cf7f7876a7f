/*
 * Runs the event page's calendar API calls for deleting an event and cancelling one occurrence,
 * and handles their results along with the result of setting an event's colour. The two call
 * wrappers await `_calendarApiService`, send any exception to Raygun and return null instead of
 * throwing. Each result handler clears the popup loading spinner on every path and sets
 * `ParentPage.RefreshEvents` only on success. Delete and cancel results share one handler through
 * `ISuccessResult`, which also pops this page when the call succeeds.
 */
using Acr.UserDialogs;
using Plugin.Fingerprint.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.DTOs;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.Calendar;
using Xamarin.Forms.Shapes;
using Exponea;
using ContentPage = JaltaRix.TPControls.BaseContentPage;

namespace JaltaRix.Pages.CalendarV2
{
    public partial class EventPage : BaseContentPage
    {
        #region Event handlers




        /// <summary>
        /// A null result throws when `Success` is read, so it ends in the catch block, which still
        /// clears the spinner.
        /// </summary>
        private void HandleSetEventColorResults(ApiRequestResult<SetEventColorResult, SetEventColorError> result)
        {
            try
            {
                if (result.Success)
                {
                    ClearPopupLoadingSpinner();
                    ParentPage.RefreshEvents = true;
                }
                else
                {
                    ClearPopupLoadingSpinner();
                }
            }
            catch (Exception e)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(e);
            }
        }



        #endregion

        #region API
        /// <summary>
        /// Exceptions are reported and turned into a null return, so callers must expect null as
        /// well as a failed result.
        /// </summary>
        private async Task<ApiRequestResult<CancelOccurenceResult, CancelOccurenceError>> CancelOccurrence(CancelOccurenceRequest request)
        {
            try
            {
                return await _calendarApiService.CancelOccurenceAsync(request);
            } catch(Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// Same pattern as `CancelOccurrence`: a service exception becomes a Raygun report and a
        /// null return.
        /// </summary>
        private async Task<ApiRequestResult<DeleteEventResult, DeleteEventError>> DeleteEvent(DeleteEventRequest request)
        {
            try
            {
                return await _calendarApiService.DeleteEventAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        private async Task HandleDeleteEventResults(ApiRequestResult<DeleteEventResult, DeleteEventError> result)
        {
            await HandleDeleteOrCancelOccurrenceResults(result);
        }

        private async Task HandleCancelOccurrenceResults(ApiRequestResult<CancelOccurenceResult, CancelOccurenceError> result)
        {
            await HandleDeleteOrCancelOccurrenceResults(result);
        }

        /// <summary>
        /// Taking `ISuccessResult` lets both result types use this one success and failure path.
        /// </summary>
        private async Task HandleDeleteOrCancelOccurrenceResults(ISuccessResult result)
        {
            try
            {
                if (result.Success)
                {
                    ClearPopupLoadingSpinner();
                    ParentPage.RefreshEvents = true;
                    // The spinner is cleared and the refresh flag set before this await, so both
                    // happen before the page leaves the navigation stack.
                    await Navigation.PopAsync();
                }
                else
                {
                    // On failure the page stays open, and nothing here tells the user that the
                    // call failed.
                    ClearPopupLoadingSpinner();
                    return;
                }
            }
            catch (Exception e)
            {
                // As in the colour handler, this path clears the spinner, and a null result
                // from DeleteEvent or CancelOccurrence lands here.
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(e);
                return;
            }
        }

        #endregion
    }
}
