/*
 * Binds the Java connection options class and its nested Builder. The only public way to get
 * options is to create a Builder from an access token and chain setters: audio and video tracks,
 * bandwidth profile, network quality switch and configuration, and room name. Each setter returns
 * a Builder that wraps the Java builder's return value. Build then asks Java for the finished
 * ConnectOptions. Strings and lists are converted into Java local references that each method
 * deletes in finally, and object arguments are kept alive with GC.KeepAlive until their JNI call
 * returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions']"
	[global::Android.Runtime.Register ("com/twilio/video/ConnectOptions", DoNotGenerateAcw=true)]
	public sealed class ConnectOptions : global::Java.Lang.Object {
		/// <summary>
		/// Lookup table for the outer options class. Builder declares its own table with the same
		/// name, so the two never mix.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/ConnectOptions", typeof (ConnectOptions));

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
		/// Internal, so ConnectOptions instances come only from Build or from references the
		/// runtime surfaces.
		/// </summary>
		internal ConnectOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']"
		[global::Android.Runtime.Register ("com/twilio/video/ConnectOptions$Builder", DoNotGenerateAcw=true)]
		public sealed class Builder : global::Java.Lang.Object {
			/// <summary>
			/// Table for the nested Java class, whose JNI name uses $ for nesting. It hides the
			/// outer _members, so every call inside Builder resolves against the builder class, not
			/// ConnectOptions.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/ConnectOptions$Builder", typeof (Builder));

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
			/// Adopts an existing builder reference. Setter results are wrapped this way through
			/// GetObject rather than by calling this constructor directly.
			/// </summary>
			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']/constructor[@name='Builder' and count(parameter)=1]"
			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe Builder (string accessToken) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// JNI signature of the builder's one-argument constructor, which takes the access
				// token string.
				const string __id = "(Ljava/lang/String;)V";

				// If a handle is already attached, a Java builder already exists for this wrapper
				// and no second one is created.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// The token becomes a Java local reference before the try, so the finally block
				// can always delete it once construction ends or throws.
				IntPtr native_accessToken = JNIEnv.NewString (accessToken);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_accessToken);
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					// The handle is attached between the two creation steps, so the managed peer
					// is registered before the Java constructor finishes.
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_accessToken);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']/method[@name='audioTracks' and count(parameter)=1]"
			[Register ("audioTracks", "(Ljava/util/List;)Lcom/twilio/video/ConnectOptions$Builder;", "")]
			public unsafe global::LorlaRio.ConnectOptions.Builder AudioTracks (global::System.Collections.Generic.IList<global::LorlaRio.LocalAudioTrack> audioTracks)
			{
				const string __id = "audioTracks.(Ljava/util/List;)Lcom/twilio/video/ConnectOptions$Builder;";
				// Converts the managed list into a Java list and returns a local reference that
				// this method owns and deletes in finally.
				IntPtr native_audioTracks = global::Android.Runtime.JavaList<global::LorlaRio.LocalAudioTrack>.ToLocalJniHandle (audioTracks);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_audioTracks);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// Wraps the builder that Java returns and takes over its local reference, so
					// further setters can be chained on the result.
					return global::Java.Lang.Object.GetObject<global::LorlaRio.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_audioTracks);
					// The Java list reference is deleted first, then the managed list is kept
					// alive until this point so it is not collected during the call.
					global::System.GC.KeepAlive (audioTracks);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']/method[@name='bandwidthProfile' and count(parameter)=1]"
			[Register ("bandwidthProfile", "(Lcom/twilio/video/BandwidthProfileOptions;)Lcom/twilio/video/ConnectOptions$Builder;", "")]
			public unsafe global::LorlaRio.ConnectOptions.Builder BandwidthProfile (global::LorlaRio.BandwidthProfileOptions bandwidthProfile)
			{
				const string __id = "bandwidthProfile.(Lcom/twilio/video/BandwidthProfileOptions;)Lcom/twilio/video/ConnectOptions$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null profile is passed to Java as a null reference; this wrapper performs
					// no check of its own.
					__args [0] = new JniArgumentValue ((bandwidthProfile == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bandwidthProfile).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::LorlaRio.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the options wrapper alive until the call returns, so its Java
					// reference cannot be released while Java reads it.
					global::System.GC.KeepAlive (bandwidthProfile);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/twilio/video/ConnectOptions;", "")]
			public unsafe global::LorlaRio.ConnectOptions Build ()
			{
				const string __id = "build.()Lcom/twilio/video/ConnectOptions;";
				// Passes no arguments and wraps the returned Java options object, taking over its
				// local reference. The result is what callers hand on as ConnectOptions.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::LorlaRio.ConnectOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']/method[@name='enableNetworkQuality' and count(parameter)=1]"
			[Register ("enableNetworkQuality", "(Z)Lcom/twilio/video/ConnectOptions$Builder;", "")]
			public unsafe global::LorlaRio.ConnectOptions.Builder EnableNetworkQuality (bool enable)
			{
				const string __id = "enableNetworkQuality.(Z)Lcom/twilio/video/ConnectOptions$Builder;";
				// The bool goes straight into a JNI boolean argument. No local reference is made,
				// so no try/finally is needed.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (enable);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// Chainable like the other setters: the Java return value is wrapped as a Builder,
				// and the wrapper owns its reference.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']/method[@name='networkQualityConfiguration' and count(parameter)=1]"
			[Register ("networkQualityConfiguration", "(Lcom/twilio/video/NetworkQualityConfiguration;)Lcom/twilio/video/ConnectOptions$Builder;", "")]
			public unsafe global::LorlaRio.ConnectOptions.Builder NetworkQualityConfiguration (global::LorlaRio.NetworkQualityConfiguration networkQualityConfiguration)
			{
				const string __id = "networkQualityConfiguration.(Lcom/twilio/video/NetworkQualityConfiguration;)Lcom/twilio/video/ConnectOptions$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null configuration becomes a null Java reference. KeepAlive in finally
					// holds a non-null wrapper until the call has returned.
					__args [0] = new JniArgumentValue ((networkQualityConfiguration == null) ? IntPtr.Zero : ((global::Java.Lang.Object) networkQualityConfiguration).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::LorlaRio.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::System.GC.KeepAlive (networkQualityConfiguration);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']/method[@name='roomName' and count(parameter)=1]"
			[Register ("roomName", "(Ljava/lang/String;)Lcom/twilio/video/ConnectOptions$Builder;", "")]
			public unsafe global::LorlaRio.ConnectOptions.Builder RoomName (string roomName)
			{
				const string __id = "roomName.(Ljava/lang/String;)Lcom/twilio/video/ConnectOptions$Builder;";
				// The room name becomes a Java local reference used only for this call and deleted
				// in finally, whether the call succeeds or throws.
				IntPtr native_roomName = JNIEnv.NewString (roomName);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_roomName);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::LorlaRio.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_roomName);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='ConnectOptions.Builder']/method[@name='videoTracks' and count(parameter)=1]"
			[Register ("videoTracks", "(Ljava/util/List;)Lcom/twilio/video/ConnectOptions$Builder;", "")]
			public unsafe global::LorlaRio.ConnectOptions.Builder VideoTracks (global::System.Collections.Generic.IList<global::LorlaRio.LocalVideoTrack> videoTracks)
			{
				const string __id = "videoTracks.(Ljava/util/List;)Lcom/twilio/video/ConnectOptions$Builder;";
				// Same conversion as AudioTracks: the managed list becomes a Java list local
				// reference, which this method deletes once the call ends.
				IntPtr native_videoTracks = global::Android.Runtime.JavaList<global::LorlaRio.LocalVideoTrack>.ToLocalJniHandle (videoTracks);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_videoTracks);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::LorlaRio.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_videoTracks);
					// Holds the managed list until after the Java list reference has been deleted,
					// so neither side goes away while the call is still in progress.
					global::System.GC.KeepAlive (videoTracks);
				}
			}

		}
	}
}
