/*
 * Manages one purchase at a time through static state: the current PurchaseInstance and the
 * callbacks of whichever page initialised it last. A page calls InitForPage, creates a purchase
 * with one of the Create methods, then calls SetupSubscriptionPurchaseAttempt, which runs the
 * prechecks and raises the attempting flag, and then PerformPurchase. PerformPurchase asks the
 * billing service to set up the purchase, and the service answers through OnReceiveCallback. That
 * callback rechecks the conditions and either asks the service to complete the purchase with the
 * page's completion callback, or resets the attempt and calls the page's failure callback. The
 * order matters because CanProceedWithPurchase only passes while the attempting flag is set.
 */
namespace JaltaRix.Managers;

using Data;
using Helpers;
using Interfaces;
using Pages.Subscription;
using Pages.Communication;
using Rebrand.Pages.Account.PlanDetails;
using Rebrand.Pages.Account.Calling;
using System;
using Xamarin.Forms;

public static class PurchasesManager
{
    /// <summary>
    /// Each Create method replaces this instance, and ClearManager sets it to null.
    /// </summary>
    private static PurchaseInstance CurrentPurchase { get; set; }
    /// <summary>
    /// Never invoked here; it is handed to the service's Do calls, which report the outcome.
    /// </summary>
    private static Action<string, bool, Exception> OnPurchaseCompleteCallback { get; set; }
    /// <summary>
    /// Called with true when an attempt starts and false when it is reset; ClearAllUIEvents sets it
    /// to null, and the calls here invoke it directly, so a page must register it through
    /// InitForPage first.
    /// </summary>
    private static Action<bool> OnUpdatePurchasingStateEvent { get; set; }
    private static Action OnGenericErrorAlert { get; set; }
    /// <summary>
    /// Called from OnReceiveCallback when the service reports failure or the recheck fails.
    /// </summary>
    private static Action OnPurchaseFailedCallback { get; set; }

    /// <summary>
    /// Each overload clears the previous purchase and callbacks before registering this page's, so
    /// only the most recently initialised page receives results; the four overloads differ only in
    /// page type.
    /// </summary>
    public static void InitForPage(PurchaseSubscriptionPage page)
    {
        ClearManager();
        SetOnPurchaseCompleteCallback(page.OnPurchaseCompleteCallback);
        SetOnPurchaseFailedCallback(page.OnPurchaseFailedCallback);
        SetUpdatePurchasingStateEvent(page.SetUIPurchaseState);
        SetOnGenericErrorAlert(page.ShowBaseGenericErrorAlert);
    }

    public static void InitForPage(PurchaseMinutesModal page)
    {
        ClearManager();
        SetOnPurchaseCompleteCallback(page.OnPurchaseCompleteCallback);
        SetOnPurchaseFailedCallback(page.OnPurchaseFailedCallback);
        SetUpdatePurchasingStateEvent(page.SetUIPurchaseState);
        SetOnGenericErrorAlert(page.ShowBaseGenericErrorAlert);
    }

    public static void InitForPage(ComparePlansPage page)
    {
        ClearManager();
        SetOnPurchaseCompleteCallback(page.OnPurchaseCompleteCallback);
        SetOnPurchaseFailedCallback(page.OnPurchaseFailedCallback);
        SetUpdatePurchasingStateEvent(page.SetUIPurchaseState);
        SetOnGenericErrorAlert(page.ShowBaseGenericErrorAlert);
    }

    public static void InitForPage(PurchaseMinutesPage page)
    {
        ClearManager();
        SetOnPurchaseCompleteCallback(page.OnPurchaseCompleteCallback);
        SetOnPurchaseFailedCallback(page.OnPurchaseFailedCallback);
        SetUpdatePurchasingStateEvent(page.SetUIPurchaseState);
        SetOnGenericErrorAlert(page.ShowBaseGenericErrorAlert);
    }

