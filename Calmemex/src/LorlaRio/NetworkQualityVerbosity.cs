/*
 * Binds the Java enum com/twilio/video/NetworkQualityVerbosity and exposes two of its constants as
 * static properties. Each property read performs a JNI static-field lookup through the shared
 * member cache and returns a managed wrapper for the object found there. Nothing is stored in
 * managed fields, so every read crosses into Java again.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='NetworkQualityVerbosity']"
	[global::Android.Runtime.Register ("com/twilio/video/NetworkQualityVerbosity", DoNotGenerateAcw=true)]
	public sealed class NetworkQualityVerbosity : global::Java.Lang.Enum {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/NetworkQualityVerbosity", typeof (NetworkQualityVerbosity));

		/// <summary>
		/// Raw JNI class handle owned by the cached peer type; it stays valid only as long as that
		/// cache holds it, so callers must not release it.
		/// </summary>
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
		/// Used only by the runtime to wrap Java objects; the constructor is internal, so managed
		/// code cannot create new constants.
		/// </summary>
		internal NetworkQualityVerbosity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='NetworkQualityVerbosity']/field[@name='NETWORK_QUALITY_VERBOSITY_MINIMAL']"
		[Register ("NETWORK_QUALITY_VERBOSITY_MINIMAL")]
		public static global::LorlaRio.NetworkQualityVerbosity NetworkQualityVerbosityMinimal {
			get {
				// The field id is the Java field name, a dot, then the JNI type descriptor of the
				// field; both parts must match the Java declaration exactly or the lookup fails at
				// run time.
				const string __id = "NETWORK_QUALITY_VERBOSITY_MINIMAL.Lcom/twilio/video/NetworkQualityVerbosity;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef passes the local reference from the field read to GetObject,
				// which takes it over; the trailing ! only silences the nullable warning and
				// performs no check.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.NetworkQualityVerbosity> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='NetworkQualityVerbosity']/field[@name='NETWORK_QUALITY_VERBOSITY_NONE']"
		[Register ("NETWORK_QUALITY_VERBOSITY_NONE")]
		public static global::LorlaRio.NetworkQualityVerbosity NetworkQualityVerbosityNone {
			get {
				// Same lookup as the property above; only the field name in the id differs, and
				// the descriptor still names this enum type.
				const string __id = "NETWORK_QUALITY_VERBOSITY_NONE.Lcom/twilio/video/NetworkQualityVerbosity;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::LorlaRio.NetworkQualityVerbosity> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

	}
}
