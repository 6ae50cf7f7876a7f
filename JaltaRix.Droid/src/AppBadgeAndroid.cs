/*
 * Sets the app icon badge count on Android in two ways: through Plugin.Badge, and then through
 * ShortcutBadger when the launcher supports badge counters. For ShortcutBadger, a count of zero or
 * below removes the badge instead of applying it. Any exception is sent to Raygun in the
 * background and is not rethrown.
 */
using System;
using Android.Content;
using ME.Leolin.Shortcutbadger;
using JaltaRix.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.AppBadgeAndroid))]
namespace JaltaRix.Droid
{
    public class AppBadgeAndroid : IAppBadge
    {
        public void SetAppBadgeValue(int nValue)
        {
            try
            {
                Plugin.Badge.CrossBadge.Current.SetBadge(nValue);
                Context context = Android.App.Application.Context;
                bool supported = ShortcutBadger.IsBadgeCounterSupported(context);
                if (supported)
                {
                    if (nValue > 0)
                    {
                        ShortcutBadger.ApplyCount(context, nValue);
                    }
                    else
                    {
                        ShortcutBadger.RemoveCount(context);
                    }
                }
            }
            catch (Exception ex)
            {
                Mindscape.Raygun4Net.RaygunClient.Current.SendInBackground(ex);
            }
        }
    }
}
