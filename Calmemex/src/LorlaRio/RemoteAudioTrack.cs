/*
 * Wraps the Java class com/twilio/video/RemoteAudioTrack as a sealed subclass of the managed
 * AudioTrack binding. It adds no members of its own, so everything callable on it comes through
 * the base class, while this type supplies its own member cache so that calls resolve against the
 * RemoteAudioTrack Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrack']"
	[global::Android.Runtime.Register ("com/twilio/video/RemoteAudioTrack", DoNotGenerateAcw=true)]
	public sealed class RemoteAudioTrack : global::LorlaRio.AudioTrack {
		/// <summary>
		/// Member cache keyed by the RemoteAudioTrack Java class, separate from the base class's
		/// cache.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteAudioTrack", typeof (RemoteAudioTrack));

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
			// Java.Lang.Object compares this handle and ThresholdType with the runtime type to
			// decide whether a call can go directly to this class's JNI method or has to dispatch
			// virtually.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal RemoteAudioTrack (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
