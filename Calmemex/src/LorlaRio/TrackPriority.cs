/*
 * Binds the Java enum com/twilio/video/TrackPriority and exposes one constant, STANDARD, as a
 * static property. Reading the property looks up the Java static field through the shared member
 * cache and wraps the object found there. No other constants are bound, so any other priority
 * values reach managed code only through other calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='TrackPriority']"
	[global::Android.Runtime.Register ("com/twilio/video/TrackPriority", DoNotGenerateAcw=true)]
	public sealed class TrackPriority : global::Java.Lang.Enum {
		/// <summary>
		/// Cache of JNI lookups for TrackPriority, used both by the plumbing properties and by the
		/// static-field read in Standard.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/TrackPriority", typeof (TrackPriority));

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
		/// Internal, so managed code cannot create priorities; it only receives wrappers for
		/// existing Java enum objects.
		/// </summary>
		internal TrackPriority (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='TrackPriority']/field[@name='STANDARD']"
		[Register ("STANDARD")]
		public static global::LorlaRio.TrackPriority Standard {
			get {
				// The Java field name STANDARD followed by its JNI type descriptor; a misspelling
				// in either part fails only when the property is first read.
				const string __id = "STANDARD.Lcom/twilio/video/TrackPriority;";

				// Each read repeats the static-field lookup, and no managed copy is kept between
				// reads.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// GetObject takes over the local reference from the field read; the ! only
				// silences the nullable warning.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.TrackPriority> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

	}
}
