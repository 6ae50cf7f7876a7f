/*
 * Keeps the shared UserData store filled with account, co-parent, phone, subscription, calling and
 * terms-of-service values, fetched through the injected API services. Most values have a pair of
 * methods. A Get method calls a service, copies the result into UserData and returns true. An
 * EmptyCheck method returns true at once when the cached value is present and otherwise calls its
 * Get method. FetchMissingDataAsync runs the EmptyCheck methods in a fixed order chosen by its
 * flags and stops at the first false. Most Get methods catch exceptions, report them through
 * RaygunHelper and return false, but GetUserSubscriptionInfo lets them reach the caller.
 */
namespace JaltaRix.Managers;

using Data;
using Helpers;
using Services.Api;
using System;
using System.Linq;
using System.Threading.Tasks;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.UserAccount;

public class UserDataManager
{
    /// <summary>
    /// All five services are supplied by the constructor and stored unchanged; every method reads
    /// them and none replaces them.
    /// </summary>
    private readonly MyAccountApiService _accountApiService;
    private readonly SubscriptionApiService _subscriptionApiService;
    private readonly TermsOfServiceApiService _termsOfServiceApiService;
    private readonly CallingApiService _callingApiService;
    private readonly SignUpApiService _signUpApiService;

    public UserDataManager(MyAccountApiService myAccountApiService, SubscriptionApiService subscriptionApiService, TermsOfServiceApiService termsOfServiceApiService, CallingApiService callingApiService, SignUpApiService signUpApiService)
    {
        _accountApiService = myAccountApiService;
        _subscriptionApiService = subscriptionApiService;
        _termsOfServiceApiService = termsOfServiceApiService;
        _callingApiService = callingApiService;
        _signUpApiService = signUpApiService;
    }
    
    /// <summary>
    /// Each check fetches only when its cached value is missing; the first failure stops the rest,
    /// leaving later data unfetched.
    /// </summary>
    public async Task<bool> FetchMissingDataAsync(bool fetchAll = false, bool fetchAccountInfo = false, bool fetchCallingData = false)
    {
        // Without connectivity nothing is fetched and false is returned, the same result a failed
        // fetch gives.
        if (App.HasConnectivity() != true) return false;

        // Account Info
        if (fetchAll ||  fetchAccountInfo)
        {
            // Account info is loaded before the co-parent name, and a failure there skips every
            // later check.
            var result = await UserNameInfoEmptyCheck();
            if (result == false) return false;
        }
        if (fetchAll || fetchAccountInfo)
        {
            var result = await CoparentNameInfoEmptyCheck();
            if (result == false) return false;
        }
        
        // Calling Data
        if (fetchAll || fetchCallingData)
        {
            var result = await UserPhoneInfoEmptyCheck();
            if (result == false) return false;
        }
        if (fetchAll || fetchCallingData)
        {
            // This check refetches the whole subscription, so it also overwrites
            // UserSubscriptionInfo, not just ActiveSubscription.
            var result = await ActiveSubscriptionEmptyCheck();
            if (result == false) return false;
        }
        if (fetchAll || fetchCallingData)
        {
            var result = await VideoCallSettingsEmptyCheck();
            if (result == false) return false;
        }
        if (fetchAll || fetchCallingData)
        {
            var result = await CallingTosAcceptedEmptyCheck();
            if (result == false) return false;
        }

        // Other info
        if (fetchAll)
        {
            // The general terms check runs only under fetchAll; neither narrower flag selects it.
            var result = await TosAcceptedEmptyCheck();
            if (result == false) return false;
        }

        // Reached only when every selected check passed. For example, fetchCallingData alone runs
        // the phone, active subscription, video and calling terms checks and skips the rest. With
        // all flags false no check runs and the result is true whenever there is connectivity.
        return true;
    }
    
