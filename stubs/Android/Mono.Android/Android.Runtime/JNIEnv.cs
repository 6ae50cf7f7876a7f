// Stand-in for Mono.Android's Android.Runtime.JNIEnv, JValue, JNINativeWrapper and XAPeerMembers. No registry here
// serves Mono.Android and there is no Java VM on this machine: lookups give a zero handle, reference bookkeeping
// does nothing, and anything that would run Java code throws NotSupportedException.
using System;
using Java.Interop;

namespace Android.Runtime
{
    /// <summary>One JNI call argument (the older Mono.Android calling form).</summary>
    public struct JValue
    {
        readonly long _bits;
        readonly IntPtr _handle;

        public JValue(bool value) : this() { _bits = value ? 1 : 0; }
        public JValue(IntPtr value) : this() { _handle = value; }
        public JValue(IJavaObject value) : this() { _handle = value == null ? IntPtr.Zero : value.Handle; }
    }

    public static class JNIEnv
    {
        static NotSupportedException NoVm(string what) =>
            new NotSupportedException($"No Java VM on this machine: JNIEnv.{what} cannot run.");

        // Reference bookkeeping: no Java references exist here, so there is nothing to create or free.
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static void DeleteLocalRef(IntPtr jobject) { }
        public static IntPtr GetObjectClass(IntPtr jobject) => IntPtr.Zero;
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

        /// <summary>A Java string can't be made without a VM; the handle stays zero.</summary>
        public static IntPtr NewString(string text) => IntPtr.Zero;

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
                return null;
            throw NoVm(nameof(GetString));
        }

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            if (array_ptr == IntPtr.Zero)
                return null;
            throw NoVm(nameof(GetArray));
        }

        public static IntPtr NewArray(string[] array)
        {
            if (array == null)
                return IntPtr.Zero;
            throw NoVm(nameof(NewArray));
        }

        // ID lookups: nothing to resolve against, so the ID is zero; the call that would use it throws.
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;
        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string sig) => IntPtr.Zero;

        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID) => throw NoVm(nameof(GetStaticObjectField));
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => throw NoVm(nameof(IsInstanceOf));
        public static string GetClassNameFromInstance(IntPtr jobject) => throw NoVm(nameof(GetClassNameFromInstance));

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => throw NoVm(nameof(CallBooleanMethod));
        public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoVm(nameof(CallBooleanMethod));
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => throw NoVm(nameof(CallObjectMethod));
        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoVm(nameof(CallObjectMethod));
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoVm(nameof(CallVoidMethod));

        /// <summary>Implementor peers: no Java object can be made, so the peer gets no handle.</summary>
        public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] constructorParameters) => IntPtr.Zero;

        public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] constructorParameters) { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>Java never calls back here, so the delegate is handed back as it is.</summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg ?? throw new ArgumentNullException(nameof(dlg));
    }

    /// <summary>The peer-member table the Xamarin.Android generator emits.</summary>
    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType)
            : base(jniPeerTypeName, managedPeerType)
        {
        }
    }
}
