/*
 * Wraps a Java local video track and forwards creation, enabling, release and access to its video
 * source through JNI. Create passes a context, an enable flag, a capturer and a format to a static
 * Java factory and wraps the track it returns. Enable, Release and the VideoSource getter then act
 * on the Java object behind this wrapper. Each call looks up its Java method by name and signature
 * in one cached member table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalVideoTrack']"
	[global::Android.Runtime.Register ("com/twilio/video/LocalVideoTrack", DoNotGenerateAcw=true)]
	public sealed class LocalVideoTrack : global::LorlaRio.VideoTrack {
		/// <summary>
		/// One cache per class; the static factory, the instance methods and the property getter
		/// all resolve their Java methods through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/LocalVideoTrack", typeof (LocalVideoTrack));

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

		internal LocalVideoTrack (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalVideoTrack']/method[@name='create' and count(parameter)=4]"
		[Register ("create", "(Landroid/content/Context;ZLtvi/webrtc/VideoCapturer;Lcom/twilio/video/VideoFormat;)Lcom/twilio/video/LocalVideoTrack;", "")]
		public static unsafe global::LorlaRio.LocalVideoTrack Create (global::Android.Content.Context context, bool enable, global::Calmemex.Webrtc.IVideoCapturer videoCapturer, global::LorlaRio.VideoFormat videoFormat)
		{
			// The signature lists the four argument types in order and the return type; the
			// argument array below must follow the same order or Java reads the wrong values.
			const string __id = "create.(Landroid/content/Context;ZLtvi/webrtc/VideoCapturer;Lcom/twilio/video/VideoFormat;)Lcom/twilio/video/LocalVideoTrack;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// Each reference argument maps null to a null Java reference, so nothing is
				// checked here; the Java factory decides what a null context, capturer or format
				// means.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (enable);
				// The capturer is an interface, so it is cast to the Java object base to reach its
				// JNI handle.
				__args [2] = new JniArgumentValue ((videoCapturer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) videoCapturer).Handle);
				__args [3] = new JniArgumentValue ((videoFormat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) videoFormat).Handle);
				// Runs the static factory with four arguments held in stack memory that lives only
				// for this call.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Takes ownership of the returned local reference while wrapping it, so this
				// method does not release it separately.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.LocalVideoTrack> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// All three reference arguments are kept alive until the call returns, since Java
				// holds only their raw handles during it.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (videoCapturer);
				global::System.GC.KeepAlive (videoFormat);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalVideoTrack']/method[@name='enable' and count(parameter)=1]"
		[Register ("enable", "(Z)V", "")]
		public unsafe void Enable (bool enable)
		{
			const string __id = "enable.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enable);
			// Calls the Java method declared on this class without virtual lookup, sending the
			// flag as a JNI boolean.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalVideoTrack']/method[@name='release' and count(parameter)=0]"
		[Register ("release", "()V", "")]
		public unsafe void Release ()
		{
			const string __id = "release.()V";
			// The Java method takes no arguments, so null is passed in place of an argument array.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalVideoTrack']/method[@name='getVideoSource' and count(parameter)=0]"
		public unsafe global::Calmemex.Webrtc.VideoSource VideoSource {
			[Register ("getVideoSource", "()Ltvi/webrtc/VideoSource;", "")]
			get {
				const string __id = "getVideoSource.()Ltvi/webrtc/VideoSource;";
				// Each read of the property makes a new Java call; nothing is cached on the
				// managed side.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Wraps the returned local reference as a video source peer and takes ownership of
				// that reference.
				return global::Java.Lang.Object.GetObject<global::Calmemex.Webrtc.VideoSource> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
