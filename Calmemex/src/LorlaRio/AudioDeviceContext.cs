/*
 * Exposes a Java object of the class named in the Register attribute to managed code as an opaque
 * wrapper. No methods or fields are bound, and the internal constructor means instances only arise
 * from references surfaced by the runtime. All class lookups share one static JNI table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='AudioDeviceContext']"
	[global::Android.Runtime.Register ("com/twilio/video/AudioDeviceContext", DoNotGenerateAcw=true)]
	public sealed class AudioDeviceContext : global::Java.Lang.Object {
		/// <summary>
		/// Shared JNI lookup table. Its class name string must stay identical to the one in the
		/// Register attribute above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/AudioDeviceContext", typeof (AudioDeviceContext));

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
		/// Takes an existing Java reference rather than creating a new object. Whether the wrapper
		/// releases that reference later depends on the transfer flag.
		/// </summary>
		internal AudioDeviceContext (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
