/*
 * Wraps the Java class calmemex/webrtc/Camera2Enumerator so C# can create it from an Android
 * Context, list camera device names and ask whether a named camera faces front or back. Each call
 * resolves its Java method through the shared _members table by the JNI signature in its __id
 * string. The n_ methods run the other way: when Java calls a method that a managed subclass
 * overrides, they turn the raw handles into managed values and call the override. Local references
 * made for arguments or results are freed within the same call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Calmemex.Webrtc {

	// Metadata.xml XPath class reference: path="/api/package[@name='calmemex.webrtc']/class[@name='Camera2Enumerator']"
	[global::Android.Runtime.Register ("calmemex/webrtc/Camera2Enumerator", DoNotGenerateAcw=true)]
	public class Camera2Enumerator : global::Java.Lang.Object {
		/// <summary>
		/// A single table for the class. It ties the Java class name to this managed type, and
		/// every member below looks up its Java method through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("calmemex/webrtc/Camera2Enumerator", typeof (Camera2Enumerator));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the class this wrapper declares, so
		/// Java.Lang.Object can tell calls on a managed subclass from calls on this type itself.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer value says whether this wrapper
		/// takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected Camera2Enumerator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='calmemex.webrtc']/class[@name='Camera2Enumerator']/constructor[@name='Camera2Enumerator' and count(parameter)=1]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe Camera2Enumerator (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";

			// A nonzero handle means the Java object already exists and this managed peer is being
			// attached to it, so no second Java instance is made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// StartCreateInstance runs the Java Context constructor. SetHandle then takes
				// ownership of the returned local reference, and FinishCreateInstance completes
				// the pairing of the two objects.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps context reachable until this point, so its Java object is not collected
				// while its handle sits in the argument slot.
				global::System.GC.KeepAlive (context);
			}
		}

		static Delegate? cb_getDeviceNames;
#pragma warning disable 0169
		static Delegate GetGetDeviceNamesHandler ()
		{
			if (cb_getDeviceNames == null)
				cb_getDeviceNames = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDeviceNames);
			return cb_getDeviceNames;
		}

		/// <summary>
		/// Handles a Java call to getDeviceNames on a managed subclass. The handle is only borrowed
		/// from the call, hence DoNotTransfer. The managed string[] is copied into a new Java
		/// array, which is returned.
		/// </summary>
		static IntPtr n_GetDeviceNames (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Calmemex.Webrtc.Camera2Enumerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetDeviceNames ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='calmemex.webrtc']/class[@name='Camera2Enumerator']/method[@name='getDeviceNames' and count(parameter)=0]"
		[Register ("getDeviceNames", "()[Ljava/lang/String;", "GetGetDeviceNamesHandler")]
		public virtual unsafe string[] GetDeviceNames ()
		{
			const string __id = "getDeviceNames.()[Ljava/lang/String;";
			// Dispatches virtually for a plain Camera2Enumerator and non-virtually for a managed
			// subclass, so an override that calls base does not loop back into itself.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Copies the Java String[] into a managed array. With TransferLocalRef, the returned
			// local reference is also freed.
			return (string[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
		}

		static Delegate? cb_isBackFacing_Ljava_lang_String;
#pragma warning disable 0169
		static Delegate GetIsBackFacing_Ljava_lang_String_Handler ()
		{
			if (cb_isBackFacing_Ljava_lang_String == null)
				cb_isBackFacing_Ljava_lang_String = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsBackFacing_Ljava_lang_String_);
			return cb_isBackFacing_Ljava_lang_String;
		}

		/// <summary>
		/// Reads the Java string into a managed one without owning its handle, then calls the
		/// managed IsBackFacing, which may be overridden.
		/// </summary>
		static bool n_IsBackFacing_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceName)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Calmemex.Webrtc.Camera2Enumerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var deviceName = JNIEnv.GetString (native_deviceName, JniHandleOwnership.DoNotTransfer);
			return __this.IsBackFacing (deviceName);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='calmemex.webrtc']/class[@name='Camera2Enumerator']/method[@name='isBackFacing' and count(parameter)=1]"
		[Register ("isBackFacing", "(Ljava/lang/String;)Z", "GetIsBackFacing_Ljava_lang_String_Handler")]
		public virtual unsafe bool IsBackFacing (string deviceName)
		{
			const string __id = "isBackFacing.(Ljava/lang/String;)Z";
			// NewString makes a local reference. The finally block deletes it even when the Java
			// call throws, so repeated calls do not fill the local reference table.
			IntPtr native_deviceName = JNIEnv.NewString (deviceName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_deviceName);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_deviceName);
			}
		}

		static Delegate? cb_isFrontFacing_Ljava_lang_String;
#pragma warning disable 0169
		static Delegate GetIsFrontFacing_Ljava_lang_String_Handler ()
		{
			if (cb_isFrontFacing_Ljava_lang_String == null)
				cb_isFrontFacing_Ljava_lang_String = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsFrontFacing_Ljava_lang_String_);
			return cb_isFrontFacing_Ljava_lang_String;
		}

		static bool n_IsFrontFacing_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceName)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Calmemex.Webrtc.Camera2Enumerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var deviceName = JNIEnv.GetString (native_deviceName, JniHandleOwnership.DoNotTransfer);
			return __this.IsFrontFacing (deviceName);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='calmemex.webrtc']/class[@name='Camera2Enumerator']/method[@name='isFrontFacing' and count(parameter)=1]"
		[Register ("isFrontFacing", "(Ljava/lang/String;)Z", "GetIsFrontFacing_Ljava_lang_String_Handler")]
		public virtual unsafe bool IsFrontFacing (string deviceName)
		{
			const string __id = "isFrontFacing.(Ljava/lang/String;)Z";
			// The same local reference handling as in IsBackFacing.
			IntPtr native_deviceName = JNIEnv.NewString (deviceName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_deviceName);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_deviceName);
			}
		}

	}
}
