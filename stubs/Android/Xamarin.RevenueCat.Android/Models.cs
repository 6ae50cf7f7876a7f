// Stand-in for the RevenueCat Purchases Android binding (Com.Revenuecat.Purchases): the customer-info, entitlement,
// product, transaction and error types. No registry here serves it. They carry what the store stand-in (PlayStore)
// puts in them: a customer with no purchases and no entitlements.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Com.Revenuecat.Purchases.Models;
using Java.Util;

namespace Com.Revenuecat.Purchases
{
    [Register("com/revenuecat/purchases/PackageType", DoNotGenerateAcw = true)]
    public sealed class PackageType : Java.Lang.Enum
    {
        PackageType(string name, int ordinal) : base(name, ordinal) { }

        public static PackageType Monthly { get; } = new PackageType("MONTHLY", 6);
    }

    [Register("com/revenuecat/purchases/PeriodType", DoNotGenerateAcw = true)]
    public sealed class PeriodType : Java.Lang.Enum
    {
        PeriodType(string name, int ordinal) : base(name, ordinal) { }

        public static PeriodType Normal { get; } = new PeriodType("NORMAL", 0);
    }

    [Register("com/revenuecat/purchases/OwnershipType", DoNotGenerateAcw = true)]
    public sealed class OwnershipType : Java.Lang.Enum
    {
        OwnershipType(string name, int ordinal) : base(name, ordinal) { }

        public static OwnershipType Purchased { get; } = new OwnershipType("PURCHASED", 0);
    }

    [Register("com/revenuecat/purchases/Store", DoNotGenerateAcw = true)]
    public sealed class Store : Java.Lang.Enum
    {
        Store(string name, int ordinal) : base(name, ordinal) { }

        public static Store PlayStore { get; } = new Store("PLAY_STORE", 1);
    }

    [Register("com/revenuecat/purchases/PurchasesErrorCode", DoNotGenerateAcw = true)]
    public sealed class PurchasesErrorCode : Java.Lang.Enum
    {
        PurchasesErrorCode(string name, int ordinal) : base(name, ordinal) { }

        public static PurchasesErrorCode PurchaseCancelledError { get; } = new PurchasesErrorCode("PurchaseCancelledError", 1);
        public static PurchasesErrorCode StoreProblemError { get; } = new PurchasesErrorCode("StoreProblemError", 2);
        public static PurchasesErrorCode PurchaseNotAllowedError { get; } = new PurchasesErrorCode("PurchaseNotAllowedError", 3);
        public static PurchasesErrorCode ConfigurationError { get; } = new PurchasesErrorCode("ConfigurationError", 23);
    }

    [Register("com/revenuecat/purchases/PurchasesError", DoNotGenerateAcw = true)]
    public sealed class PurchasesError : Java.Lang.Object
    {
        public PurchasesError(PurchasesErrorCode code, string underlyingErrorMessage)
        {
            Code = code;
            UnderlyingErrorMessage = underlyingErrorMessage;
        }

        public PurchasesErrorCode Code { get; }
        public string UnderlyingErrorMessage { get; }
        /// <summary>
        /// Message is the code's name plus ": " and the underlying message, as in
        /// "StoreProblemError: timeout"; the real class gives the code's own description instead.
        /// </summary>
        public string Message => Code.Name() + (UnderlyingErrorMessage == null ? string.Empty : ": " + UnderlyingErrorMessage);
    }

    [Register("com/revenuecat/purchases/EntitlementInfo", DoNotGenerateAcw = true)]
    public sealed class EntitlementInfo : Java.Lang.Object
    {
        /// <summary>
        /// Nothing sets these getters, so Identifier, the dates and the product read null and
        /// IsActive and WillRenew read false. Store, period, ownership and sandbox are fixed for
        /// every entitlement, unlike the real class, which reports the backend's values.
        /// </summary>
        EntitlementInfo() { }

        public string Identifier { get; }
        public bool IsActive { get; }
        public bool WillRenew { get; }
        public PeriodType PeriodType => PeriodType.Normal;
        public Date LatestPurchaseDate { get; }
        public Date OriginalPurchaseDate { get; }
        public Date ExpirationDate { get; }
        public Store Store => Store.PlayStore;
        public string ProductIdentifier { get; }
        public bool IsSandbox => true;
        public Date UnsubscribeDetectedAt => null;
        public Date BillingIssueDetectedAt => null;
        public OwnershipType OwnershipType => OwnershipType.Purchased;
    }

