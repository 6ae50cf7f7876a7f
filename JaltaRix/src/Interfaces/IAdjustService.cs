/*
 * Declares Adjust event and upgrade tracking, and reading or requesting the tracking authorization
 * status.
 */
namespace JaltaRix.Interfaces;

public interface IAdjustService
{
    void TrackEvent(string eventToken);
    void TrackSubscriptionUpgrade(string subscriptionPlanId);
    int GetAppTrackingAuthorizationStatus();
    void RequestTrackingAuthorization();
}
