/*
 * Holds the state of a single purchase: its kind, product and package IDs, upgrade flag, an
 * identifying Guid, whether an attempt is in progress and an optional replaced product ID. The
 * constructor chosen decides the kind, and the attempt flag is the only state meant to change back
 * and forth after creation.
 */
namespace JaltaRix.Managers;

using System;

public class PurchaseInstance
{
    /// <summary>
    /// Defaults to Subscription, so the two constructors that take an upgrade flag produce
    /// subscription purchases; only the offering constructor switches it to Minutes.
    /// </summary>
    private PurchaseType PurchaseType { get; set; } = PurchaseType.Subscription;
    private bool IsAnUpgrade { get; set; } 
    private string PackageId { get; set; }
    private string ProductId { get; set; }
    private Guid PurchaseGuid { get; set; }
    private bool AttemptingPurchase { get; set; }
    private string OldProductId { get; set; }

    public PurchaseInstance(bool isUpgrade, string subscriptionPackageId, string subscriptionProductId, Guid purchaseGuid)
    {
        IsAnUpgrade = isUpgrade;
        PackageId = subscriptionPackageId;
        ProductId = subscriptionProductId;
        PurchaseGuid = purchaseGuid;
    }

    /// <summary>
    /// PackageId is not set here, so GetPackageID returns null for instances built by this
    /// constructor.
    /// </summary>
    public PurchaseInstance(bool isUpgrade, string subscriptionProductId, Guid purchaseGuid)
    {
        IsAnUpgrade = isUpgrade;
        ProductId = subscriptionProductId;
        PurchaseGuid = purchaseGuid;
    }

    /// <summary>
    /// IsAnUpgrade stays false, so a minutes purchase never takes an upgrade path.
    /// </summary>
    public PurchaseInstance(string productOfferingId, Guid purchaseGuid)
    {
        PurchaseType = PurchaseType.Minutes;
        ProductId = productOfferingId;
        PurchaseGuid = purchaseGuid;
    }

    public bool IsUpgrade()
    {
        return IsAnUpgrade;
    }

    public bool IsAttemptingPurchase()
    {
        return AttemptingPurchase;
    }

    public void SetAttemptingPurchase(bool value)
    {
        AttemptingPurchase = value;
    }

    /// <summary>
    /// OldProductId stays null unless this is called after construction.
    /// </summary>
    public void SetOldProductID(string oldProductId)
    {
        OldProductId = oldProductId;
    }

    /// <summary>
    /// Has the same effect as SetAttemptingPurchase(false).
    /// </summary>
    public void ResetPurchaseAttempt()
    {
        AttemptingPurchase = false;   
    }

    public string GetPackageID()
    {
        return PackageId;
    }

    public string GetProductID()
    {
        return ProductId;
    }

    public string GetOldProductID()
    {
        return OldProductId;
    }

    public PurchaseType GetPurchaseType()
    {
        return PurchaseType;
    }
}
