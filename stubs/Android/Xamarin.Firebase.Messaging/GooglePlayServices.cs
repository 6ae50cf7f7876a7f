// Stand-in for the Google Play services bindings (Xamarin.GooglePlayServices.Basement / .Tasks). No registry here
// serves them. This machine has no Google Play services: availability answers ServiceMissing, and a Play services
// task is a finished result or failure that its listeners are told of.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Common
{
    [Register("com/google/android/gms/common/ConnectionResult", DoNotGenerateAcw = true)]
    public sealed class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    [Register("com/google/android/gms/common/GoogleApiAvailability", DoNotGenerateAcw = true)]
    public class GoogleApiAvailability : Java.Lang.Object
    {
        static readonly Lazy<GoogleApiAvailability> instance = new Lazy<GoogleApiAvailability>(() => new GoogleApiAvailability());

        GoogleApiAvailability() { }

        public static GoogleApiAvailability Instance => instance.Value;

        /// <summary>No Google Play services are installed on this machine.</summary>
        public virtual int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.ServiceMissing;

        /// <summary>A missing, disabled or outdated Play services install is one the user can resolve.</summary>
        public virtual bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing;
    }
}

namespace Android.Gms.Tasks
{
    [Register("com/google/android/gms/tasks/OnCompleteListener", "", "Android.Gms.Tasks.IOnCompleteListenerInvoker")]
    public interface IOnCompleteListener : IJavaObject, IDisposable
    {
        void OnComplete(Task task);
    }

    [Register("com/google/android/gms/tasks/Task", DoNotGenerateAcw = true)]
    public abstract class Task : Java.Lang.Object
    {
        public abstract bool IsComplete { get; }
        public abstract bool IsSuccessful { get; }
        public abstract Java.Lang.Object Result { get; }
        public abstract Java.Lang.Exception Exception { get; }
        public abstract Task AddOnCompleteListener(IOnCompleteListener listener);
    }

    /// <summary>A task already finished: its listeners are told at once.</summary>
    internal sealed class FinishedTask : Task
    {
        readonly Java.Lang.Object result;
        readonly Java.Lang.Exception exception;

        FinishedTask(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            this.result = result;
            this.exception = exception;
        }

        public static Task FromResult(Java.Lang.Object result) => new FinishedTask(result, null);

        public static Task FromException(Java.Lang.Exception exception) => new FinishedTask(null, exception);

        public override bool IsComplete => true;
        public override bool IsSuccessful => exception == null;
        public override Java.Lang.Exception Exception => exception;

        public override Java.Lang.Object Result =>
            exception == null ? result : throw new RuntimeExecutionException(exception);

        public override Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            listener.OnComplete(this);
            return this;
        }
    }

    [Register("com/google/android/gms/tasks/RuntimeExecutionException", DoNotGenerateAcw = true)]
    public class RuntimeExecutionException : Java.Lang.RuntimeException
    {
        public RuntimeExecutionException(Java.Lang.Throwable cause) : base(cause.Message) { }
    }
}
