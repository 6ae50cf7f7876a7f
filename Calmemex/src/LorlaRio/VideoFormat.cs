/*
 * Wraps a Java class that pairs a VideoDimensions object with an integer frame rate, and builds
 * the Java object from managed code through its two-argument constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoFormat']"
	[global::Android.Runtime.Register ("com/twilio/video/VideoFormat", DoNotGenerateAcw=true)]
	public sealed class VideoFormat : global::Java.Lang.Object {
		/// <summary>
		/// Member table used to find the Java constructor by its signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/VideoFormat", typeof (VideoFormat));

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

		internal VideoFormat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoFormat']/constructor[@name='VideoFormat' and count(parameter)=2]"
		[Register (".ctor", "(Lcom/twilio/video/VideoDimensions;I)V", "")]
		public unsafe VideoFormat (global::LorlaRio.VideoDimensions dimensions, int framerate) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Signature of the Java constructor: a dimensions reference followed by an int,
			// returning void.
			const string __id = "(Lcom/twilio/video/VideoDimensions;I)V";

			// If a Java object is already attached to this wrapper, no second one is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null dimensions argument becomes a Java null; a non-null one is passed by its
				// handle.
				__args [0] = new JniArgumentValue ((dimensions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dimensions).Handle);
				// The frame rate goes across by value with no range check here, so zero or
				// negative values reach Java as given.
				__args [1] = new JniArgumentValue (framerate);
				// VideoFormat is sealed, so the Java object is created for this exact class with
				// both arguments.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Only dimensions needs keeping alive; the int was copied into the argument block.
				global::System.GC.KeepAlive (dimensions);
			}
		}

	}
}
