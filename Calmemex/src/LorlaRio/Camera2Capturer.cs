/*
 * Binds a Java camera capturer that implements IVideoCapturer, so it can be passed wherever that
 * interface is expected. A caller builds one from an Android Context and a camera id string. It
 * can then read the id back, switch to another id, or stop capture. Because the class is sealed,
 * every bound call uses nonvirtual dispatch. Each managed string is turned into a Java local
 * reference that is deleted in a finally block, even when the call throws.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='Camera2Capturer']"
	[global::Android.Runtime.Register ("com/twilio/video/Camera2Capturer", DoNotGenerateAcw=true)]
	public sealed class Camera2Capturer : global::Java.Lang.Object, global::Calmemex.Webrtc.IVideoCapturer {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/Camera2Capturer", typeof (Camera2Capturer));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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

		internal Camera2Capturer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.video']/class[@name='Camera2Capturer']/constructor[@name='Camera2Capturer' and count(parameter)=2]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe Camera2Capturer (global::Android.Content.Context context, string cameraId) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor that takes a Context and a String, in that
			// order; __args is filled in the same order.
			const string __id = "(Landroid/content/Context;Ljava/lang/String;)V";

			// An already attached handle means a Java object exists for this wrapper, so
			// construction stops rather than creating another.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The Java string is created before the try, so the finally block always has a valid
			// value to delete, including when construction throws.
			IntPtr native_cameraId = JNIEnv.NewString (cameraId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context is passed as a null Java reference rather than being rejected
				// here.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_cameraId);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// The managed peer takes over the new local reference before FinishCreateInstance
				// runs, so the wrapper is bound while construction completes.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The Java copy of cameraId is only needed during the constructor call, so it is
				// deleted here. KeepAlive then holds the context wrapper until the call has
				// returned.
				JNIEnv.DeleteLocalRef (native_cameraId);
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Camera2Capturer']/method[@name='getCameraId' and count(parameter)=0]"
		public unsafe string CameraId {
			[Register ("getCameraId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getCameraId.()Ljava/lang/String;";
				// The Java string result is copied into a managed string. TransferLocalRef lets
				// GetString delete the local reference afterwards, so the caller has nothing to
				// release.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Camera2Capturer']/method[@name='stopCapture' and count(parameter)=0]"
		[Register ("stopCapture", "()V", "")]
		public unsafe void StopCapture ()
		{
			const string __id = "stopCapture.()V";
			// Takes no arguments, so there is no local reference to clean up and no try/finally is
			// needed.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Camera2Capturer']/method[@name='switchCamera' and count(parameter)=1]"
		[Register ("switchCamera", "(Ljava/lang/String;)V", "")]
		public unsafe void SwitchCamera (string newCameraId)
		{
			const string __id = "switchCamera.(Ljava/lang/String;)V";
			// The new id becomes a Java local reference that lives only for this call. It is
			// deleted in finally whether switchCamera succeeds or throws.
			IntPtr native_newCameraId = JNIEnv.NewString (newCameraId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_newCameraId);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_newCameraId);
			}
		}

	}
}
