// Stand-in for Mono.Android's EGL context types (the device's GPU). No registry here serves Mono.Android.
using System;
using Android.Runtime;

namespace Android.Opengl
{
    [Register("android/opengl/EGLContext", DoNotGenerateAcw = true)]
    public class EGLContext : Java.Lang.Object
    {
        protected EGLContext(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Javax.Microedition.Khronos.Egl
{
    [Register("javax/microedition/khronos/egl/EGLContext", DoNotGenerateAcw = true)]
    public abstract class EGLContext : Java.Lang.Object
    {
        protected EGLContext(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
