/*
 * Fronts RevenueCat purchasing with callbacks: most methods take an Action that receives the
 * outcome, and only the minutes-restore log returns a Task. Purchases and upgrades come as Setup
 * and Do pairs over a PurchaseInstance. Setup callbacks get a bool, while completion callbacks get
 * a string, a bool and an exception. RestoreMinutes also reports purchased and used minutes as a
 * tuple of strings.
 */
using System;
using JaltaRix.Managers;
using System.Threading.Tasks;

namespace JaltaRix.Interfaces;

public interface IRevenueCatService
{
    void Configure(string customerId);
    void Login(Action<bool, string> onLoginComplete);
    void SetupSubscriptionPurchase(PurchaseInstance subscription, Action<bool> callback);
    void SetupSubscriptionUpgrade(PurchaseInstance subscription, Action<bool> callback);
    void DoSubscriptionPurchase(PurchaseInstance subscription, Action<string, bool, Exception> onPurchaseCompleteCallback);
    void DoSubscriptionUpgrade(PurchaseInstance subscription, Action<string, bool, Exception> onUpgradeCompleteCallback);
    void SetupProductPurchase(PurchaseInstance product, Action<bool> callback);
    void DoProductPurchase(PurchaseInstance product, Action<string, bool, Exception> onPurchaseCompleteCallback);
    void ClearPurchaseClient();
    void RestorePurchases(Action<bool, bool, Exception> onRestoreCompleteCallback);
    void RestoreMinutes(Action<bool, bool, (string AdditionalMinutesPurchased, string AdditionalMinutesUsed), Exception> onRestoreCompleteCallback);
    Task LogMinutesRestoreAttempt(string originalAppUserId, string usefulCustomerInfoJson, bool successful);
    void GetCurrentPurchaserID(Action<bool, string> onGetPurchaserComplete);
    void GetCurrentPurchaserProductCount(Action<bool, int> onGetProductCountComplete);
    string GetCurrentRCUserID();
}
