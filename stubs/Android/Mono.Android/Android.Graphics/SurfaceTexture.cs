// Stand-in for Mono.Android's Android.Graphics.SurfaceTexture (a GPU texture of the device). No registry here
// serves Mono.Android.
using System;
using Android.Runtime;

namespace Android.Graphics
{
    [Register("android/graphics/SurfaceTexture", DoNotGenerateAcw = true)]
    public class SurfaceTexture : Java.Lang.Object
    {
        protected SurfaceTexture(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
