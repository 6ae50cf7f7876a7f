/*
 * Gives each HTTP verb a set of overloads that differ only in result shape: a plain
 * ApiRequestResult, ApiRequestResult<T>, ApiRequestResult<T, E>, or a V2/V4 type T that implements
 * IErrorResult<E> and ISuccessResult and is returned directly. Each method builds the route
 * string, picks the HttpMethod and forwards its arguments to the stored ApiRequestClient, leaving
 * sending, deserialization, timeouts and auto-logout to it. Three GET overloads turn an optional
 * dto into query parameters by a JSON round trip. The class keeps no state of its own besides the
 * client reference.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using JaltaRix.Clients;
using JaltaRix.Interfaces;
using ALRITRA.Core.Authentication;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Token.Results;
using ALRITRA.Core.Models.ApiVersions;

namespace JaltaRix.Services.Api
{
    /// <summary>
    /// Builds "api/{controller}/{method}" routes and hands them to ApiRequestClient. Some overloads
    /// drop the "/method" part when the method is blank; the others always append it, so an empty
    /// method there yields a trailing slash.
    /// </summary>
    public class BaseApiService
    {
        /// <summary>
        /// Every method awaits this client without catching, so any exception it throws reaches the
        /// caller; AzureAppConfigurationApiService and BuyMinutesApiService catch and convert them.
        /// </summary>
        private readonly ApiRequestClient _apiRequestClient;

        public BaseApiService(ApiRequestClient apiRequestClient)
        {
            _apiRequestClient = apiRequestClient;
        }

        /// <summary>
        /// Returns the untyped result and passes no timeout, so the client's default applies.
        /// Example: controller "BuyMinutes" with method "GetPlans" gives "api/BuyMinutes/GetPlans";
        /// with method "" it gives "api/BuyMinutes".
        /// </summary>
        public async Task<ApiRequestResult> GetAsync(int apiVersion, string controller, string method, Dictionary<string, object> queryParameters = null, Dictionary<string, string> headerParameters = null)
        {
            // A null, empty or whitespace method gives "api/{controller}" with no trailing slash.
            return await _apiRequestClient.RequestAsync(apiVersion, $"api/{controller}" + (string.IsNullOrWhiteSpace(method) ? "" : "/" + method), HttpMethod.Get, queryParameters: queryParameters, headerParameters: headerParameters);
        }

        /// <summary>
        /// Always a POST, and the route always appends "/method". The username, password and
        /// optional MFA token go to the client unchanged; how they are encoded is decided there.
        /// </summary>
        public async Task<ApiRequestResult<T, E>> LoginAsync<T, E>(int apiVersion, string controller, string method, string username, string password, MfaTokenData mfaToken = null) where T : new() where E : struct
        {
            return await _apiRequestClient.LoginAsync<T, E>(apiVersion, $"api/{controller}/{method}", HttpMethod.Post, username, password, mfaToken);
        }

        /// <summary>
        /// Same inputs as LoginAsync, but the result type T carries its own success flag and error
        /// value instead of being wrapped.
        /// </summary>
        public async Task<T> LoginAsyncV4<T, E>(int apiVersion, string controller, string method, string username, string password, MfaTokenData mfaToken = null) where T : IErrorResult<E>, ISuccessResult, new() where E : struct
        {
            return await _apiRequestClient.LoginAsyncV4<T, E>(apiVersion, $"api/{controller}/{method}", HttpMethod.Post, username, password, mfaToken);
        }

        /// <summary>
        /// Mirrors LoginAsync with a single biometric token in place of username and password.
        /// </summary>
        public async Task<ApiRequestResult<T, E>> BiometricLoginAsync<T, E>(int apiVersion, string controller, string method, string biometricToken, MfaTokenData mfaToken = null) where T : new() where E : struct
        {
            return await _apiRequestClient.BiometricLoginAsync<T, E>(apiVersion, $"api/{controller}/{method}", HttpMethod.Post, biometricToken, mfaToken);
        }

        /// <summary>
        /// A non-null dto is turned into query parameters by serializing it to JSON and reading it
        /// back as a dictionary. Its property names therefore follow JSON serializer naming, and
        /// nested objects arrive as JSON tokens, not flat values.
        /// </summary>
        public async Task<ApiRequestResult<T>> GetAsync<T>(int apiVersion, string controller, string method, object dto = null, int timeout = 60000, Dictionary<string, string> headerParameters = null, bool ignoreAutoLogout = false) where T : new()
        {
            // Null dto means no query parameters at all, not an empty dictionary.
            Dictionary<string, object> queryParameters;

            // Example of the round trip: new { PageSize = 20, Name = (string)null } serializes to
            // {"PageSize":20,"Name":null}, and reading it back gives "PageSize" as a long 20 and
            // "Name" with a null value, because Newtonsoft reads integers into object as Int64 and
            // includes nulls by default.
            if (dto != null)

                queryParameters = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(dto));
            else
                queryParameters = null;
            
            // The timeout goes positionally as the fourth argument; headers and ignoreAutoLogout
            // are passed by name so the client's other optional parameters keep their defaults.
            return await _apiRequestClient.RequestAsync<T>(
                apiVersion,
                $"api/{controller}/{method}",
                HttpMethod.Get,
                timeout,
                queryParameters: queryParameters,
                headerParameters: headerParameters,
                ignoreAutoLogout: ignoreAutoLogout
            );
        }

        /// <summary>
        /// Takes ready-made query parameters, with a 60000 ms timeout written as 60 * 1000, the
        /// same default as the other overloads.
        /// </summary>
        public async Task<ApiRequestResult<T>> GetAsync<T>(int apiVersion, string controller, string method, Dictionary<string, object> queryParameters, int timeout = 60 * 1000) where T : new()
        {
            // A call such as GetAsync<T>(v, c, m, someDictionary) binds here rather than to the
            // dto overload, because Dictionary<string, object> is more specific than object, so
            // the dictionary is sent as is instead of being serialized. Headers and
            // ignoreAutoLogout are not forwarded.
            return await _apiRequestClient.RequestAsync<T>(
                apiVersion,
                $"api/{controller}/{method}",
                HttpMethod.Get,
                timeout,
                queryParameters: queryParameters
            );
        }

        /// <summary>
        /// Uses the same dto-to-query conversion as above but passes no timeout, so
        /// ApiRequestClient's own default applies.
        /// </summary>
        public async Task<ApiRequestResult<T, E>> GetAsync<T, E>(int apiVersion, string controller, string method, object dto = null, bool ignoreAutoLogout = false) where T : new() where E : struct
        {
            Dictionary<string, object> queryParameters;

            if (dto != null)
                queryParameters = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(dto));
            else
                queryParameters = null;

            // Neither headers nor a timeout are forwarded, so only the query string and the
            // auto-logout flag differ from the client's defaults.
            return await _apiRequestClient.RequestAsync<T, E>(
                apiVersion,
                $"api/{controller}/{method}",
                HttpMethod.Get,
                queryParameters: queryParameters,
                ignoreAutoLogout: ignoreAutoLogout
            );
        }

        /// <summary>
        /// The result type carries its own success flag and error enum instead of being wrapped in
        /// ApiRequestResult.
        /// </summary>
        public async Task<T> GetV2Async<T, E>(int apiVersion, string controller, string method, object dto = null, bool ignoreAutoLogout = false) where T : IErrorResult<E>, ISuccessResult, new() where E : struct
        {
            Dictionary<string, object> queryParameters;

            if (dto != null)
                queryParameters = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(dto));
            else
                queryParameters = null;

            // Like the overload above, this sends no headers and no timeout; only the dto-derived
            // query string and the auto-logout flag are passed.
            return await _apiRequestClient.RequestV2Async<T, E>(
                apiVersion,
                $"api/{controller}/{method}",
                HttpMethod.Get,
                queryParameters: queryParameters,
                ignoreAutoLogout: ignoreAutoLogout
            );
        }

        /// <summary>
        /// This overload can also send a file as a name and bytes pair alongside the body.
        /// </summary>
        public async Task<ApiRequestResult> PostAsync(int apiVersion, string controller, string method, object requestDto, Dictionary<string, object> queryParameters = null, Dictionary<string, string> headerParameters = null, Tuple<string, byte[]> file = null, int timeout = 60000, bool ignoreAutoLogout = false)
        {
            // The file tuple is forwarded with the body; BuyMinutesApiService relies on the
            // blank-method rule here to post to "api/BuyMinutes".
            return await _apiRequestClient.RequestAsync(
                apiVersion,
                $"api/{controller}" + (string.IsNullOrWhiteSpace(method) ? "" : "/" + method),
                HttpMethod.Post,
                timeout,
                bodyParameter: requestDto,
                queryParameters: queryParameters,
                headerParameters: headerParameters,
                file: file,
                ignoreAutoLogout: ignoreAutoLogout
            );
        }

        public async Task<ApiRequestResult<T>> PostAsync<T>(int apiVersion, string controller, string method, object requestDto, Dictionary<string, string> headerParameters = null, int timeout = 60000, bool ignoreAutoLogout = false) where T : new()
        {
            // No query parameters or file can be sent through this overload, and "/method" is
            // always appended.
            return await _apiRequestClient.RequestAsync<T>(
                apiVersion,
                $"api/{controller}/{method}",
                HttpMethod.Post,
                timeout,
                bodyParameter: requestDto,
                headerParameters: headerParameters,
                ignoreAutoLogout: ignoreAutoLogout
            );
        }

        public async Task<ApiRequestResult<T, E>> PostAsync<T, E>(int apiVersion, string controller, string method, object requestDto = null) where T : new() where E : struct
        {
            // Only the body is forwarded; timeout, headers and the auto-logout flag all fall back
            // to the client's defaults.
            return await _apiRequestClient.RequestAsync<T, E>(
                apiVersion,
                $"api/{controller}/{method}",
                HttpMethod.Post,
                bodyParameter: requestDto
            );
        }

        public async Task<T> PostV2Async<T, E>(int apiVersion, string controller, string method, object requestDto = null, Dictionary<string, string> headerParameters = null, Tuple<string, byte[]> file = null, int timeout = 60000, bool ignoreAutoLogout = false, Dictionary<string, object> queryParameters = null) where T : IErrorResult<E>, ISuccessResult, new() where E : struct
        {
            // Every argument, timeout included, is passed by name. queryParameters is the last
            // parameter, so callers that only need it must name it to skip the file and timeout.
            return await _apiRequestClient.RequestV2Async<T, E>(
                apiVersion,
                $"api/{controller}/{method}",
                HttpMethod.Post,
                bodyParameter: requestDto,
                queryParameters: queryParameters,
                headerParameters: headerParameters,
                file: file,
                timeout: timeout,
                ignoreAutoLogout: ignoreAutoLogout
            );
        }

        public async Task<RevokeRefreshTokenResult> RevokeRefreshTokenAsync()
        {
            // Needs no route; the client chooses the endpoint. ConfigureAwait(false) lets the
            // continuation resume on any thread, unlike the other methods here, which keep the
            // captured context.
            return await _apiRequestClient.RevokeRefreshTokenAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The body is passed as requestDto, with the query string alongside it.
        /// </summary>
        public async Task<ApiRequestResult> PutAsync(int apiVersion, string controller, string method, object bodyParameter = null, Dictionary<string, object> queryParameters = null, int timeout = 60 * 1000)
        {
            // The body travels under the bodyParameter name, and a blank method drops the
            // "/method" segment.
            return await _apiRequestClient.RequestAsync(
                apiVersion,
                $"api/{controller}" + (string.IsNullOrWhiteSpace(method) ? "" : "/" + method),
                HttpMethod.Put,
                timeout,
                bodyParameter: bodyParameter,
                queryParameters: queryParameters
            );
        }

        /// <summary>
        /// Sends no body, only query parameters, and uses ApiRequestClient's default timeout.
        /// </summary>
        public async Task<ApiRequestResult<T>> PutAsync<T>(int apiVersion, string controller, string method, Dictionary<string, object> queryParameters = null) where T : new()
        {
            // No timeout is forwarded here, unlike the other PUT overloads.
            return await _apiRequestClient.RequestAsync<T>(
                apiVersion,
                $"api/{controller}" + (string.IsNullOrWhiteSpace(method) ? "" : "/" + method),
                HttpMethod.Put,
                queryParameters: queryParameters
            );
        }

        public async Task<T> PutV2Async<T, E>(int apiVersion, string controller, string method, object requestDto = null, Dictionary<string, string> headerParameters = null, Tuple<string, byte[]> file = null, int timeout = 60000, bool ignoreAutoLogout = false) where T : IErrorResult<E>, ISuccessResult, new() where E : struct
        {
            // Unlike PostV2Async, this overload has no query-parameter argument, so data must go
            // in the body, headers or file.
            return await _apiRequestClient.RequestV2Async<T, E>(
                apiVersion,
                $"api/{controller}/{method}",
                HttpMethod.Put,
                bodyParameter: requestDto,
                headerParameters: headerParameters,
                file: file,
                timeout: timeout,
                ignoreAutoLogout: ignoreAutoLogout
            );
        }

        /// <summary>
        /// The timeout defaults to 60 * 1000 ms, which is 60 seconds.
        /// </summary>
        public async Task<ApiRequestResult> DeleteAsync(int apiVersion, string controller, string method, Dictionary<string, object> queryParameters = null, int timeout = 60 * 1000)
        {
            // Sends no body; any data for the delete must travel in the query string.
            return await _apiRequestClient.RequestAsync(
                apiVersion, 
                $"api/{controller}" + (string.IsNullOrWhiteSpace(method) ? "" : "/" + method), 
                HttpMethod.Delete, 
                timeout, 
                queryParameters: queryParameters
            );
        }
    }
}
