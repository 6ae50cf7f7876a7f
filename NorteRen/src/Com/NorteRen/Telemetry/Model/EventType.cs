/*
 * Exposes a Java enum to managed code. Each constant is a static property that resolves its JNI
 * field ID once, caches it in a static field, and then reads the Java static field on every access
 * and wraps the result. All of these lookups go through class_ref, which reads the shared member
 * table; static field initialization guarantees that table exists before any constant is read.
 * Value, ValueOf and Values forward to the Java enum's own methods and convert strings and arrays
 * across JNI.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.NorteRen.Telemetry.Model
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']"
    [global::Android.Runtime.Register("com/brilevel/sdk/telemetry/model/EventType", DoNotGenerateAcw = true)]
    public sealed class EventType : global::Java.Lang.Enum
    {
        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/field[@name='ANONYMIZE']"
        [Register("ANONYMIZE")]
        public static global::Com.NorteRen.Telemetry.Model.EventType Anonymize
        {
            get
            {
                // A zero ID means the field has not been resolved yet. After the first read, only
                // the field fetch crosses JNI. The name and the type signature passed here must
                // match the Java field.
                if (ANONYMIZE_jfieldId == IntPtr.Zero)
                    ANONYMIZE_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "ANONYMIZE", "Lcom/brilevel/sdk/telemetry/model/EventType;");
                // Each read returns a fresh local reference. TransferLocalRef hands it to
                // GetObject, which takes responsibility for releasing it.
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, ANONYMIZE_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }
        /// <summary>
        /// Cached field ID for ANONYMIZE. It stays zero until Anonymize is first read.
        /// </summary>
        static IntPtr ANONYMIZE_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/field[@name='EVENT_COUNT']"
        [Register("EVENT_COUNT")]
        public static global::Com.NorteRen.Telemetry.Model.EventType EventCount
        {
            get
            {
                // Same lazy lookup, here for EVENT_COUNT.
                if (EVENT_COUNT_jfieldId == IntPtr.Zero)
                    EVENT_COUNT_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "EVENT_COUNT", "Lcom/brilevel/sdk/telemetry/model/EventType;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, EVENT_COUNT_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }
        /// <summary>
        /// Cached field ID for EVENT_COUNT. It is filled on the first read of EventCount.
        /// </summary>
        static IntPtr EVENT_COUNT_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/field[@name='FETCH_CONSENTS']"
        [Register("FETCH_CONSENTS")]
        public static global::Com.NorteRen.Telemetry.Model.EventType FetchConsents
        {
            get
            {
                // The field ID is resolved only on the first read of FetchConsents.
                if (FETCH_CONSENTS_jfieldId == IntPtr.Zero)
                    FETCH_CONSENTS_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "FETCH_CONSENTS", "Lcom/brilevel/sdk/telemetry/model/EventType;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, FETCH_CONSENTS_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }
        /// <summary>
        /// Cached field ID for FETCH_CONSENTS.
        /// </summary>
        static IntPtr FETCH_CONSENTS_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/field[@name='FETCH_RECOMMENDATION']"
        [Register("FETCH_RECOMMENDATION")]
        public static global::Com.NorteRen.Telemetry.Model.EventType FetchRecommendation
        {
            get
            {
                // The field ID is resolved only on the first read of FetchRecommendation.
                if (FETCH_RECOMMENDATION_jfieldId == IntPtr.Zero)
                    FETCH_RECOMMENDATION_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "FETCH_RECOMMENDATION", "Lcom/brilevel/sdk/telemetry/model/EventType;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, FETCH_RECOMMENDATION_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }
        /// <summary>
        /// Cached field ID for FETCH_RECOMMENDATION.
        /// </summary>
        static IntPtr FETCH_RECOMMENDATION_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/field[@name='INIT']"
        [Register("INIT")]
        public static global::Com.NorteRen.Telemetry.Model.EventType Init
        {
            get
            {
                // The field ID is resolved only on the first read of Init.
                if (INIT_jfieldId == IntPtr.Zero)
                    INIT_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "INIT", "Lcom/brilevel/sdk/telemetry/model/EventType;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, INIT_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }
        /// <summary>
        /// Cached field ID for INIT.
        /// </summary>
        static IntPtr INIT_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/field[@name='PUSH_SERVICE']"
        [Register("PUSH_SERVICE")]
        public static global::Com.NorteRen.Telemetry.Model.EventType PushService
        {
            get
            {
                // The field ID is resolved only on the first read of PushService.
                if (PUSH_SERVICE_jfieldId == IntPtr.Zero)
                    PUSH_SERVICE_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PUSH_SERVICE", "Lcom/brilevel/sdk/telemetry/model/EventType;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, PUSH_SERVICE_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }
        /// <summary>
        /// Cached field ID for PUSH_SERVICE.
        /// </summary>
        static IntPtr PUSH_SERVICE_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/field[@name='SELF_CHECK']"
        [Register("SELF_CHECK")]
        public static global::Com.NorteRen.Telemetry.Model.EventType SelfCheck
        {
            get
            {
                // The field ID is resolved only on the first read of SelfCheck.
                if (SELF_CHECK_jfieldId == IntPtr.Zero)
                    SELF_CHECK_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "SELF_CHECK", "Lcom/brilevel/sdk/telemetry/model/EventType;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, SELF_CHECK_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }
        /// <summary>
        /// Cached field ID for SELF_CHECK.
        /// </summary>
        static IntPtr SELF_CHECK_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/field[@name='SHOW_IN_APP_MESSAGE']"
        [Register("SHOW_IN_APP_MESSAGE")]
        public static global::Com.NorteRen.Telemetry.Model.EventType ShowInAppMessage
        {
            get
            {
                // The field ID is resolved only on the first read of ShowInAppMessage.
                if (SHOW_IN_APP_MESSAGE_jfieldId == IntPtr.Zero)
                    SHOW_IN_APP_MESSAGE_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "SHOW_IN_APP_MESSAGE", "Lcom/brilevel/sdk/telemetry/model/EventType;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, SHOW_IN_APP_MESSAGE_jfieldId);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__ret, JniHandleOwnership.TransferLocalRef)!;
            }
        }
        /// <summary>
        /// Cached field ID for SHOW_IN_APP_MESSAGE, the last constant bound here.
        /// </summary>
        static IntPtr SHOW_IN_APP_MESSAGE_jfieldId;

        /// <summary>
        /// Every constant getter uses this handle for its field lookup and field read.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// The runtime uses this to wrap a Java constant that the getters or Values hand back.
        /// </summary>
        internal EventType(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Member table for the Java enum class. Value, ValueOf and Values all resolve their
        /// methods through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/brilevel/sdk/telemetry/model/EventType", typeof(EventType));
        // Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/method[@name='getValue' and count(parameter)=0]"
        public unsafe string Value
        {
            [Register("getValue", "()Ljava/lang/String;", "")]
            get
            {
                // Calls getValue nonvirtually on this constant and copies the returned Java string
                // into a .NET string. TransferLocalRef then releases the local reference.
                return global::Android.Runtime.JNIEnv.GetString(_members.InstanceMethods.InvokeNonvirtualObjectMethod("getValue.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("valueOf", "(Ljava/lang/String;)Lcom/brilevel/sdk/telemetry/model/EventType;", "")]
        public static unsafe global::Com.NorteRen.Telemetry.Model.EventType ValueOf(string value)
        {
            // The name is converted to a Java string for the static valueOf call. For example,
            // ValueOf("INIT") resolves to the same Java constant that Init reads. A name with no
            // matching constant makes the Java side throw.
            IntPtr native_value = JNIEnv.NewString(value);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_value);
                // This is a static call, so the buffer holds only the name argument and there is
                // no instance.
                var __rm = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/brilevel/sdk/telemetry/model/EventType;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Telemetry.Model.EventType>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                // The name string is deleted whether or not the lookup succeeded.
                JNIEnv.DeleteLocalRef(native_value);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.telemetry.model']/class[@name='EventType']/method[@name='values' and count(parameter)=0]"
        [Register("values", "()[Lcom/brilevel/sdk/telemetry/model/EventType;", "")]
        public static unsafe global::Com.NorteRen.Telemetry.Model.EventType[] Values()
        {
            // The Java array of constants is converted element by element into a new managed array
            // of wrappers, in declaration order. Changing the returned array does not affect the
            // enum.
            return (global::Com.NorteRen.Telemetry.Model.EventType[])global::Android.Runtime.JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod("values.()[Lcom/brilevel/sdk/telemetry/model/EventType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof(global::Com.NorteRen.Telemetry.Model.EventType));
        }
    }
}
