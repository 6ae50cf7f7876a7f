// Stand-in for Mono.Android's Android.App.Service (a background part of the app). No registry here serves
// Mono.Android.
using System;
using Android.Runtime;

namespace Android.App
{
    [Register("android/app/Service", DoNotGenerateAcw = true)]
    public abstract class Service : global::Android.Content.Context
    {
        protected Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
