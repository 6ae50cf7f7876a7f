// Stand-in for Mono.Android's Android.Runtime attributes and handle types. No registry here serves Mono.Android.
using System;

namespace Android.Runtime
{
    /// <summary>Ties a managed member or type to its Java name, JNI signature and connector.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface |
                    AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Enum | AttributeTargets.Struct, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        public RegisterAttribute(string name, string signature, string connector)
            : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }

    /// <summary>Marks a parameter or return value whose Java int the binding turned into a managed enum.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>Who releases a JNI reference handed to a wrapper.</summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    /// <summary>A managed object with a Java peer handle.</summary>
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
