/*
 * Binds the Java enum com/twilio/video/TrackSwitchOffMode and exposes only its PREDICTED constant
 * as a static property. That property reads the Java static field through the shared member cache
 * on every access and wraps the result. Other values of the enum appear in managed code only
 * through other bound calls, which wrap them through the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='TrackSwitchOffMode']"
	[global::Android.Runtime.Register ("com/twilio/video/TrackSwitchOffMode", DoNotGenerateAcw=true)]
	public sealed class TrackSwitchOffMode : global::Java.Lang.Enum {
		/// <summary>
		/// Static cache keyed by the TrackSwitchOffMode Java class; the properties in this class
		/// all read through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/TrackSwitchOffMode", typeof (TrackSwitchOffMode));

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
		/// Wraps an existing Java TrackSwitchOffMode object; transfer decides whether the wrapper
		/// owns the reference.
		/// </summary>
		internal TrackSwitchOffMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='TrackSwitchOffMode']/field[@name='PREDICTED']"
		[Register ("PREDICTED")]
		public static global::LorlaRio.TrackSwitchOffMode Predicted {
			get {
				// The id pairs the field name PREDICTED with the enum's own JNI descriptor,
				// because the field's type is the enum class itself.
				const string __id = "PREDICTED.Lcom/twilio/video/TrackSwitchOffMode;";

				// A static-field read through JNI that returns a local reference which must be
				// handed on or released.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Hands that local reference to GetObject with TransferLocalRef, so the wrapper
				// takes it over; the ! performs no null check.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.TrackSwitchOffMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

	}
}
