// Stand-in for the Firebase bindings (Xamarin.Firebase.Common / .Analytics / .Messaging / .Iid). No registry here
// serves them. Firebase needs Google Play services and Google's servers, neither of which this machine has: the app
// object and analytics exist, no push token can be had (the token task fails), and messages reach the app's
// FirebaseMessagingService only when something hands them to it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Tasks;
using Android.Runtime;

namespace Firebase
{
    [Register("com/google/firebase/FirebaseApp", DoNotGenerateAcw = true)]
    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp instance;

        FirebaseApp(Context context) { ApplicationContext = context; }

        public Context ApplicationContext { get; }

        public static FirebaseApp InitializeApp(Context context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            return instance ??= new FirebaseApp(context);
        }
    }
}

namespace Firebase.Analytics
{
    [Register("com/google/firebase/analytics/FirebaseAnalytics", DoNotGenerateAcw = true)]
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        static FirebaseAnalytics instance;

        FirebaseAnalytics() { }

        public static FirebaseAnalytics GetInstance(Context context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            return instance ??= new FirebaseAnalytics();
        }
    }
}

namespace Firebase.Iid
{
    [Register("com/google/firebase/iid/FirebaseInstanceId", DoNotGenerateAcw = true)]
    public class FirebaseInstanceId : Java.Lang.Object
    {
        static readonly Lazy<FirebaseInstanceId> instance = new Lazy<FirebaseInstanceId>(() => new FirebaseInstanceId());

        FirebaseInstanceId() { }

        public static FirebaseInstanceId Instance => instance.Value;

        /// <summary>No token: there is no Firebase backend to issue one (null, as before the first token arrives).</summary>
        public string Token => null;
    }

    [Register("com/google/firebase/iid/FirebaseInstanceIdService", DoNotGenerateAcw = true)]
    public class FirebaseInstanceIdService : Android.App.Service
    {
        public FirebaseInstanceIdService() { }

        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Messaging
{
    [Register("com/google/firebase/messaging/FirebaseMessaging", DoNotGenerateAcw = true)]
    public class FirebaseMessaging : Java.Lang.Object
    {
        static readonly Lazy<FirebaseMessaging> instance = new Lazy<FirebaseMessaging>(() => new FirebaseMessaging());

        FirebaseMessaging() { }

        public static FirebaseMessaging Instance => instance.Value;

        /// <summary>The push token. None can be had here: the task fails as it does on a phone without Play services.</summary>
        public Task GetToken() =>
            FinishedTask.FromException(new Java.IO.IOException("SERVICE_NOT_AVAILABLE"));
    }

    [Register("com/google/firebase/messaging/RemoteMessage", DoNotGenerateAcw = true)]
    public sealed class RemoteMessage : Java.Lang.Object
    {
        RemoteMessage(IDictionary<string, string> data) { Data = data; }

        /// <summary>The message's data payload.</summary>
        public IDictionary<string, string> Data { get; }

        [Register("com/google/firebase/messaging/RemoteMessage$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            readonly Dictionary<string, string> data = new Dictionary<string, string>();

            public Builder(string to) { }

            public Builder AddData(string key, string value)
            {
                data[key] = value;
                return this;
            }

            public RemoteMessage Build() => new RemoteMessage(new Dictionary<string, string>(data));
        }
    }

    [Register("com/google/firebase/messaging/FirebaseMessagingService", DoNotGenerateAcw = true)]
    public class FirebaseMessagingService : Android.App.Service
    {
        public FirebaseMessagingService() { }

        public virtual void OnMessageReceived(RemoteMessage message) { }

        public virtual void OnNewToken(string token) { }
    }
}
