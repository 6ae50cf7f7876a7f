/*
 * Wraps the Java class com/twilio/video/RemoteTrackStats as an abstract managed type. Its
 * constructor is protected, so it is never instantiated directly, and only wrappers for concrete
 * subclasses can exist; the members shown here only provide the JNI plumbing that those subclasses
 * inherit.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteTrackStats']"
	[global::Android.Runtime.Register ("com/twilio/video/RemoteTrackStats", DoNotGenerateAcw=true)]
	public abstract class RemoteTrackStats : global::Java.Lang.Object {
		/// <summary>
		/// Cache keyed by RemoteTrackStats; a subclass that declares its own cache hides this one
		/// for its own calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteTrackStats", typeof (RemoteTrackStats));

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
			// The managed type that ThresholdClass belongs to; for a subclass wrapper this differs
			// from the runtime type, which is what the base class checks.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected, so only subclass constructors can chain here; the handle and transfer values
		/// pass straight through to Java.Lang.Object.
		/// </summary>
		protected RemoteTrackStats (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
