#region USING_DIRECTIVES

using System;

#endregion

namespace JaltaRix.Data
{
    /// <summary>
    /// The app config as AzureAppConfigManager.AzureAppConfig hands it out. Like the values in
    /// AzureAppConfigData, a value is held in memory for one day from the moment it is set.
    /// </summary>
    public class AzureAppConfig
    {
        public string AcceptedMIME_Android
        {
            get => App.GetMemoryCache<string>("_acceptedMIME_Android");
            set => App.SetMemoryCache("_acceptedMIME_Android", value, DateTimeOffset.Now.AddDays(1));
        }
    }
}
