using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Security.Cryptography;
using ALRITRA.Core.ThirdParty.RevenueCat.Results;

namespace ALRITRA.Core.ThirdParty.RevenueCat
{
    /// <summary>
    /// Contract only: callers get results or completion tasks, and whether failures surface as
    /// exceptions or result objects depends on the implementation.
    /// </summary>
    public interface IRevenueCatClient
    {
        /// <summary>
        /// Get the subscriber that is currently signed in. If subscriber does not exist, that subscriber will be created and tracked as signed in
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<GetOrCreateSubscriberResult> GetOrCreateSubcriberAsync(int userId, bool sandbox);

        /// <summary>
        /// Get the subscriber that is currently signed in. If subscriber does not exist, that subscriber will be created and tracked as signed in
        /// </summary>
        /// <param name="appUserId"></param>
        /// <returns></returns>
        Task<GetSubscriberResult> GetSubcriberAsync(string appUserId);

        /// <summary>
        /// Find the transaction for the specified ID
        /// </summary>
        /// <param name="transactionId"></param>
        /// <param name="sandbox"></param>
        /// <returns></returns>
        Task<FindTransactionResult> FindTransactionAsync(string transactionId, bool sandbox);

        /// <summary>
        /// Takes both the numeric user id and an app user id, so callers must keep the two
        /// consistent for the alias to land on the right subscriber.
        /// </summary>
        Task CreateAliasAsync(int userId, string appUserId, string alias);

        /// <summary>
        /// Post the apple receipt to RevenueCat for validation.
        /// RevenueCat will then call us on the apple webhook - that is a requirement (for promotional gifting)
        /// See PostAppleWebhookAsync
        /// </summary>
        /// <param name="appleReceipt"></param>
        /// <returns></returns>
        Task PostAppleReceiptAsync(int userId, string appleReceipt, bool sandbox);

        /// <summary>
        /// Revenuecat will call us on this whenever an apple store transaction occurs
        /// </summary>
        /// <param name="appleWebhookBodyStream"></param>
        /// <returns></returns>
        Task PostAppleWebhookAsync(Stream appleWebhookBodyStream);
        /// <summary>
        /// String overload of the webhook handler, for callers that have already read the request
        /// body instead of holding the stream.
        /// </summary>
        Task PostAppleWebhookAsync(string appleWebhookBody);

        /// <summary>
        /// Post the subscriptionId to RevenueCat it can tell if we have access to this subscription
        /// </summary>
        /// <param name="appUserId"></param>
        /// <param name="stripeSubscriptionId"></param>
        /// <returns></returns>
        Task PostStripeReceiptAsync(string appUserId, string stripeSubscriptionId);
        /// <summary>
        /// Overload keyed by the numeric user id with a sandbox flag, unlike the app-user-id
        /// overload that has no sandbox choice.
        /// </summary>
        Task PostStripeReceiptAsync(int userId, string stripeSubscriptionId, bool sandbox);

        /// <summary>
        /// This is a private endpoint which we use for testing purposes
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        Task<InternalLoginResult> InternalLoginAsync(string email, string password);

        /// <summary>
        /// Grant any promotional entitlement to a user for a certain amount of time.
        /// The time interval must be defined in the 'Promotional' product types on revenuecat
        /// </summary>
        /// <param name="appUserId"></param>
        /// <param name="entitlementIdentifier"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        Task GrantPromotionalEntitlementAsync(string appUserId, string entitlementIdentifier, string duration);
        /// <summary>
        /// Overload with a start time; the parameter is a DateTime despite its name suggesting
        /// milliseconds, so any conversion to epoch milliseconds happens in the implementation.
        /// </summary>
        Task GrantPromotionalEntitlementAsync(string appUserId, string entitlementIdentifier, string duration, DateTime startTimeMs);

        /// <summary>
        /// Retrieve promotional offerings details
        /// </summary>
        /// <param name="appUserId"></param>
        /// <returns></returns>
        Task GetOfferingsAsync(string appUserId = "test");
    }
}
