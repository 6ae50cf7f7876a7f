/*
 * Sets the app icon's badge number through the platform IAppBadge service, dispatched to the main
 * thread, on iOS only; on other platforms the call does nothing.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    public class BadgeHelper
    {
        // Sets badge to the given value
        public static void SetAppBadgeValue(int nValue)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<IAppBadge>().SetAppBadgeValue(nValue);
                });
            }
            
        }
    }
}
