using System;
using System.Net;
using System.Net.Http;
using Polly;
using Polly.Retry;

namespace ALRITRA.Core.Helpers
{
    /// <summary>
    /// The retry policies the app's HTTP clients wrap around each request. Both wait the given number
    /// of seconds before each retry; the callers nest them (cancellations outside, transient errors
    /// inside), so every retried cancellation gets a fresh set of transient retries.
    /// </summary>
    public static class RetryHelper
    {
        /// <summary>
        /// Retries when the request throws HttpRequestException or answers 408 or any 5xx status.
        /// Other statuses, 401 included, are passed back to the caller untouched.
        /// </summary>
        public static AsyncRetryPolicy<HttpResponseMessage> HandleTransientHttpErrorAsPolicy(int maxTransientRetry, int secondsBetweenRetries = 1)
        {
            return Policy
                .Handle<HttpRequestException>()
                .OrResult<HttpResponseMessage>(IsTransientError)
                .WaitAndRetryAsync(maxTransientRetry, retryNumber => TimeSpan.FromSeconds(secondsBetweenRetries));
        }

        /// <summary>
        /// Retries when the request is cancelled, which is how a request timeout ends
        /// (TaskCanceledException derives from OperationCanceledException).
        /// </summary>
        public static AsyncRetryPolicy HandleOperationCanceledErrorAsPolicy(int maxCanceledRetry, int secondsBetweenRetries = 1)
        {
            return Policy
                .Handle<OperationCanceledException>()
                .WaitAndRetryAsync(maxCanceledRetry, retryNumber => TimeSpan.FromSeconds(secondsBetweenRetries));
        }

        private static bool IsTransientError(HttpResponseMessage response)
        {
            return response.StatusCode == HttpStatusCode.RequestTimeout || (int)response.StatusCode >= 500;
        }
    }
}