    public static void SetOnPurchaseCompleteCallback(Action<string, bool, Exception> onPurchaseCompleteCallback)
    {
        OnPurchaseCompleteCallback = onPurchaseCompleteCallback;
    }

    public static void SetOnPurchaseFailedCallback(Action onPurchaseFailedCallback)
    {
        OnPurchaseFailedCallback = onPurchaseFailedCallback;
    }

    /// <summary>
    /// Leaves OnPurchaseFailedCallback as it was; the InitForPage overloads overwrite it right
    /// after calling this.
    /// </summary>
    public static void ClearManager()
    {
        OnPurchaseCompleteCallback = null;
        ClearAllUIEvents();
        CurrentPurchase_Clear();
    }

    /// <summary>
    /// Any existing purchase is replaced, even one whose attempt is in progress; the returned Guid
    /// is the one stored in the new instance.
    /// </summary>
    public static Guid CreateAppleSubscriptionPurchase(bool isUpgrade, string packageId, string productId)
    {
        var guid = Guid.NewGuid();
        CurrentPurchase = new PurchaseInstance(isUpgrade, packageId, productId, guid);
        return guid;
    }

    /// <summary>
    /// Works the same as the Apple variant, except that an upgrade also records the fixed product
    /// ID in the string below as the old product, for the service's upgrade call to use.
    /// </summary>
    public static Guid CreateAndroidSubscriptionPurchase(bool isUpgrade, string packageId, string productId)
    {
        var guid = Guid.NewGuid();
        CurrentPurchase = new PurchaseInstance(isUpgrade, packageId, productId, guid);
        if (isUpgrade)
        {
            CurrentPurchase.SetOldProductID("com.dranevel.subscription.tier1");
        }

        return guid;
    }

    /// <summary>
    /// Both platform variants share CreateMinutesPurchase, so minutes purchases do not differ by
    /// platform.
    /// </summary>
    public static Guid CreateAppleMinutesPurchase(string productId)
    {
        return CreateMinutesPurchase(productId);
    }

    public static Guid CreateAndroidMinutesPurchase(string productId)
    {
        return CreateMinutesPurchase(productId);
    }

    public static Guid CreateMinutesPurchase(string productId)
    {
        var guid = Guid.NewGuid();
        CurrentPurchase = new PurchaseInstance(productId, guid);
        return guid;
    }

    public static void CurrentPurchase_Clear()
    {
        CurrentPurchase = null;
    }

    public static bool CurrentPurchase_Exists()
    {
        return CurrentPurchase != null;
    }

    public static bool CurrentPurchase_IsAttemptingPurchase()
    {
        if (CurrentPurchase == null) return false;
        return CurrentPurchase.IsAttemptingPurchase();
    }

    /// <summary>
    /// Returns false without notifying the page when no purchase exists; otherwise it sets the flag
    /// and then tells the page it is purchasing.
    /// </summary>
    public static bool CurrentPurchase_SetIsAttemptingPurchase()
    {
        if (CurrentPurchase == null) return false;
        CurrentPurchase.SetAttemptingPurchase(true);
        OnUpdatePurchasingStateEvent(true);
        return true;
    }

    /// <summary>
    /// The catch absorbs failures from the UI callback, such as when no callback has been
    /// registered after ClearAllUIEvents, so the error paths that call this do not throw again.
    /// </summary>
    public static void CurrentPurchase_ResetAttempt()
    {
        try
        {
            CurrentPurchase?.ResetPurchaseAttempt();
            OnUpdatePurchasingStateEvent(false);
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
        }
    }

    /// <summary>
    /// Unlike the other CurrentPurchase members, this does not check for null, so a purchase must
    /// exist before it is called.
    /// </summary>
    public static string CurrentPurchase_GetProductID()
    {
        return CurrentPurchase.GetProductID();
    }

