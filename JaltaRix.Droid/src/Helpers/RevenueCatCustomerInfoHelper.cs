/*
 * Builds a UsefulCustomerInfo in one pass over a CustomerInfo. The object initializer copies the
 * scalar fields and turns optional dates and the management URL into strings. It also creates
 * empty dictionaries and an empty list, which the loops below then fill from the matching
 * customerInfo collections. The only shared state is the object under construction, and nothing is
 * kept between calls. Any exception abandons the partly filled result.
 */
using System;
using Com.Revenuecat.Purchases;
using ALRITRA.Core.Mobile.Models.Logging;

namespace JaltaRix.Droid.Helpers;

/// <summary>
/// Flattens RevenueCat customer info into plain strings and collections so it can be logged.
/// </summary>
public static class RevenueCatCustomerInfoHelper
{
    /// <summary>
    /// Returns null after reporting to Raygun if any part fails, for example a null customerInfo.
    /// </summary>
    public static UsefulCustomerInfo ConvertToUsefulCustomerInfo(this CustomerInfo customerInfo)
    {
        try
        {
            // Optional values use ?. so a missing one becomes a null string instead of throwing;
            // ActiveSubscriptions and AllPurchasedSkus are assigned as given rather than rebuilt.
            var usefulCustomerInfo = new UsefulCustomerInfo
            {
                ActiveSubscriptions = customerInfo.ActiveSubscriptions,
                AllExpirationDatesByProduct = new System.Collections.Generic.Dictionary<string, string>(),
                AllPurchaseDatesByProduct = new System.Collections.Generic.Dictionary<string, string>(), 
                AllPurchasedSkus = customerInfo.AllPurchasedSkus,
                Entitlements = new UsefulEntitlementInfos()
                {
                    Active = new System.Collections.Generic.Dictionary<string, UsefulEntitlementInfo>(),
                    All = new System.Collections.Generic.Dictionary<string, UsefulEntitlementInfo>() 
                },
                FirstSeen = customerInfo.FirstSeen?.ToString(),
                LatestExpirationDate = customerInfo.LatestExpirationDate?.ToString(),
                ManagementUrl = customerInfo.ManagementURL?.ToString(),
                NonSubscriptionTransactions = new System.Collections.Generic.List<UsefulTransaction>(),
                OriginalAppUserId = customerInfo.OriginalAppUserId,
                OriginalPurchaseDate = customerInfo.OriginalPurchaseDate?.ToString(),
                RequestDate = customerInfo.RequestDate?.ToString(),
            };

            // The target dictionaries start empty from the initializer, so these loops are their
            // only writers.
            foreach (var allExpirationDateProduct in customerInfo.AllExpirationDatesByProduct)
            {
                // Dates become strings with ToString, so their format follows the current culture,
                // and a null date value throws here.
                usefulCustomerInfo.AllExpirationDatesByProduct.Add(allExpirationDateProduct.Key, allExpirationDateProduct.Value.ToString());
            }

            // Purchase dates are converted the same way as expiration dates, and Value has no ?.
            // guard here either.
            foreach (var allPurchaseDateProduct in customerInfo.AllPurchaseDatesByProduct)
            {
                usefulCustomerInfo.AllPurchaseDatesByProduct.Add(allPurchaseDateProduct.Key, allPurchaseDateProduct.Value.ToString());
            }

            // Active and All are copied separately, so an active entitlement appears in both
            // dictionaries.
            foreach (var entitlement in customerInfo.Entitlements.Active)
            {
                // Each active entitlement is rebuilt field by field, not referenced, so the logged
                // copy holds only strings, booleans and identifiers.
                var eval = entitlement.Value;
                // OwnershipType, PeriodType and Store become their Name() text and dates become
                // ToString text; each is guarded by ?. so a missing one gives null.
                var e = new UsefulEntitlementInfo
                {
                    BillingIssueDetectedAt = eval.BillingIssueDetectedAt?.ToString(),
                    ExpirationDate = eval.ExpirationDate?.ToString(),
                    Identifier = eval.Identifier,
                    IsActive = eval.IsActive,
                    IsSandbox = eval.IsSandbox,
                    LatestPurchaseDate = eval.LatestPurchaseDate?.ToString(),
                    OriginalPurchaseDate = eval.OriginalPurchaseDate?.ToString(),
                    OwnershipType = eval.OwnershipType?.Name(),
                    PeriodType = eval.PeriodType?.Name(),
                    ProductIdentifier = eval.ProductIdentifier,
                    Store = eval.Store?.Name(),
                    UnsubscribeDetectedAt = eval.UnsubscribeDetectedAt?.ToString(),
                    WillRenew = eval.WillRenew
                };
                // The entry is stored under RevenueCat's dictionary key, not under
                // eval.Identifier.
                usefulCustomerInfo.Entitlements.Active.Add(entitlement.Key, e);
            }
            
            foreach (var entitlement in customerInfo.Entitlements.All)
            {
                var eval = entitlement.Value;
                // This mapping matches the one in the Active loop field for field, so a field
                // added to one block needs adding to the other for both dictionaries to stay
                // alike.
                var e = new UsefulEntitlementInfo
                {
                    BillingIssueDetectedAt = eval.BillingIssueDetectedAt?.ToString(),
                    ExpirationDate = eval.ExpirationDate?.ToString(),
                    Identifier = eval.Identifier,
                    IsActive = eval.IsActive,
                    IsSandbox = eval.IsSandbox,
                    LatestPurchaseDate = eval.LatestPurchaseDate?.ToString(),
                    OriginalPurchaseDate = eval.OriginalPurchaseDate?.ToString(),
                    OwnershipType = eval.OwnershipType?.Name(),
                    PeriodType = eval.PeriodType?.Name(),
                    ProductIdentifier = eval.ProductIdentifier,
                    Store = eval.Store?.Name(),
                    UnsubscribeDetectedAt = eval.UnsubscribeDetectedAt?.ToString(),
                    WillRenew = eval.WillRenew
                };
                usefulCustomerInfo.Entitlements.All.Add(entitlement.Key, e);
            }
            
            // Only product id, purchase date and RevenueCat id are kept for each non-subscription
            // purchase, added in the source's enumeration order.
            foreach (var nonSubscriptionTransaction in customerInfo.NonSubscriptionTransactions)
            {
                var temp = new UsefulTransaction
                {
                    ProductId = nonSubscriptionTransaction.ProductId,
                    PurchaseDate = nonSubscriptionTransaction.PurchaseDate?.ToString(),
                    RevenuecatId = nonSubscriptionTransaction.RevenuecatId
                };

                usefulCustomerInfo.NonSubscriptionTransactions.Add(temp);
            }

            // Reached only when every loop has finished, so a caller never receives a partly
            // filled object.
            return usefulCustomerInfo;
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            // Callers must handle null, because the exception is reported in the background and
            // not rethrown.
            return null;
        }
    }
}
