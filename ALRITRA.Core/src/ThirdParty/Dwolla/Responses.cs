/*
 * Response models for a JSON API whose bodies carry _links and _embedded keys. List responses
 * derive from BaseGetResponse<T>. Each concrete Get…Response redeclares Embedded with its own
 * Embed subclass bound to _embedded, and that subclass returns its named list from Results so
 * callers can read the items generically. RestResponse<T> bundles the HTTP response, the parsed
 * body, the raw text and any ErrorResponse, and it reads the request ID header when constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Dwolla
{
    /// <summary>
    /// Newtonsoft.Json cannot create an interface-typed property without extra type handling, and
    /// the concrete Embedded redeclarations below give it a class to build. Total is read from the
    /// body, separately from how many items Embedded holds.
    /// </summary>
    public abstract class BaseGetResponse<T> : BaseResponse, IEmbeddedResponse<T>
    {
        [JsonProperty(PropertyName = "_embedded")]
        public IEmbed<T> Embedded { get; set; }

        public int Total { get; set; }
    }

    /// <summary>
    /// Each subclass binds its own JSON key to a list and returns that list unchanged from Results.
    /// If the key was absent, Results returns null rather than an empty list.
    /// </summary>
    public abstract class Embed<T> : IEmbed<T>
    {
        public abstract List<T> Results();

        public List<Error> Errors { get; set; }
    }

    public abstract class BaseResponse : IDwollaResponse
    {
        [JsonProperty(PropertyName = "_links")]
        public Dictionary<string, Link> Links { get; set; }
    }

    /// <summary>
    /// Has no members, so deserialising into it keeps nothing from the body.
    /// </summary>
    public class EmptyResponse : IDwollaResponse
    {
    }

    /// <summary>
    /// Holds a top-level Code and Message, plus a list of errors read from _embedded.errors.
    /// </summary>
    public class ErrorResponse : IDwollaResponse
    {
        public string Code { get; set; }

        public string Message { get; set; }

        [JsonProperty(PropertyName = "_embedded")]
        public ErrorEmbed Embedded { get; set; }
    }

    public class ErrorEmbed
    {
        public List<Error> Errors { get; set; }
    }

    /// <summary>
    /// Created is non-nullable, so it becomes DateTime.MinValue when the body omits it.
    /// </summary>
    public class EventResponse : BaseResponse
    {
        public string Id { get; set; }

        public DateTime Created { get; set; }

        public string Topic { get; set; }

        public string ResourceId { get; set; }
    }

    public class IavAccountHolders
    {
        public string Selected { get; set; }
        public List<string> Other { get; set; }
    }

    /// <summary>
    /// Follows the same pattern as GetTransfersResponse: a typed Embedded whose Results returns the
    /// Customers list.
    /// </summary>
    public class GetCustomersResponse : BaseGetResponse<CustomerResponse>
    {
        [JsonProperty(PropertyName = "_embedded")]
        public CustomersEmbed Embedded { get; set; }
    }

    public class CustomersEmbed : Embed<CustomerResponse>
    {
        public List<CustomerResponse> Customers { get; set; }

        public override List<CustomerResponse> Results()
        {
            return Customers;
        }
    }

    public class GetEventsResponse : BaseGetResponse<EventResponse>
    {
        [JsonProperty(PropertyName = "_embedded")]
        public EventsEmbed Embedded { get; set; }
    }

    public class EventsEmbed : Embed<EventResponse>
    {
        public List<EventResponse> Events { get; set; }

        public override List<EventResponse> Results()
        {
            return Events;
        }
    }

    public class GetFundingSourcesResponse : BaseGetResponse<FundingSourceResponse>
    {
        [JsonProperty(PropertyName = "_embedded")]
        public FundingSourceEmbed Embedded { get; set; }
    }

    public class FundingSourceEmbed : Embed<FundingSourceResponse>
    {
        /// <summary>
        /// The key funding-sources contains a hyphen, so this attribute is needed to bind it.
        /// </summary>
        [JsonProperty(PropertyName = "funding-sources")]
        public List<FundingSourceResponse> FundingSources { get; set; }

        public override List<FundingSourceResponse> Results()
        {
            return FundingSources;
        }
    }

    public class GetWebhookSubscriptionsResponse : BaseGetResponse<WebhookSubscriptionResponse>
    {
        [JsonProperty(PropertyName = "_embedded")]
        public WebhookSubscriptionsEmbed Embedded { get; set; }
    }

    public class WebhookSubscriptionsEmbed : Embed<WebhookSubscriptionResponse>
    {
        /// <summary>
        /// The key webhook-subscriptions contains a hyphen, so the attribute is needed here as
        /// well.
        /// </summary>
        [JsonProperty(PropertyName = "webhook-subscriptions")]
        public List<WebhookSubscriptionResponse> WebhookSubscriptions { get; set; }

        public override List<WebhookSubscriptionResponse> Results()
        {
            return WebhookSubscriptions;
        }
    }

    public class IavTokenResponse : BaseResponse
    {
        public string Token { get; set; }
    }

    /// <summary>
    /// The constructor is internal, so instances are built only inside this assembly. Every
    /// property is get-only and set once there.
    /// </summary>
    public class RestResponse<T>
    {
        internal RestResponse(System.Net.Http.HttpResponseMessage response, T content, string rawContent, ErrorResponse error = null)
        {
            Content = content;
            Error = error;
            RawContent = rawContent;
            Response = response;
            // RequestId is derived from the response headers. A null response gives a null
            // RequestId.
            RequestId = GetRequestId(response);
        }

        public T Content { get; }

        public ErrorResponse Error { get; }

        public string RawContent { get; }
        
        public string RequestId { get; }

        public System.Net.Http.HttpResponseMessage Response { get; }

        /// <summary>
        /// TryGetValues leaves headers null when x-request-id is absent, and the null-conditional
        /// then returns null. When several values are present, the first one is used.
        /// </summary>
        private static string GetRequestId(System.Net.Http.HttpResponseMessage r)
        {
            if (r == null) return null;
            IEnumerable<string> headers;
            r.Headers.TryGetValues("x-request-id", out headers);
            return headers?.FirstOrDefault();
        }
    }

    /// <summary>
    /// Binds the token body's snake_case keys. ExpiresIn and RefreshExpiresIn are ints, so missing
    /// keys give 0. Because error and error_description bind in the same type, a failed token reply
    /// can also be read through it.
    /// </summary>
    public class TokenResponse : IDwollaResponse
    {
        [JsonProperty(PropertyName = "access_token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty(PropertyName = "refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty(PropertyName = "refresh_expires_in")]
        public int RefreshExpiresIn { get; set; }

        [JsonProperty(PropertyName = "token_type")]
        public string TokenType { get; set; }

        [JsonProperty(PropertyName = "error")]
        public string Error { get; set; }

        [JsonProperty(PropertyName = "error_description")]
        public string ErrorDescription { get; set; }
    }
}
