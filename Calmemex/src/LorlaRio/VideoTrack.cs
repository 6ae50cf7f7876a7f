/*
 * Wraps an abstract Java video track class. Managed code can ask whether the track is enabled and
 * attach video sinks, such as a VideoTextureView, to it. Both members call Java virtually and
 * register callback delegates, so Java calls on a managed subclass reach its overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoTrack']"
	[global::Android.Runtime.Register ("com/twilio/video/VideoTrack", DoNotGenerateAcw=true)]
	public abstract class VideoTrack : global::Java.Lang.Object {
		/// <summary>
		/// Member table for the Java track class; isEnabled and addSink resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/VideoTrack", typeof (VideoTrack));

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
		/// The class is abstract, so this constructor only runs as part of a subclass that wraps an
		/// existing Java object.
		/// </summary>
		protected VideoTrack (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Callback delegate for isEnabled, created on the runtime's first request and then reused.
		/// </summary>
		static Delegate? cb_isEnabled;
#pragma warning disable 0169
		static Delegate GetIsEnabledHandler ()
		{
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEnabled);
			return cb_isEnabled;
		}

		static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed wrapper for the Java track without taking ownership of the
			// reference.
			var __this = global::Java.Lang.Object.GetObject<global::LorlaRio.VideoTrack> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsEnabled;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoTrack']/method[@name='isEnabled' and count(parameter)=0]"
		public virtual unsafe bool IsEnabled {
			[Register ("isEnabled", "()Z", "GetIsEnabledHandler")]
			get {
				const string __id = "isEnabled.()Z";
				// Virtual call, so the implementation of isEnabled on the object's actual Java
				// class decides the result.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		static Delegate? cb_addSink_Ltvi_webrtc_VideoSink;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by the name given in the Register attribute on AddSink.
		/// </summary>
		static Delegate GetAddSink_Ltvi_webrtc_VideoSink_Handler ()
		{
			if (cb_addSink_Ltvi_webrtc_VideoSink == null)
				cb_addSink_Ltvi_webrtc_VideoSink = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddSink_Ltvi_webrtc_VideoSink_);
			return cb_addSink_Ltvi_webrtc_VideoSink;
		}

		static void n_AddSink_Ltvi_webrtc_VideoSink_ (IntPtr jnienv, IntPtr native__this, IntPtr native_videoSink)
		{
			var __this = global::Java.Lang.Object.GetObject<global::LorlaRio.VideoTrack> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the Java sink as the managed interface; DoNotTransfer leaves the reference
			// with the JNI caller, and a null sink stays null.
			var videoSink = global::Java.Lang.Object.GetObject<global::Calmemex.Webrtc.IVideoSink> (native_videoSink, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the virtual AddSink, so a subclass override handles sinks added from
			// Java.
			__this.AddSink (videoSink);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoTrack']/method[@name='addSink' and count(parameter)=1]"
		[Register ("addSink", "(Ltvi/webrtc/VideoSink;)V", "GetAddSink_Ltvi_webrtc_VideoSink_Handler")]
		public virtual unsafe void AddSink (global::Calmemex.Webrtc.IVideoSink videoSink)
		{
			const string __id = "addSink.(Ltvi/webrtc/VideoSink;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The sink is passed by handle, so an IVideoSink implementation not derived from
				// Java.Lang.Object throws InvalidCastException here; null becomes a Java null.
				__args [0] = new JniArgumentValue ((videoSink == null) ? IntPtr.Zero : ((global::Java.Lang.Object) videoSink).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the sink wrapper reachable until Java has received it.
				global::System.GC.KeepAlive (videoSink);
			}
		}

	}
}
