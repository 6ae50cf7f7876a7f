/*
 * Wraps a Java RemoteVideoTrackPublication object and exposes two of its getters: whether the
 * track is subscribed, and the track itself. Both properties make a non-virtual JNI call through
 * the cached member table and convert the result, a Java boolean or a local object reference, into
 * its managed form. Nothing is cached on the managed side, so each read reflects the Java object's
 * current state.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteVideoTrackPublication']"
	[global::Android.Runtime.Register ("com/twilio/video/RemoteVideoTrackPublication", DoNotGenerateAcw=true)]
	public sealed class RemoteVideoTrackPublication : global::Java.Lang.Object, global::LorlaRio.IVideoTrackPublication {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteVideoTrackPublication", typeof (RemoteVideoTrackPublication));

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

		internal RemoteVideoTrackPublication (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteVideoTrackPublication']/method[@name='isTrackSubscribed' and count(parameter)=0]"
		public unsafe bool IsTrackSubscribed {
			[Register ("isTrackSubscribed", "()Z", "")]
			get {
				// "()Z" is the JNI signature for a method that takes no arguments and returns a
				// boolean.
				const string __id = "isTrackSubscribed.()Z";
				// A non-virtual call runs this exact Java class's implementation; the null
				// argument list matches the empty parameter signature.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteVideoTrackPublication']/method[@name='getRemoteVideoTrack' and count(parameter)=0]"
		public unsafe global::LorlaRio.RemoteVideoTrack RemoteVideoTrack {
			[Register ("getRemoteVideoTrack", "()Lcom/twilio/video/RemoteVideoTrack;", "")]
			get {
				// Takes no arguments and returns the Java RemoteVideoTrack type; the descriptor
				// must match the Java method for the lookup to resolve.
				const string __id = "getRemoteVideoTrack.()Lcom/twilio/video/RemoteVideoTrack;";
				// A fresh JNI call on every read, so two reads can return different wrappers if
				// the Java side changes in between.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// GetObject takes over the returned local reference and yields a RemoteVideoTrack
				// wrapper, built through that class's internal handle constructor.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrack> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
