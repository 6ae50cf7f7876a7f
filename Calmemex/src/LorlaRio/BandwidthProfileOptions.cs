/*
 * Lets managed code build the Java bandwidth profile options object from a
 * VideoBandwidthProfileOptions argument. The public constructor creates the Java instance and
 * attaches its handle to this wrapper. The internal constructor only adopts an existing reference.
 * An instance built here is what ConnectOptions.Builder.BandwidthProfile takes.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='BandwidthProfileOptions']"
	[global::Android.Runtime.Register ("com/twilio/video/BandwidthProfileOptions", DoNotGenerateAcw=true)]
	public sealed class BandwidthProfileOptions : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/BandwidthProfileOptions", typeof (BandwidthProfileOptions));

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

		internal BandwidthProfileOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.video']/class[@name='BandwidthProfileOptions']/constructor[@name='BandwidthProfileOptions' and count(parameter)=1]"
		[Register (".ctor", "(Lcom/twilio/video/VideoBandwidthProfileOptions;)V", "")]
		public unsafe BandwidthProfileOptions (global::LorlaRio.VideoBandwidthProfileOptions videoBandwidthProfileOptions) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the one-argument Java constructor. It must match the Java
			// declaration exactly, or creation fails at run time.
			const string __id = "(Lcom/twilio/video/VideoBandwidthProfileOptions;)V";

			// If a handle is already attached, a Java object already backs this wrapper, so no
			// second Java instance is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument is passed to Java as a null reference. Whether that is accepted
				// is decided on the Java side.
				__args [0] = new JniArgumentValue ((videoBandwidthProfileOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) videoBandwidthProfileOptions).Handle);
				// Creation runs in two steps, with SetHandle between them, so the managed peer is
				// registered with its handle before FinishCreateInstance completes construction.
				// SetHandle takes over the local reference returned by StartCreateInstance.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the argument's wrapper alive until the JNI calls return, so finalization
				// cannot release its Java reference while Java may still be reading it.
				global::System.GC.KeepAlive (videoBandwidthProfileOptions);
			}
		}

	}
}
