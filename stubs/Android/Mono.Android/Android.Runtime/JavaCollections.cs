// Stand-in for Mono.Android's Android.Runtime.JavaDictionary/JavaList marshalling helpers. No registry here serves
// Mono.Android and there is no Java VM: a null collection passes as a zero handle, anything else can't be marshalled.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public class JavaDictionary<K, V>
    {
        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            throw new NotSupportedException("No Java VM on this machine: a java.util.Map can't be read.");
        }

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary)
        {
            if (dictionary == null)
                return IntPtr.Zero;
            throw new NotSupportedException("No Java VM on this machine: a java.util.Map can't be made.");
        }
    }

    public class JavaList<T>
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            throw new NotSupportedException("No Java VM on this machine: a java.util.List can't be read.");
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            if (items == null)
                return IntPtr.Zero;
            throw new NotSupportedException("No Java VM on this machine: a java.util.List can't be made.");
        }
    }
}
