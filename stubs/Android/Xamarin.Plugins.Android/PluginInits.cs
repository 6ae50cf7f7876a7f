// The Android-only start members of Rg.Plugins.Popup (Popup.Init), Acr.UserDialogs (UserDialogs.Init) and
// Plugin.Fingerprint (CrossFingerprint.SetCurrentActivityResolver). No registry here serves those packages; their
// cross-platform stand-ins (stubs/<Package>/) hold the classes, and these static members are added to them as C#
// extension members. They sit in the global namespace so that fully qualified calls find them too.
using System;
using Android.App;
using Android.Content;

public static class AndroidPluginInits
{
    extension(Rg.Plugins.Popup.Popup)
    {
        /// <summary>The popup stack shows over the activity's pages; on this machine the phone host shows it.</summary>
        public static void Init(Context context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
        }
    }

    extension(Acr.UserDialogs.UserDialogs)
    {
        /// <summary>Dialogs show over the activity; the stand-in hands them to Xamarin.Forms' page dialogs.</summary>
        public static void Init(Activity activity)
        {
            if (activity == null) throw new ArgumentNullException(nameof(activity));
        }
    }

    extension(Plugin.Fingerprint.CrossFingerprint)
    {
        /// <summary>The fingerprint prompt shows over the activity the resolver gives.</summary>
        public static void SetCurrentActivityResolver(Func<Activity> resolver)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));
        }
    }
}
