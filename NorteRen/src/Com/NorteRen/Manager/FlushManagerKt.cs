/*
 * Binds a Java class that exposes only class plumbing: no fields, methods or public constructors.
 * A static member table names the Java class, and the class-handle and threshold properties all
 * read from that table. The only way to get a wrapper is the internal constructor, which adopts a
 * Java reference that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.NorteRen.Manager
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.manager']/class[@name='FlushManagerKt']"
    [global::Android.Runtime.Register("com/brilevel/sdk/manager/FlushManagerKt", DoNotGenerateAcw = true)]
    public sealed class FlushManagerKt : global::Java.Lang.Object
    {
        /// <summary>
        /// JNI handle of the Java class, taken from the member table. Nothing in this type calls
        /// it, but other code can use it for JNI lookups.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Gives the base-class helpers this type's member table.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// Base Java.Lang.Object code reads this handle to match this managed type to its Java
        /// class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type that matches the handle in ThresholdClass, taken from the same table.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Adopts an existing Java reference. No public way exists to create a new instance.
        /// </summary>
        internal FlushManagerKt(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// If this name did not match the Java class, lookups through class_ref would not find it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/brilevel/sdk/manager/FlushManagerKt", typeof(FlushManagerKt));
    }
}
