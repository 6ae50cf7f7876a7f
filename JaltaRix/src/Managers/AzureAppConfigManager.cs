/*
 * Fetches three configuration strings from AzureAppConfigurationApiService and holds them for
 * later checks: forbidden filename characters, forbidden file extensions and accepted Android MIME
 * types. Each Get method calls the service and stores the string only when the result succeeds. It
 * returns that success as a bool, and any exception goes to RaygunHelper.SendInBackground and
 * becomes false. Each EmptyCheck variant returns true at once when a non-blank value is already
 * held; otherwise it runs its Get method, so repeated calls reach the service only while the value
 * is missing. The two filename values are written through AzureAppConfigData, while the MIME value
 * lives in this instance's AzureAppConfig.
 */
using System;
using System.Threading.Tasks;


using ALRITRA.Core.DTOs;
using JaltaRix.Services.Api;
using JaltaRix.Data;

namespace JaltaRix.Managers
{
    public class AzureAppConfigManager
    {
        private readonly AzureAppConfigurationApiService _azureAppConfigurationApiService;

        public AzureAppConfigManager(AzureAppConfigurationApiService azureAppConfigurationApiService)
        {
            _azureAppConfigurationApiService = azureAppConfigurationApiService;
        }

        /// <summary>
        /// Created once with the manager and never replaced, so it holds the Android MIME value for
        /// this instance only, unlike the filename values kept in AzureAppConfigData.
        /// </summary>
        public AzureAppConfig AzureAppConfig { get; } = new AzureAppConfig();

        public async Task<bool> GetFilenameForbiddenCharacters()
        {
            try
            {
                ApiRequestResult<object> response = await _azureAppConfigurationApiService.GetForbiddenFilenameCharacters();

                if (!response.Success)
                {
                    return false;
                }

                // A Value that is not a string becomes null through "as", yet the method still
                // returns true; the EmptyCheck variant then treats it as missing and fetches
                // again.
                AzureAppConfigData.FilenameForbiddenCharacters = response.Value as string;
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Blank or whitespace-only text counts as missing, so a value of " " triggers a fresh
        /// fetch just like null does.
        /// </summary>
        public async Task<bool> GetFilenameForbiddenCharactersEmptyCheck()
        {
            if (!string.IsNullOrWhiteSpace(AzureAppConfigData.FilenameForbiddenCharacters))
            {
                return true;
            }

            bool wasSuccess = await GetFilenameForbiddenCharacters();

            return wasSuccess;
        }

        public async Task<bool> GetFileForbiddenExtensions()
        {
            try
            {
                ApiRequestResult<object> response = await _azureAppConfigurationApiService.GetForbiddenFileExtentions();

                if (!response.Success)
                {
                    return false;
                }

                AzureAppConfigData.ForbiddenFileExtensions = response.Value as string;
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public async Task<bool> GetFileForbiddenExtensionsEmptyCheck()
        {
            if (!string.IsNullOrWhiteSpace(AzureAppConfigData.ForbiddenFileExtensions))
            {
                return true;
            }

            bool wasSuccess = await GetFileForbiddenExtensions();

            return wasSuccess;
        }

        public async Task<bool> GetAcceptedMIME_Android()
        {
            try
            {
                ApiRequestResult<object> response = await _azureAppConfigurationApiService.GetAcceptedMIME_Android();

                if (!response.Success)
                {
                    return false;
                }

                // Same "as string" rule as the filename values: a non-string Value is stored as
                // null and the method still reports success.
                AzureAppConfig.AcceptedMIME_Android = response.Value as string;
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public async Task<bool> GetAcceptedMIME_AndroidEmptyCheck()
        {
            if (!string.IsNullOrWhiteSpace(AzureAppConfig.AcceptedMIME_Android))
            {
                return true;
            }

            return await GetAcceptedMIME_Android();
        }
    }
}
