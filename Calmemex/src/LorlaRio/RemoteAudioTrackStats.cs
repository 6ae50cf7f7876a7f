/*
 * Exposes two int fields of a Java statistics object, AudioLevel and Jitter, as read-write
 * properties. Each accessor reads or writes the Java field itself through _members, keyed by field
 * name and JNI type code, so nothing is stored on the managed side and a write is seen by Java at
 * once.
 */
using System;
using Android.Runtime;

namespace LorlaRio
{
	/// <summary>
	/// <para>A statistics class encapsulating useful information about a remote audio track.</para>
	/// </summary>
	/// <remarks>
	/// <para>A statistics class encapsulating useful information about a remote audio track.</para>
	/// </remarks>
	[global::Android.Runtime.Register ("com/twilio/video/RemoteAudioTrackStats", DoNotGenerateAcw=true)]
	public class RemoteAudioTrackStats : global::LorlaRio.RemoteTrackStats {
		/// <summary>
		/// Per-type lookup table for the Java class; the field accessors resolve and cache their
		/// field ids through it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteAudioTrackStats", typeof (RemoteAudioTrackStats));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; instances are only made this way, with transfer deciding
		/// who owns the given reference.
		/// </summary>
		protected RemoteAudioTrackStats (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackStats']/field[@name='audioLevel']"
		[Register ("audioLevel")]
		public int AudioLevel {
			get {
				const string __id = "audioLevel.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "audioLevel.I";
				try {
					// Writes straight into the Java field; an int needs no reference handling.
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackStats']/field[@name='jitter']"
		[Register ("jitter")]
		public int Jitter {
			get {
				const string __id = "jitter.I";
				// Read fresh from Java each time, with the same key form as AudioLevel.
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "jitter.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}
	}
}
