/*
 * Supplies the Android INotificationRegister through the Xamarin.Forms dependency attribute; hub
 * registration on Android runs in FirebaseService's token refresh via AzureHubRegister.
 */
using Firebase.Iid;
using Android.Util;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.NotificationRegisterAndroid))]
namespace JaltaRix.Droid
{
    public class NotificationRegisterAndroid : INotificationRegister
    {

        public NotificationRegisterAndroid()
        {

        }

        public void RegisterForRemoteNotifications()
        {
            
        }

        public void UnRegisterForRemoteNotifications()
        {
            
        }

        public void UnregisterOld()
        {        
            
        }
    }
}
