/*
 * Holds calling state for the session (setup completion, balance and a page-update flag) as
 * nullable values in the App memory cache, each set with no expiry argument.
 */
#region USING_DIRECTIVES
#endregion

namespace JaltaRix.Data
{
    public static class CallingData 
    {
        public static bool? HasCompleteCallingSetup
        {
            get => App.GetMemoryCache<bool?>("_hasCompleteCallingSetup");
            set => App.SetMemoryCache("_hasCompleteCallingSetup", value);
        }
        public static int? Balance
        {
            get => App.GetMemoryCache<int?>("_callingBalance");
            set => App.SetMemoryCache("_callingBalance", value);
        }
        public static bool? CallingPageHasUpdate
        {
            get => App.GetMemoryCache<bool?>("_callingPageHasUpdate");
            set => App.SetMemoryCache("_callingPageHasUpdate", value);
        }

        /// <summary>
        /// Removes the setup-completion and balance entries and leaves the page-update flag as it
        /// was last set.
        /// </summary>
        public static void Clear()
        {
            App.RemoveMemoryCache("_hasCompleteCallingSetup");
            App.RemoveMemoryCache("_callingBalance");
        }
    }
}
