/*
 * Caches the signed-in user's names, subscription, phone info, account flags, badge counts and
 * allowed file types in the App memory cache under fixed string keys. UserID is the one exception:
 * it reads through to the persisted AppSettings preference. Setters differ in the expiry they
 * pass: seven days for names and some flags, one day or five minutes for the acceptance and video
 * flags, and none for the rest. Clear removes every key used here and zeroes the stored user ID,
 * so any new property needs its key added there.
 */
#region USING_DIRECTIVES

using System;
using System.Collections.Generic;

using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Subscription.Results;
using ALRITRA.Core.Models.Subscription;
using ALRITRA.Core.Models.Calling;

#endregion

namespace JaltaRix.Data
{
    public static class UserData 
    {
        #region REGION: Properties
        
        #region Name Properties
        /// <summary>
        /// Read-only view of the persisted preference, so Clear has to reset it through
        /// AppSettings.
        /// </summary>
        public static int UserID { get => AppSettings.UserID; }
        /// <summary>
        /// Each name setter passes an expiry seven days after the write, computed at the time of
        /// that write.
        /// </summary>
        public static string Name
        {
            get => App.GetMemoryCache<string>("_userName");
            set => App.SetMemoryCache("_userName", value, DateTimeOffset.Now.AddDays(7));
        }
        public static string FirstName
        {
            get => App.GetMemoryCache<string>("_userFirstName");
            set => App.SetMemoryCache("_userFirstName", value, DateTimeOffset.Now.AddDays(7));
        }
        public static string LastName
        {
            get => App.GetMemoryCache<string>("_userLastName");
            set => App.SetMemoryCache("_userLastName", value, DateTimeOffset.Now.AddDays(7));
        }
        public static string Initials
        {
            get => App.GetMemoryCache<string>("_userInitials");
            set => App.SetMemoryCache("_userInitials", value, DateTimeOffset.Now.AddDays(7));
        }
        public static string CoparentName
        {
            get => App.GetMemoryCache<string>("_coparentName");
            set => App.SetMemoryCache("_coparentName", value, DateTimeOffset.Now.AddDays(7));
        }
        public static string CoparentInitials
        {
            get => App.GetMemoryCache<string>("_coparentInitials");
            set => App.SetMemoryCache("_coparentInitials", value, DateTimeOffset.Now.AddDays(7));
        }
        #endregion

        #region Subscription Properties
        /// <summary>
        /// Subscription entries are set without an expiry argument.
        /// </summary>
        public static GetUserSubscriptionResponse UserSubscriptionInfo
        {
            get => App.GetMemoryCache<GetUserSubscriptionResponse>("_userSubscriptionInfo");
            set => App.SetMemoryCache("_userSubscriptionInfo", value);
        }

        public static Subscription ActiveSubscription
        {
            get => App.GetMemoryCache<Subscription>("_activeSubscription");
            set => App.SetMemoryCache("_activeSubscription", value);
        }
        #endregion

        #region Calling Properties
        public static UserMobilePhoneInfo PhoneInfo
        {
            get => App.GetMemoryCache<UserMobilePhoneInfo>("_phoneInfo");
            set => App.SetMemoryCache("_phoneInfo", value);
        }
        #endregion

        #region Account settings properties
        public static bool? MfaEnabled
        {
            get => App.GetMemoryCache<bool?>("_mfaEnabled");
            set => App.SetMemoryCache("_mfaEnabled", value);
        }

        /// <summary>
        /// Stored under "_generalTosAccepted", not under the property name, and that is the key
        /// Clear removes. Its expiry of five minutes after the write is the shortest used here.
        /// </summary>
        public static bool? TosAccepted
        {
            get => App.GetMemoryCache<bool?>("_generalTosAccepted");
            set => App.SetMemoryCache("_generalTosAccepted", value, DateTimeOffset.Now.AddMinutes(5));
        }

        /// <summary>
        /// Calling terms acceptance is kept for one day after each write.
        /// </summary>
        public static bool? CallingTosAccepted
        {
            get => App.GetMemoryCache<bool?>("_callingTosAccepted");
            set => App.SetMemoryCache("_callingTosAccepted", value, DateTimeOffset.Now.AddDays(1));
        }