    /// <summary>
    /// Resolves the service through the Xamarin.Forms DependencyService on every call.
    /// </summary>
    public static string GetLoggedInIdentity()
    {
        return DependencyService.Get<IRevenueCatService>().GetCurrentRCUserID();
    }

    public static void ClearAllUIEvents()
    {
        OnUpdatePurchasingStateEvent = null;
        OnGenericErrorAlert = null;
    }

    public static void SetUpdatePurchasingStateEvent(Action<bool> onUpdatePurchasingStateEvent)
    {
        OnUpdatePurchasingStateEvent = onUpdatePurchasingStateEvent;
    }

    public static void SetOnGenericErrorAlert(Action onGenericErrorAlert)
    {
        OnGenericErrorAlert = onGenericErrorAlert;
    }

    /// <summary>
    /// The checks run in order and the first one that fails decides the result: connectivity, then
    /// whether a purchase exists, then whether an attempt is already running, then whether the
    /// service's user ID matches PurchaseHelper's customer ID. For example, being offline with no
    /// purchase gives NoConnectivity, not InvalidPurchase.
    /// </summary>
    public static PurchaseAttemptResult PrePurchaseSubscriptionAttempt()
    {
        if (true != App.HasConnectivity()) return PurchaseAttemptResult.NoConnectivity;
        if (true != CurrentPurchase_Exists()) return PurchaseAttemptResult.InvalidPurchase;
        if (true == CurrentPurchase_IsAttemptingPurchase()) return PurchaseAttemptResult.AttemptingPurchase;
        if ((GetLoggedInIdentity() != PurchaseHelper.GetPurchaseCustomerID()))
        {
            return PurchaseAttemptResult.InvalidPurchaser;
        }
        return PurchaseAttemptResult.Success;
    }

    /// <summary>
    /// Must run before PerformPurchase, because it sets the flag that CanProceedWithPurchase
    /// requires. Any result other than Success resets the attempt and shows the generic alert, so
    /// callers only get false and not which check failed.
    /// </summary>
    public static bool SetupSubscriptionPurchaseAttempt()
    {
        try
        {
            if (PrePurchaseSubscriptionAttempt() != PurchaseAttemptResult.Success)
            {
                CurrentPurchase_ResetAttempt();
                OnGenericErrorAlert();
                return false;
            }

            return CurrentPurchase_SetIsAttemptingPurchase();
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            CurrentPurchase_ResetAttempt();
            OnGenericErrorAlert();
            return false;
        }
    }

    /// <summary>
    /// Differs from PrePurchaseSubscriptionAttempt in that the attempting flag must be set, not
    /// clear, so this passes only between SetupSubscriptionPurchaseAttempt and a reset. It runs
    /// again in OnReceiveCallback, so a reset or a cleared purchase during the service's setup
    /// sends the callback down the failure path.
    /// </summary>
    public static bool CanProceedWithPurchase()
    {
        if (true != App.HasConnectivity()) return false;
        if (true != CurrentPurchase_Exists()) return false;
        if (true != CurrentPurchase_IsAttemptingPurchase()) return false;
        if (GetLoggedInIdentity() != PurchaseHelper.GetPurchaseCustomerID()) return false;
        return true;
    }

    /// <summary>
    /// A current purchase must exist, since the Android branch reads it directly; on other
    /// platforms the method returns false and leaves the state unchanged.
    /// </summary>
    public static bool PerformPurchase()
    {
        switch (Device.RuntimePlatform)
        {
            case Device.iOS:    return PerformApplePurchase();
            case Device.Android:
                if (CurrentPurchase.IsUpgrade())
                {
                    return PerformAndroidUpgradePurchase();
                }
                
                return PerformAndroidPurchase();
            default:            return false;
        }
    }

