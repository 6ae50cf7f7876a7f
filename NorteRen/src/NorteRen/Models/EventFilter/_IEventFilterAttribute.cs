/*
 * Wraps a Java object that is known only through the EventFilterAttribute interface, so managed
 * code can call Type, GetValue and IsSet on it. In the other direction, Java can call back into
 * managed implementations of the interface. Outgoing calls look up each Java method id once,
 * against the object's own class, and cache it in an instance field. They then pack the arguments
 * into a stack-allocated JValue array and convert the result. Incoming calls go through static n_
 * methods, whose delegates are built on first request by the Get...Handler methods. Each n_ method
 * finds the managed peer of the Java this and forwards the call to the interface member.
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
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/interface[@name='EventFilterAttribute']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterAttribute", DoNotGenerateAcw=true)]
	internal class IEventFilterAttributeInvoker : global::Java.Lang.Object, NorteRen.Models.EventFilter.IEventFilterAttribute {
		/// <summary>
		/// Lookup table for the interface type itself. Its class handle (java_class_ref) is used
		/// only to validate incoming handles; instance calls resolve ids against class_ref instead.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterAttribute", typeof (IEventFilterAttributeInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Global reference to the wrapped object's concrete Java class. It is created in the
		/// constructor, every method id is resolved against it, and Dispose deletes it.
		/// </summary>
		IntPtr class_ref;
		
		/// <summary>
		/// Returns the managed peer for the handle, reusing an existing one or creating a wrapper;
		/// transfer decides whether the given reference is taken over.
		/// </summary>
		public static NorteRen.Models.EventFilter.IEventFilterAttribute? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.IEventFilterAttribute> (handle, transfer);
		}
		
		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor sees the handle. A Java object that does not
			// implement the interface therefore fails with an InvalidCastException naming its real
			// class, instead of becoming a wrapper.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.brilevel.sdk.models.eventfilter.EventFilterAttribute"));
			return handle;
		}
		
		protected override void Dispose (bool disposing)
		{
			// The JVM keeps a global reference until it is explicitly deleted, so it is released
			// here. Setting the field to zero makes a repeated Dispose skip the delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IEventFilterAttributeInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, valid only in the current JNI frame. It is
			// promoted to a global reference so the class stays usable on later calls, and then
			// the local copy is released.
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
				// Unlike the companion wrappers, this reports the object's concrete class rather
				// than the interface's class.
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
		/// Kept in a static field so the delegate handed to the JVM stays reachable and is not
		/// collected; it is built on the first request.
		/// </summary>
		static Delegate? cb_getType;
		
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetType);
			return cb_getType;
		}
		
		/// <summary>
		/// Runs when Java calls getType on a managed implementation. It borrows the this handle
		/// without taking ownership, reads Type, and returns the string as a new Java string
		/// reference.
		/// </summary>
		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.IEventFilterAttribute> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Type);
		}
		
		/// <summary>
		/// Zero until Type is first read; the id found then is reused on every later read.
		/// </summary>
		IntPtr id_getType;
		
		public string? Type {
			get {
				if (id_getType == IntPtr.Zero)
					id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference to a Java string. TransferLocalRef
				// lets GetString release it after copying the text into a .NET string.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getType), JniHandleOwnership.TransferLocalRef);
			}
		}
		
		static Delegate? cb_getValue_Lcom_norteren_models_eventfilter_EventFilterEvent_;
		
		static Delegate GetGetValue_Lcom_norteren_models_eventfilter_EventFilterEvent_Handler ()
		{
			if (cb_getValue_Lcom_norteren_models_eventfilter_EventFilterEvent_ == null)
				cb_getValue_Lcom_norteren_models_eventfilter_EventFilterEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetValue_Lcom_norteren_models_eventfilter_EventFilterEvent_);
			return cb_getValue_Lcom_norteren_models_eventfilter_EventFilterEvent_;
		}
		
		/// <summary>
		/// Runs when Java calls getValue on a managed implementation. Both the this handle and the
		/// event handle are borrowed (DoNotTransfer) because Java still owns them. The string
		/// result goes back to Java as a new reference.
		/// </summary>
		static IntPtr n_GetValue_Lcom_norteren_models_eventfilter_EventFilterEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			global::NorteRen.Models.EventFilter.IEventFilterAttribute? __this = global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.IEventFilterAttribute> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::NorteRen.Models.EventFilter.EventFilterEvent? e = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterEvent> (native_e, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this!.GetValue (e);
			return JNIEnv.NewString (__ret);
		}
		
		/// <summary>
		/// Cached id for getValue, filled in on the first call to GetValue.
		/// </summary>
		IntPtr id_getValue_Lcom_norteren_models_eventfilter_EventFilterEvent_;
		
		public unsafe string? GetValue (global::NorteRen.Models.EventFilter.EventFilterEvent? e)
		{
			if (id_getValue_Lcom_norteren_models_eventfilter_EventFilterEvent_ == IntPtr.Zero)
				id_getValue_Lcom_norteren_models_eventfilter_EventFilterEvent_ = JNIEnv.GetMethodID (class_ref, "getValue", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Ljava/lang/String;");
			// One JValue slot per Java parameter. Using stackalloc keeps the array off the heap,
			// which is why the method is marked unsafe.
			JValue* __args = stackalloc JValue [1];
			// A null event is passed to Java as IntPtr.Zero, that is, a Java null. Otherwise the
			// event's existing handle is passed without being duplicated.
			__args [0] = new JValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getValue_Lcom_norteren_models_eventfilter_EventFilterEvent_, __args), JniHandleOwnership.TransferLocalRef);
		}
		
		static Delegate? cb_isSet_Lcom_norteren_models_eventfilter_EventFilterEvent_;
		
		static Delegate GetIsSet_Lcom_norteren_models_eventfilter_EventFilterEvent_Handler ()
		{
			if (cb_isSet_Lcom_norteren_models_eventfilter_EventFilterEvent_ == null)
				cb_isSet_Lcom_norteren_models_eventfilter_EventFilterEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsSet_Lcom_norteren_models_eventfilter_EventFilterEvent_);
			return cb_isSet_Lcom_norteren_models_eventfilter_EventFilterEvent_;
		}
		
		/// <summary>
		/// Same borrowing as the getValue callback. The bool is returned directly, since a
		/// primitive needs no reference handling.
		/// </summary>
		static bool n_IsSet_Lcom_norteren_models_eventfilter_EventFilterEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			global::NorteRen.Models.EventFilter.IEventFilterAttribute? __this = global::Java.Lang.Object.GetObject<NorteRen.Models.EventFilter.IEventFilterAttribute> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::NorteRen.Models.EventFilter.EventFilterEvent? e = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterEvent> (native_e, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this!.IsSet (e);
			return __ret;
		}
		
		IntPtr id_isSet_Lcom_norteren_models_eventfilter_EventFilterEvent_;
		
		/// <summary>
		/// Follows the GetValue pattern, but the signature ends in Z, so CallBooleanMethod is used
		/// and no returned reference has to be released.
		/// </summary>
		public unsafe bool IsSet (global::NorteRen.Models.EventFilter.EventFilterEvent? e)
		{
			if (id_isSet_Lcom_norteren_models_eventfilter_EventFilterEvent_ == IntPtr.Zero)
				id_isSet_Lcom_norteren_models_eventfilter_EventFilterEvent_ = JNIEnv.GetMethodID (class_ref, "isSet", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			return JNIEnv.CallBooleanMethod (Handle, id_isSet_Lcom_norteren_models_eventfilter_EventFilterEvent_, __args);
		}
	}
}
