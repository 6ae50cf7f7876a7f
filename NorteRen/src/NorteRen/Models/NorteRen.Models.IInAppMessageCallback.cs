/*
 * Declares the .NET side of a Java callback interface for in-app message actions, with a read-only
 * and a read-write boolean property. An invoker calls these members on Java objects that lack a
 * managed class. Calls flow two ways. The invoker resolves Java method IDs against the object's
 * runtime class and calls through JNI. The static n_ handlers receive calls from Java, wrap the
 * JNI handles and forward to a managed implementation. Each Get...Handler method lazily creates
 * and caches the delegate for one handler and is named by a connector string on the interface.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='InAppMessageCallback']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/InAppMessageCallback", "", "NorteRen.Models.IInAppMessageCallbackInvoker")]
	public interface IInAppMessageCallback : IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='InAppMessageCallback']/method[@name='inAppMessageAction' and count(parameter)=4 and parameter[1][@type='com.brilevel.sdk.models.InAppMessage'] and parameter[2][@type='com.brilevel.sdk.models.InAppMessageButton'] and parameter[3][@type='boolean'] and parameter[4][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("inAppMessageAction", "(Lcom/brilevel/sdk/models/InAppMessage;Lcom/brilevel/sdk/models/InAppMessageButton;ZLandroid/content/Context;)V", "GetInAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_Handler:NorteRen.Models.IInAppMessageCallbackInvoker, NorteRen.Android")]
		void InAppMessageAction (global::NorteRen.Models.InAppMessage message, global::NorteRen.Models.InAppMessageButton button, bool interaction, global::Android.Content.Context context);

		/// <summary>
		/// Only a getter is declared, so this property has a single handler and a single cached
		/// method ID.
		/// </summary>
		bool OverrideDefaultBehavior {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='InAppMessageCallback']/method[@name='getOverrideDefaultBehavior' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getOverrideDefaultBehavior", "()Z", "GetGetOverrideDefaultBehaviorHandler:NorteRen.Models.IInAppMessageCallbackInvoker, NorteRen.Android")]
			get;
		}

		/// <summary>
		/// Has both accessors; each has its own connector, handler and cached method ID.
		/// </summary>
		bool TrackActions {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='InAppMessageCallback']/method[@name='getTrackActions' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getTrackActions", "()Z", "GetGetTrackActionsHandler:NorteRen.Models.IInAppMessageCallbackInvoker, NorteRen.Android")]
			get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='InAppMessageCallback']/method[@name='setTrackActions' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setTrackActions", "(Z)V", "GetSetTrackActions_ZHandler:NorteRen.Models.IInAppMessageCallbackInvoker, NorteRen.Android")]
			set;
		}
	}
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/InAppMessageCallback", DoNotGenerateAcw=true)]
	internal class IInAppMessageCallbackInvoker : global::Java.Lang.Object, IInAppMessageCallback {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/InAppMessageCallback", typeof (IInAppMessageCallbackInvoker));

		IntPtr class_ref;

		public static IInAppMessageCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IInAppMessageCallback> (handle, transfer);
		}

		/// <summary>
		/// Checks instance-of before the base constructor keeps the handle; a mismatch throws
		/// InvalidCastException with the Java class name.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, _members.JniPeerType.PeerReference.Handle))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.brilevel.sdk.models.InAppMessageCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the cached global class reference a single time and zeroes it, then lets the
		/// base release the object.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IInAppMessageCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Holds the runtime class as a global reference for the method-ID lookups below; the
			// temporary local reference is deleted at once.
			IntPtr local_ref =  JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_getOverrideDefaultBehavior;
#pragma warning disable 0169
		static Delegate GetGetOverrideDefaultBehaviorHandler ()
		{
			// The delegate is created lazily and reused; the cast fixes its native signature, here
			// no Java arguments and a boolean result.
			if (cb_getOverrideDefaultBehavior is null)
				cb_getOverrideDefaultBehavior = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetOverrideDefaultBehavior);
			return cb_getOverrideDefaultBehavior;
		}

		static bool n_GetOverrideDefaultBehavior (IntPtr jnienv, IntPtr native__this)
		{
			// The managed peer is found without taking ownership of native__this, which stays with
			// the Java caller.
			global::NorteRen.Models.IInAppMessageCallback __this = global::Java.Lang.Object.GetObject<global::NorteRen.Models.IInAppMessageCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.OverrideDefaultBehavior;
		}
#pragma warning restore 0169

		static Delegate? cb_getTrackActions;
#pragma warning disable 0169
		static Delegate GetGetTrackActionsHandler ()
		{
			if (cb_getTrackActions is null)
				cb_getTrackActions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetTrackActions);
			return cb_getTrackActions;
		}

		static bool n_GetTrackActions (IntPtr jnienv, IntPtr native__this)
		{
			global::NorteRen.Models.IInAppMessageCallback __this = global::Java.Lang.Object.GetObject<global::NorteRen.Models.IInAppMessageCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TrackActions;
		}
#pragma warning restore 0169

		static Delegate? cb_setTrackActions_Z;
#pragma warning disable 0169
		static Delegate GetSetTrackActions_ZHandler ()
		{
			// This marshal type takes one boolean argument and returns nothing, matching
			// setTrackActions(Z)V.
			if (cb_setTrackActions_Z is null)
				cb_setTrackActions_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetTrackActions_Z);
			return cb_setTrackActions_Z;
		}

		static void n_SetTrackActions_Z (IntPtr jnienv, IntPtr native__this, bool value)
		{
			global::NorteRen.Models.IInAppMessageCallback __this = global::Java.Lang.Object.GetObject<global::NorteRen.Models.IInAppMessageCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Forwards the value passed in from Java to the managed setter.
			__this.TrackActions = value;
		}
#pragma warning restore 0169

		IntPtr id_getOverrideDefaultBehavior;
		public unsafe bool OverrideDefaultBehavior {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='InAppMessageCallback']/method[@name='getOverrideDefaultBehavior' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getOverrideDefaultBehavior", "()Z", "GetGetOverrideDefaultBehaviorHandler:NorteRen.Models.IInAppMessageCallbackInvoker, NorteRen.Android")]
			get {
				// The method ID is looked up on first use and cached on this invoker, so later
				// reads skip the lookup.
				if (id_getOverrideDefaultBehavior == IntPtr.Zero)
					id_getOverrideDefaultBehavior = JNIEnv.GetMethodID (class_ref, "getOverrideDefaultBehavior", "()Z");
				try {
					return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_getOverrideDefaultBehavior);
				} finally {
				}
			}
		}

		IntPtr id_getTrackActions;
		IntPtr id_setTrackActions_Z;
		public unsafe bool TrackActions {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='InAppMessageCallback']/method[@name='getTrackActions' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getTrackActions", "()Z", "GetGetTrackActionsHandler:NorteRen.Models.IInAppMessageCallbackInvoker, NorteRen.Android")]
			get {
				if (id_getTrackActions == IntPtr.Zero)
					id_getTrackActions = JNIEnv.GetMethodID (class_ref, "getTrackActions", "()Z");
				try {
					return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_getTrackActions);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='InAppMessageCallback']/method[@name='setTrackActions' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setTrackActions", "(Z)V", "GetSetTrackActions_ZHandler:NorteRen.Models.IInAppMessageCallbackInvoker, NorteRen.Android")]
			set {
				if (id_setTrackActions_Z == IntPtr.Zero)
					id_setTrackActions_Z = JNIEnv.GetMethodID (class_ref, "setTrackActions", "(Z)V");
				// The boolean is passed through a one-slot JValue buffer on the stack, used only
				// for this call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setTrackActions_Z, __args);
			}
		}

		static Delegate? cb_inAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetInAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_Handler ()
		{
			// Cached like the other handlers; the marshal type carries three references and a
			// boolean, matching the four Java parameters.
			if (cb_inAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_ is null)
				cb_inAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLZL_V) n_InAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_);
			return cb_inAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_;
		}

		static void n_InAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_message, IntPtr native_button, bool interaction, IntPtr native_context)
		{
			// Each handle is wrapped with DoNotTransfer because these references belong to the
			// Java call. A zero handle yields null, and the ! operators only quiet the compiler,
			// so such a null reaches the implementation as is.
			global::NorteRen.Models.IInAppMessageCallback __this = global::Java.Lang.Object.GetObject<global::NorteRen.Models.IInAppMessageCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::NorteRen.Models.InAppMessage? message = global::Java.Lang.Object.GetObject<global::NorteRen.Models.InAppMessage> (native_message, JniHandleOwnership.DoNotTransfer);
			global::NorteRen.Models.InAppMessageButton? button = global::Java.Lang.Object.GetObject<global::NorteRen.Models.InAppMessageButton> (native_button, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			__this.InAppMessageAction (message!, button!, interaction, context!);
		}
#pragma warning restore 0169

		IntPtr id_inAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_;
		public unsafe void InAppMessageAction (global::NorteRen.Models.InAppMessage? message, global::NorteRen.Models.InAppMessageButton? button, bool interaction, global::Android.Content.Context? context)
		{
			// The method is resolved against the runtime class with the full JNI signature, which
			// fixes the argument order as message, button, boolean, context.
			if (id_inAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_ == IntPtr.Zero)
				id_inAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "inAppMessageAction", "(Lcom/brilevel/sdk/models/InAppMessage;Lcom/brilevel/sdk/models/InAppMessageButton;ZLandroid/content/Context;)V");
			try {
				JValue* __args = stackalloc JValue [4];
				// A null wrapper is sent as a zero handle, which Java receives as null.
				__args [0] = new JValue ((message == null) ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
				__args [1] = new JValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [2] = new JValue (interaction);
				__args [3] = new JValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_inAppMessageAction_Lcom_norteren_models_InAppMessage_Lcom_norteren_models_InAppMessageButton_ZLandroid_content_Context_, __args);
			} finally {
				// The three object arguments stay reachable until CallVoidMethod returns; the
				// boolean needs no such care.
				GC.KeepAlive (message);
				GC.KeepAlive (button);
				GC.KeepAlive (context);
			}
		}

	}

}