    [Register("com/revenuecat/purchases/EntitlementInfos", DoNotGenerateAcw = true)]
    public sealed class EntitlementInfos : Java.Lang.Object
    {
        public EntitlementInfos(IDictionary<string, EntitlementInfo> all)
        {
            All = all;
            Active = all.Where(e => e.Value.IsActive).ToDictionary(e => e.Key, e => e.Value);
        }

        public IDictionary<string, EntitlementInfo> All { get; }
        public IDictionary<string, EntitlementInfo> Active { get; }
    }

    [Register("com/revenuecat/purchases/CustomerInfo", DoNotGenerateAcw = true)]
    public sealed class CustomerInfo : Java.Lang.Object
    {
        internal CustomerInfo(string appUserId, Date firstSeen)
        {
            OriginalAppUserId = appUserId;
            FirstSeen = firstSeen;
            // RequestDate is this device's clock when the object is made, not the server's
            // response time as in the real class; every purchase collection below starts empty.
            RequestDate = new Date(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }

        public string OriginalAppUserId { get; }
        public Date FirstSeen { get; }
        public Date RequestDate { get; }
        public Date OriginalPurchaseDate => null;
        public Date LatestExpirationDate => null;
        public Android.Net.Uri ManagementURL => null;
        public ICollection<string> ActiveSubscriptions { get; } = new List<string>();
        public ICollection<string> AllPurchasedSkus { get; } = new List<string>();
        public IDictionary<string, Date> AllExpirationDatesByProduct { get; } = new Dictionary<string, Date>();
        public IDictionary<string, Date> AllPurchaseDatesByProduct { get; } = new Dictionary<string, Date>();
        public EntitlementInfos Entitlements { get; } = new EntitlementInfos(new Dictionary<string, EntitlementInfo>());
        public IList<Transaction> NonSubscriptionTransactions { get; } = new List<Transaction>();
    }

    [Register("com/revenuecat/purchases/Package", DoNotGenerateAcw = true)]
    public sealed class Package : Java.Lang.Object
    {
        public Package(string identifier, PackageType packageType, IStoreProduct product, string offering)
        {
            Identifier = identifier;
            PackageType = packageType;
            Product = product;
            Offering = offering;
        }

        public string Identifier { get; }
        public PackageType PackageType { get; }
        public IStoreProduct Product { get; }
        public string Offering { get; }
    }

    [Register("com/revenuecat/purchases/UpgradeInfo", DoNotGenerateAcw = true)]
    public sealed class UpgradeInfo : Java.Lang.Object
    {
        public UpgradeInfo(string oldSku, Java.Lang.Integer prorationMode)
        {
            OldSku = oldSku;
            ProrationMode = prorationMode;
        }

        public string OldSku { get; }
        public Java.Lang.Integer ProrationMode { get; }
    }
}

namespace Com.Revenuecat.Purchases.Models
{
    [Register("com/revenuecat/purchases/models/StoreProduct", "", "Com.Revenuecat.Purchases.Models.IStoreProductInvoker")]
    public interface IStoreProduct : IJavaObject, IDisposable
    {
        string Sku { get; }
    }

    [Register("com/revenuecat/purchases/models/StoreTransaction", DoNotGenerateAcw = true)]
    public sealed class StoreTransaction : Java.Lang.Object
    {
        /// <summary>
        /// This type and Transaction below have private constructors and getters that are never
        /// set, so every field reads null, where the real ones carry the store's data.
        /// </summary>
        StoreTransaction() { }

        public string OrderId { get; }
        public string PurchaseToken { get; }
        public Org.Json.JSONObject OriginalJson { get; }
        public string Signature { get; }
    }

    [Register("com/revenuecat/purchases/models/Transaction", DoNotGenerateAcw = true)]
    public sealed class Transaction : Java.Lang.Object
    {
        Transaction() { }

        public string RevenuecatId { get; }
        public string ProductId { get; }
        public Date PurchaseDate { get; }
    }
}
