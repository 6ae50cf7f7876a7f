/*
 * Keeps the unread counts for messages, calendar events and payments in step with the server. The
 * Update methods query the messaging, calendar and money-transfer services and, on success, write
 * the count into AppSettings. The message count goes through SetMessagesBadgeCount, which also
 * writes a cache entry and passes the count to BadgeHelper for the app badge. The Set methods let
 * a caller force a count without a server call, and the calendar and payments ones do nothing when
 * given null. Failures are sent to RaygunHelper and come back as false or are ignored.
 */
using System;
using System.Threading.Tasks;

using JaltaRix.Data;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Results;

namespace JaltaRix.Managers
{
    public class BadgeCountManager
    {
        private readonly MessagingApiService _messagingApiService;
        private readonly CalendarApiService _calendarApiService;
        private readonly MoneyTransferApiService _moneyTransferApiService;

        public BadgeCountManager(MessagingApiService messagingApiService, CalendarApiService calendarApiService,
            MoneyTransferApiService moneyTransferApiService)
        {
            _messagingApiService = messagingApiService;
            _calendarApiService = calendarApiService;
            _moneyTransferApiService = moneyTransferApiService;
        }

        public void SetMessagesBadgeCount(int forceValue)
        {
            try
            {
                // The count is cached as text under "_messagesBadgeCount" with a time one minute
                // from now, before AppSettings and the app badge are updated from the same value.
                App.SetMemoryCache("_messagesBadgeCount", forceValue.ToString(), DateTimeOffset.Now.AddMinutes(1));
                AppSettings.ConversationBadgeCount = forceValue;
                BadgeHelper.SetAppBadgeValue(AppSettings.ConversationBadgeCount);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// With null nothing changes. For example, SetCalendarBadgeCount(3) caches "3" under
        /// "_calendarBadgeCount" and sets AppSettings.CalendarBadgeCount to 3, but it does not call
        /// BadgeHelper.
        /// </summary>
        public void SetCalendarBadgeCount(int? forceValue = null)
        {
            try
            {
                if(forceValue.HasValue)
                {
                    App.SetMemoryCache("_calendarBadgeCount", forceValue.Value.ToString(), DateTimeOffset.Now.AddMinutes(1));
                    AppSettings.CalendarBadgeCount = forceValue.Value;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        public void SetPaymentsBadgeCount(int? forceValue = null)
        {
            try
            {
                if (forceValue.HasValue)
                {
                    App.SetMemoryCache("_paymentsBadgeCount", forceValue.Value.ToString(), DateTimeOffset.Now.AddMinutes(1));
                    AppSettings.PaymentsBadgeCount = forceValue.Value;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Routes a successful count through SetMessagesBadgeCount so that the cache, AppSettings
        /// and the app badge all get the server value; a failed response leaves all three
        /// unchanged.
        /// </summary>
        public async Task<bool> UpdateMessagesBadgeCountAsync()
        {
            try
            {
                ApiRequestResult<int> response = await _messagingApiService.GetNewThreadsCountAsync();

                if (response.Success)
                {
                    SetMessagesBadgeCount(response.Value);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
        public async Task<bool> UpdateCalendarBadgeCountAsync()
        {
            try
            {
                ApiRequestResult<GetNewEventsCountResult, GetNewEventsCountError> response = await _calendarApiService.GetNewEventsCountAsync();

                if (response.Success)
                {
                    App.SetMemoryCache("_calendarBadgeCount", response.Value.ToString(), DateTimeOffset.Now.AddMinutes(1));
                    // Only the Count field of the result goes into AppSettings.
                    AppSettings.CalendarBadgeCount = response.Value.Count;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
        public async Task<bool> UpdatePaymentsBadgeCountAsync()
        {
            try
            {
                // ConfigureAwait(false) lets the rest of the method continue off the caller's
                // context, so the AppSettings write may run on a background thread.
                ALRITRA.Core.DTOs.MoneyTransfer.Response.GetNewTransferCountResponse response = await _moneyTransferApiService.GetNewTransferCountAsync().ConfigureAwait(false);

                if (response.Success)
                {
                    // A successful response updates only AppSettings.PaymentsBadgeCount, with no
                    // cache entry and no BadgeHelper call.
                    AppSettings.PaymentsBadgeCount = response.Value;
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
    }
}