    /// <summary>
    /// Returning true only means that setup was requested from the service; the outcome arrives
    /// later through OnReceiveCallback. An exception resets the attempt without showing the generic
    /// alert.
    /// </summary>
    private static bool PerformApplePurchase()
    {
        try
        {
            if (true != CanProceedWithPurchase())
            {
                CurrentPurchase_ResetAttempt();
                OnGenericErrorAlert();
                return false;
            }

            switch (CurrentPurchase.GetPurchaseType())
            {
                case PurchaseType.Subscription:
                    DependencyService.Get<IRevenueCatService>().SetupSubscriptionPurchase(CurrentPurchase, OnReceiveCallback);
                    break;

                case PurchaseType.Minutes:
                    DependencyService.Get<IRevenueCatService>().SetupProductPurchase(CurrentPurchase, OnReceiveCallback);
                    break;
            }

            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            CurrentPurchase_ResetAttempt();
            return false;
        }
    }
    
    private static bool PerformAndroidPurchase()
    {
        try
        {
            if (true != CanProceedWithPurchase())
            {
                CurrentPurchase_ResetAttempt();
                OnGenericErrorAlert();
                return false;
            }

            switch (CurrentPurchase.GetPurchaseType())
            {
                case PurchaseType.Subscription:
                    DependencyService.Get<IRevenueCatService>().SetupSubscriptionPurchase(CurrentPurchase, OnReceiveCallback);
                    break;

                case PurchaseType.Minutes:
                    DependencyService.Get<IRevenueCatService>().SetupProductPurchase(CurrentPurchase, OnReceiveCallback);
                    break;
            }

            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            CurrentPurchase_ResetAttempt();
            return false;
        }
    }
    
    /// <summary>
    /// Calls the upgrade setup whatever the purchase type; PerformPurchase sends purchases here
    /// only when IsUpgrade is true, which only the subscription constructors can set.
    /// </summary>
    private static bool PerformAndroidUpgradePurchase()
    {
        try
        {
            if (true != CanProceedWithPurchase())
            {
                CurrentPurchase_ResetAttempt();
                OnGenericErrorAlert();
                return false;
            }

            DependencyService.Get<IRevenueCatService>().SetupSubscriptionUpgrade(CurrentPurchase, OnReceiveCallback);
            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            CurrentPurchase_ResetAttempt();
            return false;
        }
    }

    /// <summary>
    /// The service calls this after setup with its result. Success together with a passing recheck
    /// leads to the matching Do call for the purchase type and platform, and the page's completion
    /// callback is passed on. Otherwise the attempt is reset and the page is told it failed. On
    /// platforms other than Android and iOS, a subscription does nothing here.
    /// </summary>
    private static void OnReceiveCallback(bool success)
    {
        if (success && CanProceedWithPurchase())
        {
            var purchaseType = CurrentPurchase.GetPurchaseType();
            switch (purchaseType)
            {
                case PurchaseType.Subscription:
                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            if (CurrentPurchase.IsUpgrade())
                            {
                                DependencyService.Get<IRevenueCatService>().DoSubscriptionUpgrade(CurrentPurchase, OnPurchaseCompleteCallback);
                                // This leaves the platform switch, so DoSubscriptionPurchase is
                                // not also called for an upgrade.
                                break;
                            }
                            DependencyService.Get<IRevenueCatService>().DoSubscriptionPurchase(CurrentPurchase, OnPurchaseCompleteCallback);
                            break;
                        
                        case Device.iOS:
                            DependencyService.Get<IRevenueCatService>().DoSubscriptionPurchase(CurrentPurchase, OnPurchaseCompleteCallback);
                            break;
                    }
                    
                    break;

                case PurchaseType.Minutes:
                    DependencyService.Get<IRevenueCatService>().DoProductPurchase(CurrentPurchase, OnPurchaseCompleteCallback);
                    break;
            }
        }
        else
        {
            CurrentPurchase_ResetAttempt();
            // Runs after the reset, so the page has already been told it is no longer purchasing
            // when its failure handler runs.
            OnPurchaseFailedCallback();
        }
    }
}
