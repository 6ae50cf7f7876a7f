/*
 * Wraps a Java local audio track publication as a sealed managed peer, also usable through the
 * audio track publication interface. It exposes no Java methods here; every peer property reads
 * the same cached class data, and instances come only from existing JNI references.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalAudioTrackPublication']"
	[global::Android.Runtime.Register ("com/twilio/video/LocalAudioTrackPublication", DoNotGenerateAcw=true)]
	public sealed class LocalAudioTrackPublication : global::Java.Lang.Object, global::LorlaRio.IAudioTrackPublication {
		/// <summary>
		/// Per-type cache of the Java class, shared by every instance and consulted by all the peer
		/// properties in this class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/LocalAudioTrackPublication", typeof (LocalAudioTrackPublication));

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
			// Gives the runtime the JNI class handle it needs when deciding how to dispatch calls
			// made through this wrapper.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal only: wraps a reference the runtime already holds, and transfer says whether
		/// that reference now belongs to the wrapper.
		/// </summary>
		internal LocalAudioTrackPublication (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
