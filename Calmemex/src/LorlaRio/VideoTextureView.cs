/*
 * Wraps a Java texture view that also implements the video sink interface, so it can be passed to
 * VideoTrack.AddSink. Managed code creates it from a Context. Its Mirror property works from both
 * sides: managed reads and writes go to Java's getMirror and setMirror. Java calls on a managed
 * subclass reach its override through the cached callback delegates.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoTextureView']"
	[global::Android.Runtime.Register ("com/twilio/video/VideoTextureView", DoNotGenerateAcw=true)]
	public class VideoTextureView : global::Android.Views.TextureView, global::Calmemex.Webrtc.IVideoSink {
		/// <summary>
		/// Member table for the Java view class; the Mirror keys resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/VideoTextureView", typeof (VideoTextureView));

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

		/// <summary>
		/// Protected so that managed subclasses can also be wrapped around existing Java objects.
		/// </summary>
		protected VideoTextureView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoTextureView']/constructor[@name='VideoTextureView' and count(parameter)=1]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe VideoTextureView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";

			// A nonzero handle means a Java object is already attached, so the body returns
			// without creating another.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// The class is not sealed, so GetType() may be a managed subclass, and the runtime
				// builds the Java object for that actual type.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Callback delegate for getMirror, created on first request and reused afterwards.
		/// </summary>
		static Delegate? cb_getMirror;
#pragma warning disable 0169
		static Delegate GetGetMirrorHandler ()
		{
			if (cb_getMirror == null)
				cb_getMirror = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetMirror);
			return cb_getMirror;
		}

		static bool n_GetMirror (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed wrapper for the Java object without taking over its reference,
			// which the JNI caller still owns.
			var __this = global::Java.Lang.Object.GetObject<global::LorlaRio.VideoTextureView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the virtual Mirror property, so a managed override supplies the answer Java
			// receives.
			return __this.Mirror;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoTextureView']/method[@name='getMirror' and count(parameter)=0]"
		public virtual unsafe bool Mirror {
			[Register ("getMirror", "()Z", "GetGetMirrorHandler")]
			get {
				const string __id = "getMirror.()Z";
				// Virtual JNI call, so an override on the Java side or in a managed subclass is
				// honored.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[Register ("setMirror", "(Z)V", "GetSetMirror_ZHandler")]
			set {
				const string __id = "setMirror.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate? cb_setMirror_Z;
#pragma warning disable 0169
		static Delegate GetSetMirror_ZHandler ()
		{
			if (cb_setMirror_Z == null)
				cb_setMirror_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetMirror_Z);
			return cb_setMirror_Z;
		}

		static void n_SetMirror_Z (IntPtr jnienv, IntPtr native__this, bool native_value)
		{
			var __this = global::Java.Lang.Object.GetObject<global::LorlaRio.VideoTextureView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Routes a Java setMirror call to the managed setter, which a subclass may override.
			__this.Mirror = native_value;
		}
#pragma warning restore 0169

	}
}
