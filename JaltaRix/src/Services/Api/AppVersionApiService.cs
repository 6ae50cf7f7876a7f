/*
 * Asks the server whether the running app version and build are still accepted, and keeps a
 * successful answer in the in-memory cache for one hour. GetIsVersionValidAsync sends the request
 * through the shared base service as a V2 GET and turns any exception into an error result through
 * the helper. VersionCheckAsync builds that request from the app version and the platform build
 * string, then reads the result into a nullable flag.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs.AppVersion.Requests;
using ALRITRA.Core.DTOs.AppVersion.Results;
using ALRITRA.Core.DTOs.Token.Results;
using ALRITRA.Core.Models.ApiVersions;
using Xamarin.Essentials;

namespace JaltaRix.Services.Api
{
    public class AppVersionApiService
    {
        private readonly BaseApiService _baseApiService;

        public AppVersionApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<GetIsVersionValidResult> GetIsVersionValidAsync(GetIsVersionValidRequest request)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetIsVersionValidResult, GetIsVersionValidError>((int)ApiVersion.V2, "AppVersion", "GetIsVersionValid", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetIsVersionValidResult, GetIsVersionValidError>(e);
            }
        }

        /// <summary>
        /// Returns the server's or the cached true/false, and null when the call reports failure or
        /// anything throws, so null means unknown rather than invalid.
        /// </summary>
        public async Task<bool?> VersionCheckAsync(bool checkCache)
        {
            try
            {
                if (checkCache)
                {
                    // The cache holds the flag as text written by bool.ToString, such as "True". A
                    // missing or empty entry falls through to a fresh server call, and text
                    // Convert.ToBoolean cannot parse throws and ends in the catch, which returns
                    // null.
                    var appVersionValid = App.GetMemoryCache<string>("_appVersionValid");

                    if (!string.IsNullOrEmpty(appVersionValid))
                    {
                        var valid = Convert.ToBoolean(appVersionValid);

                        return valid;
                    }
                }

                var appVersion = App.GetAppVersion();
                var buildString = AppInfo.BuildString;

                var result = await GetIsVersionValidAsync(new GetIsVersionValidRequest(appVersion, buildString));

                if (result.Success)
                {
                    var isValid = result.Valid;

                    // Only successful answers are cached, so after a failure the next call asks
                    // the server again; the entry expires one hour after this moment.
                    App.SetMemoryCache("_appVersionValid", isValid.ToString(), DateTimeOffset.Now.AddHours(1));

                    return isValid;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
    }
}
