/*
 * Wraps a Java object of the class calmemex/webrtc/RTCStatsReport so that managed code can hold it
 * and pass it along. No Java methods or fields are bound here. The only constructor is internal,
 * so instances appear only when the runtime surfaces an existing Java reference, and callers never
 * create one themselves.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Calmemex.Webrtc {

	// Metadata.xml XPath class reference: path="/api/package[@name='calmemex.webrtc']/class[@name='RTCStatsReport']"
	[global::Android.Runtime.Register ("calmemex/webrtc/RTCStatsReport", DoNotGenerateAcw=true)]
	public sealed class RTCStatsReport : global::Java.Lang.Object {
		/// <summary>
		/// Lookup table tied to the JNI class name. Every class handle and type property below
		/// reads from it, so the string must match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("calmemex/webrtc/RTCStatsReport", typeof (RTCStatsReport));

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
		/// Adopts an existing Java reference. The transfer argument decides whether this wrapper
		/// takes over that reference and releases it later, or leaves it to the caller.
		/// </summary>
		internal RTCStatsReport (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