        /// <summary>
        /// Also five minutes, the same as TosAccepted.
        /// </summary>
        public static bool? AllowsVideoCalls
        {
            get => App.GetMemoryCache<bool?>("_allowsVideoCalls");
            set => App.SetMemoryCache("_allowsVideoCalls", value, DateTimeOffset.Now.AddMinutes(5));
        }

        public static bool? BrandConsistencyEnabled
        {
            get => App.GetMemoryCache<bool?>("_brandConsistencyEnabled");
            set => App.SetMemoryCache("_brandConsistencyEnabled", value, DateTimeOffset.Now.AddDays(7));
        }

        /// <summary>
        /// The key is "_userTraceUser", and a rename has to be matched in Clear.
        /// </summary>
        public static bool? TraceUser
        {
            get => App.GetMemoryCache<bool?>("_userTraceUser");
            set => App.SetMemoryCache("_userTraceUser", value, DateTimeOffset.Now.AddDays(7));
        }
        #endregion

        #region Badge count Properties
        /// <summary>
        /// Separate from AppSettings.CalendarBadgeCount, which is persisted in preferences. This
        /// one lives only in the memory cache and is set with no expiry argument.
        /// </summary>
        public static int? CalendarBadgeCount
        {
            get => App.GetMemoryCache<int?>("_calendarBadgeCount");
            set => App.SetMemoryCache("_calendarBadgeCount", value);
        }
        public static int? MessagesBadgeCount
        {
            get => App.GetMemoryCache<int?>("_messagesBadgeCount");
            set => App.SetMemoryCache("_messagesBadgeCount", value);
        }
        #endregion

        #region Vault properties
        /// <summary>
        /// Set without an expiry argument, like the badge counts and subscription entries.
        /// </summary>
        public static List<string> AllowedFileTypes
        {
            get => App.GetMemoryCache<List<string>>("_allowedFileTypes");
            set => App.SetMemoryCache("_allowedFileTypes", value);
        }
        #endregion


        /// <summary>
        /// Sits outside the named regions but is still removed by Clear.
        /// </summary>
        public static bool? IsAccountMatched
        {
            get => App.GetMemoryCache<bool?>("_isAccountMatched");
            set => App.SetMemoryCache("_isAccountMatched", value);
        }
        #endregion

        #region REGION: Clear all memory cache for UserData
        /// <summary>
        /// Removes all nineteen cache keys used by the properties above, including entries whose
        /// expiry has not yet passed, and resets the persisted user ID to 0.
        /// </summary>
        public static void Clear()
        {
            // Runs first and writes through AppSettings, so UserID reads 0 afterwards. Other
            // AppSettings preferences such as LoggedIn are left unchanged.
            AppSettings.UserID = 0;
            App.RemoveMemoryCache("_userName");
            App.RemoveMemoryCache("_userFirstName");
            App.RemoveMemoryCache("_userLastName");
            App.RemoveMemoryCache("_userInitials");
            App.RemoveMemoryCache("_coparentName");
            App.RemoveMemoryCache("_coparentInitials");
            App.RemoveMemoryCache("_userSubscriptionInfo");
            App.RemoveMemoryCache("_activeSubscription");
            App.RemoveMemoryCache("_phoneInfo");
            App.RemoveMemoryCache("_mfaEnabled");
            App.RemoveMemoryCache("_generalTosAccepted");
            App.RemoveMemoryCache("_callingTosAccepted");
            App.RemoveMemoryCache("_allowsVideoCalls");
            App.RemoveMemoryCache("_calendarBadgeCount");
            App.RemoveMemoryCache("_messagesBadgeCount");
            App.RemoveMemoryCache("_allowedFileTypes");
            App.RemoveMemoryCache("_userTraceUser");
            App.RemoveMemoryCache("_brandConsistencyEnabled");
            App.RemoveMemoryCache("_isAccountMatched");
        }
        #endregion
    }
}
