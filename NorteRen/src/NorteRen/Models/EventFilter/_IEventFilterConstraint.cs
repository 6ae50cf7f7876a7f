/*
 * Wraps a Java object that is known only through the EventFilterConstraint interface, so managed
 * code can read Operator and Type and call Passes. In the other direction, Java can call back into
 * managed implementations of the interface. Outgoing calls look up each Java method id once,
 * against the object's concrete class, and cache it in an instance field. They pack object
 * arguments as handles, with null sent as zero, then wrap or convert the result. Incoming calls go
 * through static n_ methods whose delegates are created lazily. Each n_ method borrows the Java
 * handles, finds their managed peers, and forwards the call.
 */
using System;
using System.Text;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Interop;

namespace NorteRen.Models.EventFilter
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/interface[@name='EventFilterConstraint']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterConstraint", DoNotGenerateAcw=true)]
	internal class IEventFilterConstraintInvoker : global::Java.Lang.Object, NorteRen.Models.EventFilter.IEventFilterConstraint {
		/// <summary>
		/// Lookup table for the interface type; its class handle is used only by Validate, while
		/// instance calls use class_ref.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterConstraint", typeof (IEventFilterConstraintInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Global reference to the wrapped object's own Java class. It is set in the constructor,
		/// used for every method-id lookup, and deleted in Dispose.
		/// </summary>
		IntPtr class_ref;
		
		/// <summary>
		/// Returns the managed peer for the handle, reusing an existing one or creating a wrapper;
		/// transfer decides whether the reference is taken over.
		/// </summary>
		public static NorteRen.Models.EventFilter.IEventFilterConstraint? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.IEventFilterConstraint> (handle, transfer);
		}
		
		static IntPtr Validate (IntPtr handle)
		{
			// Checked before the base constructor runs, so a handle whose object does not
			// implement the interface throws InvalidCastException naming its actual class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.brilevel.sdk.models.eventfilter.EventFilterConstraint"));
			return handle;
		}
		
		protected override void Dispose (bool disposing)
		{
			// The global class reference must be deleted explicitly or the JVM keeps it. Setting
			// it to zero makes a second Dispose a no-op for this field.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IEventFilterConstraintInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass dies with the current JNI frame. It is
			// made global so later calls can use it, and then the local copy is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}
		
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get {
				return this.class_ref;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}
		
		/// <summary>
		/// Kept in a static field so the delegate given to the JVM is not collected; it is created
		/// on the first request.
		/// </summary>
		static Delegate? cb_getOperator;
		
		static Delegate GetGetOperatorHandler ()
		{
			if (cb_getOperator == null)
				cb_getOperator = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOperator);
			return cb_getOperator;
		}
		
		/// <summary>
		/// Runs when Java calls getOperator on a managed implementation.
		/// </summary>
		static IntPtr n_GetOperator (IntPtr jnienv, IntPtr native__this)
		{
			// ToLocalJniHandle returns a new local reference to the operator's Java object,
			// because Java expects a reference it owns.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.IEventFilterConstraint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Operator);
		}
		
		/// <summary>
		/// Cached id for getOperator, resolved on the first read of Operator.
		/// </summary>
		IntPtr id_getOperator;
		
		public global::NorteRen.Models.EventFilter.EventFilterOperator Operator {
			get {
				if (id_getOperator == IntPtr.Zero)
					id_getOperator = JNIEnv.GetMethodID (class_ref, "getOperator", "()Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;");
				// The returned local reference is handed to an EventFilterOperator wrapper. The !
				// declares the result non-null to callers.
				return global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.EventFilterOperator> (JNIEnv.CallObjectMethod (Handle, id_getOperator), JniHandleOwnership.TransferLocalRef)!;
			}
		}
		
		static Delegate? cb_getType;
		
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetType);
			return cb_getType;
		}
		
		/// <summary>
		/// Runs when Java calls getType on a managed implementation; the Type string is returned to
		/// Java as a new string reference.
		/// </summary>
		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.IEventFilterConstraint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Type);
		}
		
		IntPtr id_getType;
		
		public string? Type {
			get {
				if (id_getType == IntPtr.Zero)
					id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Ljava/lang/String;");
				// The local string reference is released by GetString once the text has been
				// copied.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getType), JniHandleOwnership.TransferLocalRef);
			}
		}
		
		/// <summary>
		/// Delegate for Java-to-managed passes calls, kept static and created on the first request.
		/// </summary>
		static Delegate? cb_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_;
		
		static Delegate GetPasses_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Handler ()
		{
			if (cb_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_ == null)
				cb_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_Passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_);
			return cb_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_;
		}
		
		/// <summary>
		/// Converts three borrowed handles: this, the event, and the attribute. The attribute is
		/// wrapped through the IEventFilterAttribute interface, so a Java object with no managed
		/// class of its own still arrives through an IEventFilterAttributeInvoker.
		/// </summary>
		static bool n_Passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e, IntPtr native_attribute)
		{
			global::NorteRen.Models.EventFilter.IEventFilterConstraint? __this = global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.IEventFilterConstraint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::NorteRen.Models.EventFilter.EventFilterEvent? e = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterEvent> (native_e, JniHandleOwnership.DoNotTransfer)!;
			global::NorteRen.Models.EventFilter.IEventFilterAttribute? attribute = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.IEventFilterAttribute> (native_attribute, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this!.Passes (e, attribute);
			return __ret;
		}
		
		/// <summary>
		/// Cached id for passes, resolved on the first call to Passes.
		/// </summary>
		IntPtr id_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_;
		
		public unsafe bool Passes (global::NorteRen.Models.EventFilter.EventFilterEvent? e, global::NorteRen.Models.EventFilter.IEventFilterAttribute? attribute)
		{
			if (id_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_ == IntPtr.Zero)
				id_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_ = JNIEnv.GetMethodID (class_ref, "passes", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;)Z");
			// Two slots, in the Java parameter order: the event first, then the attribute.
			// Swapping them would break the (EventFilterEvent, EventFilterAttribute) signature.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			// The attribute is cast to Java.Lang.Object to reach its handle; that cast throws for
			// an attribute that is not a Java.Lang.Object. A null attribute is sent as a Java
			// null.
			__args [1] = new JValue ((attribute == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attribute).Handle);
			// The boolean result comes back as a primitive, so no reference needs to be released.
			return JNIEnv.CallBooleanMethod (Handle, id_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_, __args);
		}
	}
}
