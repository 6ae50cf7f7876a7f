/*
 * Sends HTTP requests to the app's API and turns each response into a result object, falling back
 * to HTTP status details when the body cannot be deserialized. Every public request or login
 * method calls MakeRequest, which builds a fresh request per attempt inside a Polly wrap
 * (refresh-token policy outside, transient-retry policy inside) and sends it with a per-attempt
 * timeout. GetResponseContentAsync then runs CheckApiResponseAsync, reads the body as a string and
 * disposes the response. Shared state lives in AppSettings: AuthToken is read into outgoing
 * headers and overwritten from a Set-Authorization response header, so later requests use the
 * newest token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Polly;
using JaltaRix.ApiHelpers;
using ALRITRA.Core.Authentication;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Token;
using ALRITRA.Core.DTOs.Token.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using AppSettings = JaltaRix.Data.AppSettings;
using UserData = JaltaRix.Data.UserData;

namespace JaltaRix.Clients
{
    public class ApiRequestClient
    {
        /// <summary>
        /// Shared by every call; the constructor fixes its base address and default headers, so
        /// every request sent through it carries them.
        /// </summary>
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Supplies the 401 policy wrapped around each send and handles token revocation.
        /// </summary>
        private readonly RefreshTokenClient _refreshTokenClient;

        public ApiRequestClient(HttpClient httpClient, RefreshTokenClient refreshTokenClient)
        {
            _httpClient = httpClient;
            _refreshTokenClient = refreshTokenClient;
            // Endpoints passed to the request methods are relative URIs, so they resolve against
            // this base address.
            _httpClient.BaseAddress = new Uri(AppSettings.ApiBaseUrl);
            InitDefaultHeaders();
        }

        public async Task<ApiRequestResult> RequestAsync(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod, int timeout = 60000,
            object bodyParameter = null, Dictionary<string, object> queryParameters = null,
            Dictionary<string, string> headerParameters = null, Tuple<string, byte[]> file = null, bool ignoreAutoLogout = false)
        {
            // The tuple's response message is already disposed at this point; only its status
            // code, success flag and reason phrase are read from here on.
            var (content, responseMessage) = await MakeRequest(apiVersion, apiEndpoint, requestMethod, timeout, bodyParameter, queryParameters, headerParameters, file, ignoreAutoLogout);

            try
            {
                ApiRequestResult result;
                try
                {
                    // A body of null deserializes to null and falls through to the fallback on the
                    // return line.
                    result = JsonConvert.DeserializeObject<ApiRequestResult>(content);
                }
                catch
                {
                    // A body that is not valid JSON for ApiRequestResult ends here, so the error
                    // comes from the HTTP status. Example: a 404 with an HTML page gives ErrorCode
                    // 404 and ErrorMessage "Not Found".
                    result = new ApiRequestResult(responseMessage?.IsSuccessStatusCode ?? false)
                    {
                        ErrorCode = (int?)responseMessage?.StatusCode ?? (int)HttpStatusCode.InternalServerError,
                        ErrorMessage = responseMessage?.ReasonPhrase ?? "Internal server error"
                    };
                }

                return result ??
                       new ApiRequestResult(responseMessage?.IsSuccessStatusCode ?? false)
                       {
                           ErrorCode = (int?)responseMessage?.StatusCode ?? (int)HttpStatusCode.InternalServerError,
                           ErrorMessage = responseMessage?.ReasonPhrase ?? "Internal server error"
                       };
            }
            catch
            {
                // On this path a successful or missing response gets a bare result, while a failed
                // response keeps the raw body text as its ErrorMessage.
                var apiRequestResult = new ApiRequestResult(responseMessage?.IsSuccessStatusCode ?? false);

                if (responseMessage == null || responseMessage.IsSuccessStatusCode)
                    return apiRequestResult;

                apiRequestResult.ErrorCode = (int)responseMessage.StatusCode;
                apiRequestResult.ErrorMessage = content;
                return apiRequestResult;
            }
        }

        public async Task<ApiRequestResult<T>> RequestAsync<T>(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod, int timeout = 60000,
            object bodyParameter = null, Dictionary<string, object> queryParameters = null, Dictionary<string, object> parameters = null,
            Dictionary<string, string> headerParameters = null, Tuple<string, byte[]> file = null, bool ignoreAutoLogout = false) where T : new()
        {
            var (content, responseMessage) = await MakeRequest(apiVersion, apiEndpoint, requestMethod, timeout, bodyParameter, queryParameters, headerParameters, file, ignoreAutoLogout);

            // Data is deserialized straight as T, not inside an envelope; ConvertResponse yields
            // default when nothing fits.
            var convertedResult = ConvertResponse<T>(content);

            var apiRequestResult = convertedResult == null
                ? new ApiRequestResult<T>(default, responseMessage?.IsSuccessStatusCode ?? false)
                : new ApiRequestResult<T>(convertedResult, responseMessage?.IsSuccessStatusCode ?? false);

            // Error fields are set from the HTTP status only, whatever the body held; a missing
            // response counts as a 500 with "Internal server error".
            if (responseMessage?.IsSuccessStatusCode != true)
            {
                apiRequestResult.ErrorCode = (int?)responseMessage?.StatusCode ?? (int)HttpStatusCode.InternalServerError;
                apiRequestResult.ErrorMessage = responseMessage?.ReasonPhrase ?? "Internal server error";
            }

            return apiRequestResult;
        }

        public async Task<ApiRequestResult<T, TE>> RequestAsync<T, TE>(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod, int timeout = 60000,
            object bodyParameter = null, Dictionary<string, object> queryParameters = null, Dictionary<string, object> parameters = null,
            Dictionary<string, string> headerParameters = null, Tuple<string, byte[]> file = null, bool ignoreAutoLogout = false) where T : new() where TE : struct
        {
            var (content, responseMessage) = await MakeRequest(apiVersion, apiEndpoint, requestMethod, timeout, bodyParameter, queryParameters, headerParameters, file, ignoreAutoLogout);

            try
            {
                // The whole body is read as the ApiRequestResult<T, TE> envelope. The fallback,
                // for a null or non-JSON body, carries only the HTTP success flag and reason
                // phrase, with default data and error code.
                return JsonConvert.DeserializeObject<ApiRequestResult<T, TE>>(content) ??
                       new ApiRequestResult<T, TE>(default, responseMessage?.IsSuccessStatusCode ?? false, default, responseMessage?.ReasonPhrase ?? "Internal server error");
            }
            catch
            {
                return new ApiRequestResult<T, TE>(default, responseMessage?.IsSuccessStatusCode ?? false, default, responseMessage?.ReasonPhrase ?? "Internal server error");
            }
        }

        public async Task<T> RequestV2Async<T, TE>(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod,
            object bodyParameter = null,
            Dictionary<string, object> queryParameters = null, Dictionary<string, object> parameters = null,
            Dictionary<string, string> headerParameters = null,
            Tuple<string, byte[]> file = null,
            int timeout = 60000,
            bool ignoreAutoLogout = false) where T : IErrorResult<TE>, ISuccessResult, new() where TE : struct
        {
            var (content, responseMessage) = await MakeRequest(apiVersion, apiEndpoint, requestMethod, timeout, bodyParameter, queryParameters, headerParameters, file, ignoreAutoLogout);

            try
            {
                // When the body parses, Success, ErrorCode and ErrorMessage come from the server's
                // JSON and not from the HTTP status. Only a null or unparseable body falls back to
                // the status flag and reason phrase.
                return JsonConvert.DeserializeObject<T>(content) ??
                       new T
                       {
                           ErrorCode = default,
                           ErrorMessage = responseMessage?.ReasonPhrase ?? "Internal server error",
                           Success = responseMessage?.IsSuccessStatusCode ?? false
                       };
            }
            catch
            {
                return new T
                {
                    ErrorCode = default,
                    ErrorMessage = responseMessage?.ReasonPhrase ?? "Internal server error",
                    Success = responseMessage?.IsSuccessStatusCode ?? false
                };
            }
        }

        public async Task<ApiRequestResult<T, TE>> LoginAsync<T, TE>(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod, string username, string password, MfaTokenData mfaToken = null) where T : new() where TE : struct
        {
            // Passing isLoginRequest as true makes MakeRequest add Basic credentials, the MFA
            // token, the stored MFA cookie and the stored refresh token. ignoreAutoLogout is
            // false, so a 403 here still raises "ExitApplication".
            var (content, responseMessage) = await MakeRequest(apiVersion, apiEndpoint, requestMethod, 60000, null, null, null, null, false, true, mfaToken, username, password);

            try
            {
                return JsonConvert.DeserializeObject<ApiRequestResult<T, TE>>(content) ??
                       new ApiRequestResult<T, TE>(default, responseMessage?.IsSuccessStatusCode ?? false, default, responseMessage?.ReasonPhrase ?? "Internal server error");
            }
            catch
            {
                return new ApiRequestResult<T, TE>(default, responseMessage?.IsSuccessStatusCode ?? false, default, responseMessage?.ReasonPhrase ?? "Internal server error");
            }
        }

        public async Task<T> LoginAsyncV4<T, TE>(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod, string username, string password, MfaTokenData mfaToken = null) where T : IErrorResult<TE>, ISuccessResult, new() where TE : struct
        {
            // Same request as LoginAsync; only the result shape differs, parsed directly as T like
            // RequestV2Async.
            var (content, responseMessage) = await MakeRequest(apiVersion, apiEndpoint, requestMethod, 60000, null, null, null, null, false, true, mfaToken, username, password);

            try
            {
                return JsonConvert.DeserializeObject<T>(content) ??
                       new T
                       {
                           ErrorCode = default,
                           ErrorMessage = responseMessage?.ReasonPhrase ?? "Internal server error",
                           Success = responseMessage?.IsSuccessStatusCode ?? false
                       };
            }
            catch
            {
                return new T
                {
                    ErrorCode = default,
                    ErrorMessage = responseMessage?.ReasonPhrase ?? "Internal server error",
                    Success = responseMessage?.IsSuccessStatusCode ?? false
                };
            }
        }

        public async Task<ApiRequestResult<T, TE>> BiometricLoginAsync<T, TE>(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod, string biometricToken, MfaTokenData mfaToken = null) where T : new() where TE : struct
        {
            // The biometric token travels in its own header. No username or password is passed, so
            // MakeRequest skips the Basic header but still adds the MFA token, cookie and refresh
            // token.
            var headerParameters = new Dictionary<string, string> { { "Biometric", biometricToken } };

            var (content, responseMessage) = await MakeRequest(apiVersion, apiEndpoint, requestMethod, 60000, null, null, headerParameters, null, false, true, mfaToken);

            try
            {
                return JsonConvert.DeserializeObject<ApiRequestResult<T, TE>>(content) ??
                       new ApiRequestResult<T, TE>(default, responseMessage?.IsSuccessStatusCode ?? false, default, responseMessage?.ReasonPhrase ?? "Internal server error");
            }
            catch
            {
                return new ApiRequestResult<T, TE>(default, responseMessage?.IsSuccessStatusCode ?? false, default, responseMessage?.ReasonPhrase ?? "Internal server error");
            }
        }

        /// <summary>
        /// Sends the refresh token as a JSON body through AddRequestParametersTest. Unlike
        /// MakeRequest, it runs no connection check, adds no correlation ID or caller headers, and
        /// never passes ignoreAutoLogout, so a 403 here always raises "ExitApplication".
        /// </summary>
        private async Task<(string, HttpResponseMessage)> MakeBiometricRequest(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod, string refreshToken, int timeout = 60000)
        {
            var retryOn401Policy = await _refreshTokenClient.HandleUnauthorizedErrorAsPolicy(max401RefreshRetry: 1);

            // The request is rebuilt inside the lambda on every attempt because an
            // HttpRequestMessage cannot be sent twice. Headers such as AuthToken are therefore
            // re-read from AppSettings each time.
            var responseMessage = await Policy.WrapAsync(retryOn401Policy,
                                                         RetryHelper.HandleTransientHttpErrorAsPolicy(maxTransientRetry: 5))
                                              .ExecuteAsync(async () =>
            {
                var requestMessage = new HttpRequestMessage
                {
                    RequestUri = new Uri(apiEndpoint, UriKind.Relative),
                    Method = requestMethod
                };

                requestMessage = AddRequestHeaders(requestMessage, apiVersion);
                requestMessage = AddRequestParametersTest(requestMessage, new BiometricTokenRequest { RefreshToken = refreshToken }, null);

                using var cancellationTokenSource = new System.Threading.CancellationTokenSource();
                cancellationTokenSource.CancelAfter(TimeSpan.FromMilliseconds(timeout));

                return await _httpClient.SendAsync(requestMessage, cancellationTokenSource.Token).ConfigureAwait(false);

            }).ConfigureAwait(false);

            var content = await GetResponseContentAsync(responseMessage);

            return (content, responseMessage);
        }

        private async Task<(string, HttpResponseMessage)> MakeRequest(int apiVersion, string apiEndpoint,
            HttpMethod requestMethod, int timeout = 60000,
            object bodyParameter = null, Dictionary<string, object> queryParameters = null,
            Dictionary<string, string> headerParameters = null, Tuple<string, byte[]> file = null, bool ignoreAutoLogout = false,
            bool isLoginRequest = false, MfaTokenData mfaToken = null, string username = null, string password = null)
        {
            // The connectivity check runs once, before any attempt is made.
            ConnectionHelper.PerformConnectionCheck();
            // Created outside the retry lambda, so every attempt of one logical call carries the
            // same X-Correlation-ID.
            var correlationId = Guid.NewGuid().ToString();

            // WrapAsync takes the outer policy first: a 401 handled by this policy re-runs the
            // whole inner transient-retry sequence.
            var retryOn401Policy = await _refreshTokenClient.HandleUnauthorizedErrorAsPolicy(max401RefreshRetry: 1);

            var responseMessage = await Policy.WrapAsync(retryOn401Policy,
                                                         RetryHelper.HandleTransientHttpErrorAsPolicy(maxTransientRetry: 5))
                                              .ExecuteAsync(async () =>
            {
                var requestMessage = new HttpRequestMessage
                {
                    RequestUri = new Uri(apiEndpoint, UriKind.Relative),
                    Method = requestMethod
                };

                requestMessage = AddRequestHeaders(requestMessage, apiVersion, headerParameters);
                requestMessage.Headers.Add("X-Correlation-ID", correlationId);

                if (isLoginRequest)
                {
                    // Basic credentials are added only when both username and password are
                    // non-blank. The value is the Base64 of the UTF-8 bytes of
                    // "username:password".
                    if (!string.IsNullOrWhiteSpace(username) &&
                        !string.IsNullOrWhiteSpace(password))
                    {
                        var encodedCredentials = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes($"{username}:{password}"));
                        requestMessage.Headers.Add("Authorization", $"Basic {encodedCredentials}");
                    }

                    if (mfaToken != null)
                    {
                        requestMessage.Headers.Add("MfaToken", mfaToken.ToEncryptedString());
                    }

                    // The stored MFA cookie and refresh token are sent on every login-type request
                    // when present, including biometric logins.
                    if (!string.IsNullOrEmpty(AppSettings.MfaCookie))
                    {
                        requestMessage.Headers.Add("MfaCookie", AppSettings.MfaCookie);
                    }

                    if (!string.IsNullOrEmpty(AppSettings.RefreshToken))
                    {
                        requestMessage.Headers.Add("refresh-token", AppSettings.RefreshToken);
                    }
                }

                if (file != null)
                {
                    // Uploads the bytes as a single multipart part named "file", with Item1 as its
                    // file name.
                    var multiContent = new MultipartFormDataContent
                    {
                        { new StreamContent(new System.IO.MemoryStream(file.Item2)), "file", file.Item1 }
                    };

                    requestMessage.Content = multiContent;
                }

                // This runs after the file step, so a non-null bodyParameter replaces the
                // multipart content with JSON.
                requestMessage = AddRequestParameters(requestMessage, bodyParameter, queryParameters);

                // Each attempt gets its own cancellation source, so the timeout bounds one attempt
                // and not the total time across retries. The using declaration disposes it once
                // SendAsync returns or throws.
                using var cancellationTokenSource = new System.Threading.CancellationTokenSource();
                cancellationTokenSource.CancelAfter(TimeSpan.FromMilliseconds(timeout));

                return await _httpClient.SendAsync(requestMessage, cancellationTokenSource.Token).ConfigureAwait(false);

            }).ConfigureAwait(false);

            // ignoreAutoLogout reaches CheckApiResponseAsync here, where it decides whether a 403
            // response is acted on.
            var content = await GetResponseContentAsync(responseMessage, ignoreAutoLogout);

            return (content, responseMessage);
        }

        private async Task CheckApiResponseAsync(HttpResponseMessage response, bool ignoreAutoLogout = false)
        {
            try
            {
                // Find returns a default pair when no such header exists, and its null Key makes
                // this test false. The token is stored only when the header's first value is
                // non-empty.
                if (response.Headers.ToList().Find(x => x.Key == "Set-Authorization").Key == "Set-Authorization")
                {
                    var authToken = response.Headers.ToList().Find(x => x.Key == "Set-Authorization").Value?.FirstOrDefault();
                    if (!string.IsNullOrEmpty(authToken))
                    {
                        AppSettings.AuthToken = authToken;
                    }
                }

                // The token above is refreshed even when auto-logout is ignored; only the 403
                // handling is skipped.
                if (ignoreAutoLogout)
                    return;

                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    // A 403 broadcasts "ExitApplication" through MessagingCenter, with the current
                    // Application as sender, for subscribers elsewhere to handle.
                    MessagingCenter.Send(Application.Current, "ExitApplication");
                }
            }catch(Exception ex)
            {
                // Any exception here is reported and swallowed, so reading the response content
                // continues.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task<string> GetResponseContentAsync(HttpResponseMessage responseMessage, bool ignoreAutoLogout = false)
        {
            // Header checks run before the body is read, so a token from Set-Authorization is
            // stored even if reading the body later fails.
            await CheckApiResponseAsync(responseMessage, ignoreAutoLogout).ConfigureAwait(false);

            string responseContent = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
            // Disposing releases the content stream. Callers still read the status code, success
            // flag and reason phrase from this disposed message.
            responseMessage.Dispose();

            return responseContent;
        }

        private HttpRequestMessage AddRequestHeaders(HttpRequestMessage requestMessage, int apiVersion,
            Dictionary<string, string> headerParameters = null)
        {
            try
            {
                // api-version and AID go on every request built here; the next headers depend on
                // login state.
                requestMessage.Headers.Add("api-version", apiVersion.ToString());
                requestMessage.Headers.Add("AID", "App");

                if (AppSettings.LoggedIn)
                {
                    requestMessage.Headers.Add("AuthToken", AppSettings.AuthToken);

                    //UserData.TraceUser defaults to a nullable bool (null/true/false). Explicitly treat null as false.
                    var traceUser = (!AppSettings.EnvironmentName.Equals("Production", StringComparison.InvariantCultureIgnoreCase))
                                    || UserData.TraceUser.HasValue
                                      && UserData.TraceUser.Value;
                    requestMessage.Headers.Add("Trace-User", traceUser ? "1" : "0");
                    if (traceUser)
                    {
                        requestMessage.Headers.Add("User-Id", AppSettings.UserID.ToString() );
                    }
                }

                // Caller headers are added last. A failure inside TryAddHeaderParams is reported
                // there and does not reach this catch.
                TryAddHeaderParams(requestMessage, headerParameters);
                return requestMessage;
            }
            catch (Exception ex)
            {
                // Reported and swallowed: the request goes out with whatever headers were added
                // before the exception.
                RaygunHelper.SendInBackground(ex);
                return requestMessage;
            }
        }

        /// <summary>
        /// Builds the body and query string the same way as AddRequestParameters; only
        /// MakeBiometricRequest calls it.
        /// </summary>
        private static HttpRequestMessage AddRequestParametersTest(HttpRequestMessage requestMessage, object bodyParameter, Dictionary<string, object> queryParameters)
        {
            if (bodyParameter != null)
            {
                var requestParameters = JsonConvert.SerializeObject(bodyParameter);
                requestMessage.Content = new StringContent(requestParameters, System.Text.Encoding.UTF8, "application/json");
            }

            var queryString = new System.Text.StringBuilder();
            if (queryParameters != null && queryParameters.Count > 0)
            {
                var queryParameterFilters = queryParameters.Where(queryParameter => queryParameter.Value != null);

                foreach (var queryParameter in queryParameterFilters)
                {
                    queryString.Append(queryString.Length > 0 ? "&" : "?");
                    queryString.Append(queryParameter.Key + "=" + System.Web.HttpUtility.UrlEncode(queryParameter.Value.ToString()));
                }
            }

            if (queryString.Length > 0)
                requestMessage.RequestUri = new Uri($"{requestMessage.RequestUri}{queryString}", UriKind.Relative);

            return requestMessage;
        }

        private bool InitDefaultHeaders()
        {
            try
            {
                // An empty or whitespace setting falls back to the installed app's version string;
                // the header is left out if both are empty.
                var version = AppSettings.Version;
                if (string.IsNullOrWhiteSpace(version))
                {
                    version = AppInfo.VersionString;
                }
                if (!string.IsNullOrEmpty(version))
                    _httpClient.DefaultRequestHeaders.Add("app-version", version);

                var DevicePlatformVersion = Device.RuntimePlatform + " " + DeviceInfo.VersionString;

                var ManufacturerModel = DeviceInfo.Manufacturer + " " + DeviceInfo.Model;

                if (!string.IsNullOrEmpty(DevicePlatformVersion) && !string.IsNullOrEmpty(ManufacturerModel))
                {
                    // Every character outside the bracketed class becomes a space, so the value
                    // can be used as a header.
                    var expRe = new System.Text.RegularExpressions.Regex(@"[^a-zA-Z0-9 . - _]");
                    var appAgent = $"{expRe.Replace(ManufacturerModel, " ")} {expRe.Replace(DevicePlatformVersion, " ")}";

                    // Added both as a custom app-agent header and as User-Agent. TryParseAdd
                    // returns false and leaves User-Agent unchanged if the value does not parse.
                    _httpClient.DefaultRequestHeaders.Add("app-agent", appAgent);
                    _httpClient.DefaultRequestHeaders.UserAgent.TryParseAdd(appAgent);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is reported and the client keeps whatever default headers were
                // already added; the constructor ignores the returned flag.
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private static bool TryAddHeaderParams(HttpRequestMessage requestMessage,
            Dictionary<string, string> headerParameters = null)
        {
            try
            {
                if (headerParameters == null)
                    return true;

                // Headers are added in dictionary order. If one fails, for example on an invalid
                // value, the ones before it stay on the request and the rest are skipped.
                foreach (var (key, value) in headerParameters)
                    requestMessage.Headers.Add(key, value);

                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private static HttpRequestMessage AddRequestParameters(HttpRequestMessage requestMessage, object bodyParameter = null,
            Dictionary<string, object> queryParameters = null)
        {
            if (bodyParameter != null)
            {
                // Serialized with Newtonsoft defaults and sent as UTF-8 application/json; this
                // replaces any content set earlier on the request.
                var requestParameters = JsonConvert.SerializeObject(bodyParameter);
                requestMessage.Content = new StringContent(requestParameters, System.Text.Encoding.UTF8, "application/json");
            }

            var queryString = new System.Text.StringBuilder();
            if (queryParameters != null && queryParameters.Count > 0)
            {
                // Entries with null values are dropped. Keys are appended unencoded and values are
                // URL-encoded, so {page=2, q="a b", x=null} becomes "?page=2&q=a+b".
                var queryParameterFilters = queryParameters.Where(queryParameter => queryParameter.Value != null);
                foreach (var (key, value) in queryParameterFilters)
                {
                    queryString.Append(queryString.Length > 0 ? "&" : "?");
                    queryString.Append(key + "=" + System.Web.HttpUtility.UrlEncode(value.ToString()));
                }
            }

            if (queryString.Length > 0)
                requestMessage.RequestUri = new Uri($"{requestMessage.RequestUri}{queryString}", UriKind.Relative);

            return requestMessage;
        }

        private static T ConvertResponse<T>(string responseContent)
        {
            try
            {
                // Tries JSON first. A plain-text body fails to parse and falls through to the next
                // steps.
                return JsonConvert.DeserializeObject<T>(responseContent);
            }
            catch
            {
                // Covers T = string: a body such as OK, which is not valid JSON, is returned as it
                // is.
                if (responseContent is T contentType)
                    return contentType;

                try
                {
                    // Last attempt: a type conversion of the raw text to T. If that also throws,
                    // the caller receives default(T).
                    return (T)Convert.ChangeType(responseContent, typeof(T));
                }
                catch
                {
                    return default;
                }
            }
        }

        public async Task<RevokeRefreshTokenResult> RevokeRefreshTokenAsync()
        {
            // Revocation is handled entirely by the refresh-token client and does not go through
            // the request pipeline above.
            return await _refreshTokenClient.PerformRevokeAsync();
        }
    }
}
