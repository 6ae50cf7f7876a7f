/*
 * Binds a Java singleton whose only exposed member is its INSTANCE static field. The Instance
 * property resolves that field's JNI ID once, caches it, and reads the field on every access,
 * using the class handle from the shared member table. The internal constructor lets the runtime
 * wrap the object that the field read returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.NorteRen.Telemetry
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.telemetry']/class[@name='TelemetryUtility']"
    [global::Android.Runtime.Register("com/brilevel/sdk/telemetry/TelemetryUtility", DoNotGenerateAcw = true)]
    public sealed class TelemetryUtility : global::Java.Lang.Object
    {
        /// <summary>
        /// Cached field ID for INSTANCE. It stays zero until Instance is first read.
        /// </summary>
        static IntPtr INSTANCE_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry']/class[@name='TelemetryUtility']/field[@name='INSTANCE']"
        [Register ("INSTANCE")]
        public static global::Com.NorteRen.Telemetry.TelemetryUtility Instance {
            get {
                // The lookup runs once. Later reads reuse the cached ID and fetch only the field
                // value.
                if (INSTANCE_jfieldId == IntPtr.Zero)
                    INSTANCE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSTANCE", "Lcom/brilevel/sdk/telemetry/TelemetryUtility;");
                // The field is read again on every call, so the wrapper always reflects whatever
                // object the Java field currently holds.
                IntPtr __ret = JNIEnv.GetStaticObjectField  (class_ref, INSTANCE_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.TelemetryUtility> (__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        /// <summary>
        /// Class handle used by the Instance lookup. It comes from the member table, not from a
        /// separate class lookup.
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
        /// Managed type paired with ThresholdClass.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when Instance wraps the Java object it reads.
        /// </summary>
        internal TelemetryUtility (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

        /// <summary>
        /// The JNI name must match the Java class for the Instance lookup to succeed.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/telemetry/TelemetryUtility", typeof (TelemetryUtility));
    }
}