    // Account Info
    public async Task<bool> UserNameInfoEmptyCheck()
    {
        // All of the name fields and both nullable flags must be present, otherwise the whole
        // account info is reloaded.
        if (false == string.IsNullOrEmpty(UserData.Name) 
         && true != string.IsNullOrEmpty(UserData.FirstName) 
         && true != string.IsNullOrEmpty(UserData.LastName)
         && true != string.IsNullOrEmpty(UserData.Initials)
         && (UserData.MfaEnabled != null && UserData.BrandConsistencyEnabled != null))
        {
            return true;
        }

        // A single missing field triggers GetAccountInfo, which rewrites every account field at
        // once, including TraceUser, which this check does not examine.
        return await GetAccountInfo();
    }

    public async Task<bool> GetCoparentNameInfo()
    {
        try
        {
            var result = await _accountApiService.GetCoparentNameAsync();

            // On a failed result the cached co-parent name and initials are left as they were.
            if (result.Success == false) return false;

            UserData.CoparentName = result.Value;
            // Initials are derived here so they always match the stored co-parent name.
            UserData.CoparentInitials = CommonHelper.GetInitials(UserData.CoparentName);
            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            return false;
        }
    }
    
    public async Task<bool> CoparentNameInfoEmptyCheck()
    {
        // Both the name and its initials are required; if only one is present the name is fetched
        // again and both are rewritten.
        if (false == string.IsNullOrEmpty(UserData.CoparentName) 
         && false == string.IsNullOrEmpty(UserData.CoparentInitials))
        {
            return true;
        }

        return await GetCoparentNameInfo();
    }
    
    public async Task<bool> GetUserPhoneInfo()
    {
        try
        {
            var result = await _accountApiService.GetUserMobilePhoneInfoAsync();
        
            if (result.Success == false) return false;

            UserData.PhoneInfo = result.Value;
        
            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            return false;
        }
    }

    public async Task<bool> UserPhoneInfoEmptyCheck()
    {
        // Any non-null PhoneInfo counts as present, whatever its contents.
        if (UserData.PhoneInfo != null)
        {
            return true;
        }

        return await GetUserPhoneInfo();
    }
    
    public async Task<bool> GetAccountInfo()
    {
        try
        {
            var result = await _accountApiService.GetAccountInfoAsync();

            // A failed result returns before any field is written, leaving all cached account
            // values as they were.
            if (result.Success == false) return false;

            // MfaEnabled is taken from the response's SMS flag.
            UserData.MfaEnabled = result.Value.MfaSmsEnabled;
            UserData.FirstName = result.Value.FirstName;
            UserData.LastName = result.Value.LastName;
            // Name is built from first and last name, for example "Ann" and "Lee" give "Ann Lee",
            // which then feeds the initials.
            UserData.Name = result.Value.FirstName + " " + result.Value.LastName;
            UserData.Initials = CommonHelper.GetInitials(UserData.Name);
            UserData.TraceUser = result.Value.TraceUser;
            UserData.BrandConsistencyEnabled = result.Value.BrandConsistencyEnabled;

            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            return false;
        }
    }

    /// <summary>
    /// Reuses the full account fetch, so it also refreshes every name field.
    /// </summary>
    public async Task<bool> GetMfaEnabledEmptyCheck()
    {
        if (UserData.MfaEnabled != null)
        {
            return true;
        }

        return await GetAccountInfo();
    }

    // Subscription Info
    public async Task<bool> GetUserSubscriptionInfo()
    {
        // This method has no try/catch, so an exception from the service, or from First finding no
        // match, propagates to the caller instead of becoming false.
        var result = await _subscriptionApiService.GetUserSubscriptionAsync();
        
        if (result.Success == false) return false;
        
        // UserSubscriptionInfo is replaced even when the response has no subscription, but
        // ActiveSubscription is then left untouched, so an earlier value survives.
        UserData.UserSubscriptionInfo = result.Value;

        // A single active subscription is taken without comparing tiers. For example, with entries
        // at tiers 1 and 3 and HighestTier 3, the tier-3 entry is kept. If HasSubscription is true
        // but the list is empty, First throws.
        if (UserData.UserSubscriptionInfo != null && UserData.UserSubscriptionInfo.HasSubscription)
        {
            // When there are several active subscriptions, the one at the highest tier is kept;
            // First throws if none matches.
            UserData.ActiveSubscription = result.Value.ActiveSubscriptions.Count > 1 
                ? result.Value.ActiveSubscriptions.First(e => e.Tier == UserData.UserSubscriptionInfo.HighestTier)
                : result.Value.ActiveSubscriptions.First();
        }

        return true;
    }

