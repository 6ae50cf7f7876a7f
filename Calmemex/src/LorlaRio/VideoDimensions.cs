/*
 * Wraps a Java dimensions class and exposes its static constant HD_720P_VIDEO_DIMENSIONS as
 * Hd720pVideoDimensions; VideoFormat takes an object of this type as its size.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoDimensions']"
	[global::Android.Runtime.Register ("com/twilio/video/VideoDimensions", DoNotGenerateAcw=true)]
	public sealed class VideoDimensions : global::Java.Lang.Object {
		/// <summary>
		/// Member table for the Java class; static field reads resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/VideoDimensions", typeof (VideoDimensions));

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
		/// Internal constructor that wraps an existing Java object; outside this assembly an
		/// instance comes from the static property.
		/// </summary>
		internal VideoDimensions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoDimensions']/field[@name='HD_720P_VIDEO_DIMENSIONS']"
		[Register ("HD_720P_VIDEO_DIMENSIONS")]
		public static global::LorlaRio.VideoDimensions Hd720pVideoDimensions {
			get {
				// The key is the field name plus its JNI type, which is this class.
				const string __id = "HD_720P_VIDEO_DIMENSIONS.Lcom/twilio/video/VideoDimensions;";

				// Fetched from Java on each access rather than stored on the managed side.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// The wrapper takes over the local reference; the trailing operator only
				// suppresses nullable warnings.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.VideoDimensions> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

	}
}
