// Stand-in for Mono.Android's Java.Nio.ByteBuffer. No registry here serves Mono.Android.
using System;
using Android.Runtime;

namespace Java.Nio
{
    [Register("java/nio/ByteBuffer", DoNotGenerateAcw = true)]
    public abstract class ByteBuffer : Java.Lang.Object
    {
        protected ByteBuffer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
