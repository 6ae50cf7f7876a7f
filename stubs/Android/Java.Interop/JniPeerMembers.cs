// Stand-in for Java.Interop (the Java/JNI interop layer of the Android workload). No registry here serves it and
// there is no Java VM on this machine: type and member lookups are kept, calls into Java throw NotSupportedException.
using System;

namespace Java.Interop
{
    /// <summary>A JNI reference; here it only carries the handle it was made with.</summary>
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }

        public IntPtr Handle { get; }
    }

    /// <summary>One JNI call argument: a primitive or an object handle.</summary>
    public struct JniArgumentValue
    {
        readonly long _bits;
        readonly IntPtr _handle;

        public JniArgumentValue(bool value) : this() { _bits = value ? 1 : 0; }
        public JniArgumentValue(int value) : this() { _bits = value; }
        public JniArgumentValue(long value) : this() { _bits = value; }
        public JniArgumentValue(float value) : this() { _bits = BitConverter.SingleToInt32Bits(value); }
        public JniArgumentValue(double value) : this() { _bits = BitConverter.DoubleToInt64Bits(value); }
        public JniArgumentValue(IntPtr value) : this() { _handle = value; }
        public JniArgumentValue(IJavaPeerable value) : this() { _handle = value == null ? IntPtr.Zero : value.PeerReference.Handle; }
    }

    /// <summary>An object that has (or would have) a Java peer.</summary>
    public interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }

        JniObjectReference PeerReference { get; }
    }

    /// <summary>Names the Java type parameters of a generic Java type.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters) { TypeParameters = typeParameters; }

        public string[] TypeParameters { get; }
    }

    /// <summary>A Java class known by its JNI name.</summary>
    public sealed class JniType
    {
        public JniType(string name) { Name = name; }

        public string Name { get; }

        /// <summary>No Java VM here, so the class reference is never resolved (zero handle).</summary>
        public JniObjectReference PeerReference => default;
    }

    /// <summary>
    /// The per-type table of a binding: the Java type name and the managed peer type. The Invoke*/field
    /// members would call into a Java VM; there is none here, so they throw NotSupportedException.
    /// </summary>
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName ?? throw new ArgumentNullException(nameof(jniPeerTypeName));
            ManagedPeerType = managedPeerType ?? throw new ArgumentNullException(nameof(managedPeerType));
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }

        internal Exception NoVm(string member) =>
            new NotSupportedException($"No Java VM on this machine: {JniPeerTypeName}.{member} cannot run.");

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers _m;
            internal JniInstanceMethods(JniPeerMembers members) { _m = members; }

            /// <summary>No Java object can be made here: the peer stays without a handle.</summary>
            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => default;

            /// <summary>Nothing to run the Java constructor on; does nothing.</summary>
            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

            public unsafe bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);

            public unsafe void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe int InvokeNonvirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe float InvokeNonvirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe double InvokeNonvirtualDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);

            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
        }

        public sealed class JniStaticMethods
        {
            readonly JniPeerMembers _m;
            internal JniStaticMethods(JniPeerMembers members) { _m = members; }

            public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => throw _m.NoVm(encodedMember);
        }

        public sealed class JniInstanceFields
        {
            readonly JniPeerMembers _m;
            internal JniInstanceFields(JniPeerMembers members) { _m = members; }

            public int GetInt32Value(string encodedMember, IJavaPeerable self) => throw _m.NoVm(encodedMember);
            public void SetValue(string encodedMember, IJavaPeerable self, int value) => throw _m.NoVm(encodedMember);
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers _m;
            internal JniStaticFields(JniPeerMembers members) { _m = members; }

            public JniObjectReference GetObjectValue(string encodedMember) => throw _m.NoVm(encodedMember);
        }
    }
}
