/*
 * Refreshes and revokes the user's API tokens, building each request from stored settings and
 * device details. A static one-slot semaphore, shared by every instance, lets only one refresh or
 * revoke run at a time. A refresh that finds the gate taken waits for the running call and returns
 * null, while a revoke returns null at once. HandleUnauthorizedErrorAsPolicy hooks the refresh
 * into Polly retries on a 401. A processed refresh response stores any new tokens, renews the
 * shared correlation ID and, on an error code above zero, sends the forced-exit message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Polly;
using Polly.Retry;
using JaltaRix.Data;
using ALRITRA.Core.DTOs.Token.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;

namespace JaltaRix.ApiHelpers;

public class RefreshTokenClient
{
    private readonly HttpClient _client;
    /// <summary>
    /// Initial and maximum count are both one, so a second WaitAsync(0) fails until Release is
    /// called. Because the field is static, the gate covers all instances.
    /// </summary>
    private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Static and shared by all instances. Every attempt of one refresh, Polly retries included,
    /// sends this same ID. It is replaced only after a success response's tokens are stored without
    /// an exception.
    /// </summary>
    private static string _correlationId = Guid.NewGuid().ToString();
    private const int _maxCount = 1;

    public RefreshTokenClient(HttpClient client)
    {
        _client = client;
        // Setting BaseAddress lets the relative Token URIs resolve against it. HttpClient refuses
        // this change once it has sent a request, so the injected client must not have been used
        // yet.
        _client.BaseAddress = new Uri(AppSettings.ApiBaseUrl);
    }

    /// <summary>
    /// Makes a policy that retries a request answered with 401 up to max401RefreshRetry times, running a
    /// token refresh before each retry.
    /// </summary>
    public async Task<AsyncRetryPolicy<HttpResponseMessage>> HandleUnauthorizedErrorAsPolicy(int max401RefreshRetry = 1)
    {
        // Only results are handled, so exceptions from the request pass straight through. Example:
        // with the default of one, a 401 runs one refresh and one resend, and a second 401 is
        // returned to the caller.
        return Policy
            .HandleResult<HttpResponseMessage>(message => message.StatusCode == HttpStatusCode.Unauthorized)
            .RetryAsync(max401RefreshRetry, async (outcome, retryNumber, context) =>
            {
                await PerformRefreshAsync(outcome);
            });
    }

    public async Task<RefreshTokenResult> PerformRefreshAsync(DelegateResult<HttpResponseMessage> outcome = null)
    {
        RefreshTokenResult result = null;

        IEnumerable<string> authTokenHeader;
        // Example: a request sent with token A gets a 401, but the stored token is already B, so
        // null is returned without sending a request. If there is no outcome, as on a direct call,
        // or no AuthToken header, this check is skipped.
        if (outcome != null &&
            outcome.Result.RequestMessage.Headers.TryGetValues("AuthToken", out authTokenHeader) &&
            AppSettings.AuthToken != authTokenHeader.FirstOrDefault())
        {
            // token is out of date, no need to send a refresh request
            return result;
        }

        // A zero timeout tries the gate without waiting and returns false at once when the gate is
        // held.
        if (await semaphoreSlim.WaitAsync(0)) // free to perform a refresh
        {
            try
            {
                if (!AppSettings.LoggedIn)
                {
                    return result;
                }

                result = await RefreshAccessTokenAsync();
                return result;
            }
            catch (Exception e)
            {
                // Every exception here, including NoConnectionException from the offline check, is
                // reported in the background and becomes a null result; finally then releases the
                // gate.
                RaygunHelper.SendInBackground(e);
                return null;
            }
            finally
            {
                // An ErrorCode above zero has already released the gate inside RefreshAccessTokenAsync,
                // and a waiting caller may hold it by now, so it is not released a second time here.
                if (semaphoreSlim.CurrentCount < 1 && !(result?.ErrorCode > 0))
                {
                    semaphoreSlim.Release();
                }
            }
        }
        else // not possible to perform a refresh
        {
            // Waits for the running refresh or revoke to finish, then releases at once so the next
            // waiter can also pass. The caller gets null, not the other call's result, even when
            // that call succeeded.
            await semaphoreSlim.WaitAsync();
            semaphoreSlim.Release();
            return result;
        }
    }

    public async Task<RefreshTokenResult> RefreshAccessTokenAsync()
    {
        // When offline, this throws NoConnectionException before any request is built or any
        // policy runs.
        ConnectionHelper.PerformConnectionCheck();

        // The operation-cancelled policy is the outer one and the transient-error policy the inner
        // one. Each send passes through both, and a cancellation that escapes the inner retries
        // reaches the outer policy.
        HttpResponseMessage response = await RetryHelper
            .HandleOperationCanceledErrorAsPolicy(2, 1)
            .WrapAsync(RetryHelper.HandleTransientHttpErrorAsPolicy(5, 1))
            .ExecuteAsync(async () =>
            {
                try
                {
                    // A new message is built for every attempt, because HttpClient will not send
                    // the same HttpRequestMessage twice.
                    var postMessage = new HttpRequestMessage()
                    {
                        RequestUri = new Uri("api/Token/Refresh", UriKind.Relative),
                        Method = HttpMethod.Post
                    };

                    postMessage.Headers.Add("X-Correlation-ID", _correlationId);
                    postMessage.Headers.Add("refresh-token", AppSettings.RefreshToken);
                    postMessage.Headers.Add("api-version", "4");

                    string deviceOS = $"{Device.RuntimePlatform} {Xamarin.Essentials.DeviceInfo.VersionString}";
                    string deviceModel = $"{Xamarin.Essentials.DeviceInfo.Manufacturer} {Xamarin.Essentials.DeviceInfo.Model}";
                    if (!string.IsNullOrEmpty(deviceOS) && !string.IsNullOrEmpty(deviceModel))
                    {
                        postMessage.Headers.Add("app-agent", $"{deviceModel} {deviceOS}");
                    }

                    // A UserID of zero counts as unset, so no user-id header is sent.
                    if (AppSettings.UserID != 0)
                    {
                        postMessage.Headers.Add("user-id", AppSettings.UserID.ToString());
                    }

                    // Allow 15 seconds for request to complete
                    var timeout = TimeSpan.FromSeconds(15);
                    // The source is created per attempt, so each retry gets its own full 15
                    // seconds. When time runs out, SendAsync throws an OperationCanceledException,
                    // which goes back to the policies.
                    using var cancellationTokenSource = new CancellationTokenSource(timeout);

                    return await _client.SendAsync(postMessage, cancellationTokenSource.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (HttpRequestException)
                {
                    throw;
                }
            })
            .ConfigureAwait(false);

        RefreshTokenResult result = null;
        // A non-success status after all retries returns null without reading the body. This is
        // the same value PerformRefreshAsync returns when it skips a refresh.
        if (response.IsSuccessStatusCode)
        {
            string content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            try
            {
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<RefreshTokenResult>(content);

                // An empty body or a JSON null deserializes to null. It is replaced by a result
                // with ErrorCode None and Success true, since this branch runs only on a success
                // status.
                if (result == null)
                {
                    result = new()
                    {
                        ErrorCode = UserTokenResultError.None,
                        ErrorMessage = response?.ReasonPhrase ?? "Internal server error",
                        Success = response?.IsSuccessStatusCode ?? false,
                    };
                }

                // Each token is stored only when the response carries it, so a missing one keeps
                // its old value. For RefreshToken, the value stored is its Token string.
                if (result.AuthToken != null)
                {
                    AppSettings.AuthToken = result.AuthToken;
                }

                if (result.RefreshToken != null)
                {
                    AppSettings.RefreshToken = result.RefreshToken.Token;
                }

                _correlationId = Guid.NewGuid().ToString();

                // Any error code above zero signs the user out. The gate is released here, and the
                // error code check in finally stops it being released twice.
                if (result.ErrorCode > 0)
                {
                    // Automatically sign the user out as the refresh token is no longer valid
                    semaphoreSlim.Release();
                    MessagingCenter.Send(Application.Current, "ForceExitApplication");
                }
            }
            catch
            {
                // A parse failure, or any exception while storing tokens or sending the exit
                // message, is swallowed and replaced by a result with ErrorCode None.
                result = new()
                {
                    ErrorCode = UserTokenResultError.None,
                    ErrorMessage = response?.ReasonPhrase ?? "Internal server error",
                    Success = response?.IsSuccessStatusCode ?? false,
                };
            }

            return result;
        }
        else
        {
            return result;
        }
    }

    public async Task<RevokeRefreshTokenResult> PerformRevokeAsync()
    {
        if (await semaphoreSlim.WaitAsync(0)) // free to perform a revoke
        {
            try
            {
                if (!AppSettings.LoggedIn)
                {
                    return null;
                }

                return await RevokeAccessTokenAsync();
            }
            finally
            {
                // Releasing only while the count is below one keeps it from going past the maximum
                // of one, which would throw SemaphoreFullException.
                if (semaphoreSlim.CurrentCount < 1)
                {
                    semaphoreSlim.Release();
                }
            }
        }
        else // not possible to perform a revoke
        {
            // Unlike the busy branch in PerformRefreshAsync, this does not wait for the running
            // call.
            return null;
        }
    }

    public async Task<RevokeRefreshTokenResult> RevokeAccessTokenAsync()
    {
        // Revoke has no catch, so NoConnectionException and send failures, including the 20-second
        // timeout, reach the caller of PerformRevokeAsync.
        ConnectionHelper.PerformConnectionCheck();

        HttpResponseMessage response = null;
        // Each call gets its own correlation ID; revoke never changes the shared refresh ID.
        var correlationId = Guid.NewGuid().ToString();
        HttpRequestMessage revokeMessage = new()
        {
            RequestUri = new Uri("api/Token/Revoke", UriKind.Relative),
            Method = HttpMethod.Post
        };

        revokeMessage.Headers.Add("X-Correlation-ID", correlationId);
        revokeMessage.Headers.Add("refresh-token", AppSettings.RefreshToken);
        revokeMessage.Headers.Add("api-version", "3");

        string deviceOS = $"{Device.RuntimePlatform} {Xamarin.Essentials.DeviceInfo.VersionString}";
        string deviceModel = $"{Xamarin.Essentials.DeviceInfo.Manufacturer} {Xamarin.Essentials.DeviceInfo.Model}";
        if (!string.IsNullOrEmpty(deviceOS) && !string.IsNullOrEmpty(deviceModel))
        {
            revokeMessage.Headers.Add("app-agent", $"{deviceModel} {deviceOS}");
        }

        if (AppSettings.UserID != 0)
        {
            revokeMessage.Headers.Add("user-id", AppSettings.UserID.ToString());
        }

        using (var cancellationTokenSource = new CancellationTokenSource())
        {
            // Allow 20 seconds for refresh token request to complete
            var revokeTimeout = TimeSpan.FromSeconds(20);
            cancellationTokenSource.CancelAfter(revokeTimeout);
            response = await _client.SendAsync(revokeMessage, cancellationTokenSource.Token).ConfigureAwait(false);
        }

        // Whenever this method returns normally, the result is non-null. A non-success status, an
        // unreadable body and a JSON null all give UpdateSuccessful and Success false with
        // ErrorCode None.
        if (response.IsSuccessStatusCode)
        {
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            RevokeRefreshTokenResult result;
            try
            {
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<RevokeRefreshTokenResult>(content);
            }
            catch
            {
                result = new RevokeRefreshTokenResult
                {
                    UpdateSuccessful = false,
                    Success = false,
                    ErrorCode = RevokeRefreshTokenResultError.None
                };
            }

            if (result == null)
            {
                result = new RevokeRefreshTokenResult
                {
                    UpdateSuccessful = false,
                    Success = false,
                    ErrorCode = RevokeRefreshTokenResultError.None
                };
            }

            revokeMessage.Dispose();
            return result;
        }

        revokeMessage.Dispose();

        return new RevokeRefreshTokenResult
        {
            UpdateSuccessful = false,
            Success = false,
            ErrorCode = RevokeRefreshTokenResultError.None
        };
    }
}
