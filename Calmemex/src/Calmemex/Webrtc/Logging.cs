/*
 * Wraps the Java class calmemex/webrtc/Logging and its nested Java enum Logging$Severity, so
 * values of those types that come from Java can be held as C# objects. Neither wrapper exposes any
 * Java fields or methods. Each has only its own _members table, the overrides that name its
 * declared class, and a constructor that wraps an existing Java handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Calmemex.Webrtc {

	// Metadata.xml XPath class reference: path="/api/package[@name='calmemex.webrtc']/class[@name='Logging']"
	[global::Android.Runtime.Register ("calmemex/webrtc/Logging", DoNotGenerateAcw=true)]
	public class Logging : global::Java.Lang.Object {
		/// <summary>
		/// Keyed by the Java class name. Severity keeps a separate table, so the two resolve to
		/// different Java classes.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("calmemex/webrtc/Logging", typeof (Logging));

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

		protected Logging (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='calmemex.webrtc']/class[@name='Logging.Severity']"
		[global::Android.Runtime.Register ("calmemex/webrtc/Logging$Severity", DoNotGenerateAcw=true)]
		public sealed class Severity : global::Java.Lang.Enum {
			/// <summary>
			/// The $ in the name is the JVM's way of naming a nested class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("calmemex/webrtc/Logging$Severity", typeof (Severity));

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
			/// Internal, so only this assembly can wrap a Java Severity handle. The transfer value
			/// decides whether the wrapper owns that reference.
			/// </summary>
			internal Severity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

		}
	}
}