    public async Task<bool> UserSubscriptionEmptyCheck(bool forceReload = false)
    {
        // forceReload bypasses the cache. Without it, any non-null info counts as present, even
        // one without a subscription.
        if (false == forceReload && UserData.UserSubscriptionInfo != null)
        {
            return true;
        }

        return await GetUserSubscriptionInfo();
    }

    // Calling Info
    public async Task<bool> GetVideoCallSettings()
    {
        try
        {
            var result = await _callingApiService.GetAllowsVideoCallsAsync();

            if (result.Success == false) return false;
            
            // The flag is read from the result object itself rather than from a Value property.
            UserData.AllowsVideoCalls = result.AllowsVideoCalls;
            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            return false;
        }
    }

    public async Task<bool> VideoCallSettingsEmptyCheck()
    {
        // A stored false counts as present, so only a setting that was never fetched triggers a
        // request.
        if (UserData.AllowsVideoCalls != null)
        {
            return true;
        }

        return await GetVideoCallSettings();
    }

    /// <summary>
    /// Stays unset after a successful fetch with no subscription, so every call without one fetches
    /// again.
    /// </summary>
    public async Task<bool> ActiveSubscriptionEmptyCheck(bool forceReload = false)
    {
        if (false == forceReload && UserData.ActiveSubscription != null)
        {
            return true;
        }
        
        // This goes through GetUserSubscriptionInfo, so exceptions from it reach the caller of
        // this check.
        return await GetUserSubscriptionInfo();
    }

    public async Task<bool> GetTosAccepted()
    {
        try
        {
            // Terms type 1 is the general terms; type 2 below is the calling terms.
            var result = await _termsOfServiceApiService.HasAcceptedLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppGeneral);
            if (!result.Success) return false;

            // Value.Value assumes the returned nullable holds a value and throws if it does not,
            // which the catch turns into false.
            UserData.TosAccepted = result.Value.Value;
            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            return false;
        }
    }

    public async Task<bool> TosAcceptedEmptyCheck()
    {
        // A stored false is kept and not queried again, so a later acceptance is not seen through
        // this check.
        if (UserData.TosAccepted != null)
        {
            return true;
        }
        
        return await GetTosAccepted();
    }

    public async Task<bool> GetCallingTosAccepted()
    {
        try
        {
            // Same flow as GetTosAccepted, but for the calling terms type, storing into
            // CallingTosAccepted.
            var result = await _termsOfServiceApiService.HasAcceptedLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppCalling);
            if (!result.Success) return false;

            UserData.CallingTosAccepted = result.Value.Value;
            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            return false;
        }
    }

    public async Task<bool> CallingTosAcceptedEmptyCheck()
    {
        if (UserData.CallingTosAccepted != null)
        {
            return true;
        }
        
        return await GetCallingTosAccepted();
    }

    public async Task<bool> UpdateIsAccountMatched()
    {
        try
        {
            // This method has no EmptyCheck partner and always calls the service;
            // FetchMissingDataAsync does not call it.
            var result = await _signUpApiService.GetIsAccountMatchedAsync();
            if (result.Success == false) return false;

            // On failure or exception IsAccountMatched keeps its previous value.
            UserData.IsAccountMatched = result.Value.AccountIsMatched;
            return true;
        }

        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            return false;
        }                                
    }
}
