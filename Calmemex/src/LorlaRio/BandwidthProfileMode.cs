/*
 * Binds a Java enum type to a managed class whose values are read from Java static fields. GRID is
 * the only constant exposed, through the Grid property. The constructor is internal, so values are
 * obtained only from that property or from references the runtime surfaces.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='BandwidthProfileMode']"
	[global::Android.Runtime.Register ("com/twilio/video/BandwidthProfileMode", DoNotGenerateAcw=true)]
	public sealed class BandwidthProfileMode : global::Java.Lang.Enum {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/BandwidthProfileMode", typeof (BandwidthProfileMode));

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
		/// Adopts a Java enum reference; no new Java constant can be created this way.
		/// </summary>
		internal BandwidthProfileMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='BandwidthProfileMode']/field[@name='GRID']"
		[Register ("GRID")]
		public static global::LorlaRio.BandwidthProfileMode Grid {
			// Each read makes a JNI static field lookup for GRID and wraps the returned local
			// reference. TransferLocalRef hands that reference over to the wrapper. The ! only
			// silences nullable warnings and does not check for null.
			get {
				const string __id = "GRID.Lcom/twilio/video/BandwidthProfileMode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::LorlaRio.BandwidthProfileMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

	}
}
