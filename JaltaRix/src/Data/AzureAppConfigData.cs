/*
 * Keeps two upload filename rules, the forbidden filename characters and the forbidden file
 * extensions, as strings in the App memory cache rather than in persisted preferences.
 */
#region USING_DIRECTIVES

using System;

#endregion

namespace JaltaRix.Data
{
    public static class AzureAppConfigData
    {
        #region FILE UPLOAD/DOWNLOAD/DELETE/FORBIDEN PROPERTIES
        public static string FilenameForbiddenCharacters
        {
            get => App.GetMemoryCache<string>("_filenameForbiddenCharacters");
            // Each write passes a DateTimeOffset one day after the moment of writing as the
            // entry's expiry.
            set => App.SetMemoryCache("_filenameForbiddenCharacters", value, DateTimeOffset.Now.AddDays(1));
        }

        public static string ForbiddenFileExtensions
        {
            get => App.GetMemoryCache<string>("_forbiddenFileExtensions");
            set => App.SetMemoryCache("_forbiddenFileExtensions", value, DateTimeOffset.Now.AddDays(1));
        }
        #endregion
    }
}
