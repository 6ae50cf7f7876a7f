// Stand-in for Mono.Android's Android.Hardware camera types (the device's cameras). No registry here serves
// Mono.Android and this machine has no camera.
using System;
using Android.Runtime;

namespace Android.Hardware
{
    /// <summary>
    /// Only a private handle constructor exists, so no Camera can be obtained, whereas
    /// Mono.Android's Camera offers static Open methods.
    /// </summary>
    [Register("android/hardware/Camera", DoNotGenerateAcw = true)]
    public sealed class Camera : Java.Lang.Object
    {
        Camera(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register("android/hardware/Camera$Parameters", DoNotGenerateAcw = true)]
        public sealed class Parameters : Java.Lang.Object
        {
            Parameters(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        }
    }
}

namespace Android.Hardware.Camera2
{
    [Register("android/hardware/camera2/CaptureRequest", DoNotGenerateAcw = true)]
    public sealed class CaptureRequest : Java.Lang.Object
    {
        CaptureRequest(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register("android/hardware/camera2/CaptureRequest$Builder", DoNotGenerateAcw = true)]
        public sealed class Builder : Java.Lang.Object
        {
            Builder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        }
    }
}
