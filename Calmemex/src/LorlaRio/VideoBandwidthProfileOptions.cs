/*
 * Wraps a Java options class together with its nested Java builder. A caller creates a Builder and
 * sets each option through a setter. The setter forwards one JNI argument to the matching Java
 * method and returns the builder, so calls can be chained. Build then returns the Java options
 * object wrapped as VideoBandwidthProfileOptions. The outer class and the builder each keep their
 * own member table, so every call resolves against the Java class whose name that table registers.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions']"
	[global::Android.Runtime.Register ("com/twilio/video/VideoBandwidthProfileOptions", DoNotGenerateAcw=true)]
	public sealed class VideoBandwidthProfileOptions : global::Java.Lang.Object {
		/// <summary>
		/// Member table for the outer Java class; it caches the class reference and member lookups
		/// keyed by name and signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/VideoBandwidthProfileOptions", typeof (VideoBandwidthProfileOptions));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the member table on each access.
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
		/// Internal, so code outside this assembly cannot wrap a raw handle itself and gets an
		/// instance from Builder.Build.
		/// </summary>
		internal VideoBandwidthProfileOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions.Builder']"
		[global::Android.Runtime.Register ("com/twilio/video/VideoBandwidthProfileOptions$Builder", DoNotGenerateAcw=true)]
		public sealed class Builder : global::Java.Lang.Object {
			/// <summary>
			/// A separate table for the nested Java class, whose JNI name joins the outer and inner
			/// class with a dollar sign; the setter keys below resolve only against it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/VideoBandwidthProfileOptions$Builder", typeof (Builder));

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
			/// Wraps an existing Java builder, as happens when a setter's return value is turned
			/// back into a Builder.
			/// </summary>
			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions.Builder']/constructor[@name='Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// JNI signature of the Java no-argument constructor.
				const string __id = "()V";

				// A nonzero handle here means a Java object is already attached to this wrapper,
				// so the constructor returns rather than create a second one.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// Builder is sealed, so GetType() is always Builder and the Java object is created
				// for the nested Java class itself; no arguments are passed.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The wrapper takes over the new local reference between the start and finish
				// steps, so it is linked to the Java object before construction completes.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Must follow SetHandle, because it receives this wrapper with its handle already
				// set.
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/twilio/video/VideoBandwidthProfileOptions;", "")]
			public unsafe global::LorlaRio.VideoBandwidthProfileOptions Build ()
			{
				// Key for the Java build method, which takes nothing and returns the outer options
				// class.
				const string __id = "build.()Lcom/twilio/video/VideoBandwidthProfileOptions;";
				// Non-virtual call on the nested Java class with no arguments; it cannot reach a
				// managed override, since Builder is sealed.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Wraps the returned options object, taking over its local reference.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.VideoBandwidthProfileOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions.Builder']/method[@name='clientTrackSwitchOffControl' and count(parameter)=1]"
			[Register ("clientTrackSwitchOffControl", "(Lcom/twilio/video/ClientTrackSwitchOffControl;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;", "")]
			public unsafe global::LorlaRio.VideoBandwidthProfileOptions.Builder ClientTrackSwitchOffControl (global::LorlaRio.ClientTrackSwitchOffControl clientTrackSwitchOffControl)
			{
				// Key naming the Java setter and its exact parameter and return types; the return
				// type is the builder, which is what allows chaining.
				const string __id = "clientTrackSwitchOffControl.(Lcom/twilio/video/ClientTrackSwitchOffControl;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Null becomes a Java null; otherwise the wrapper's handle is passed, so the
					// argument must be a live Java-backed object.
					__args [0] = new JniArgumentValue ((clientTrackSwitchOffControl == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clientTrackSwitchOffControl).Handle);
					// Calls the setter on this builder's Java object and takes the object it
					// returns.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// Wraps that return value as a Builder, so the next setter or Build can be
					// called on it.
					return global::Java.Lang.Object.GetObject<global::LorlaRio.VideoBandwidthProfileOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Holds the argument wrapper alive until the Java setter has returned, since
					// only its raw handle crossed into Java.
					global::System.GC.KeepAlive (clientTrackSwitchOffControl);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions.Builder']/method[@name='dominantSpeakerPriority' and count(parameter)=1]"
			[Register ("dominantSpeakerPriority", "(Lcom/twilio/video/TrackPriority;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;", "")]
			public unsafe global::LorlaRio.VideoBandwidthProfileOptions.Builder DominantSpeakerPriority (global::LorlaRio.TrackPriority dominantSpeakerPriority)
			{
				// The dominantSpeakerPriority, mode, trackSwitchOffMode and
				// videoContentPreferencesMode setters repeat the shape above, each with one object
				// argument and its own key.
				const string __id = "dominantSpeakerPriority.(Lcom/twilio/video/TrackPriority;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// TrackPriority goes across as a reference like any other Java object; null
					// becomes a Java null.
					__args [0] = new JniArgumentValue ((dominantSpeakerPriority == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dominantSpeakerPriority).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::LorlaRio.VideoBandwidthProfileOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::System.GC.KeepAlive (dominantSpeakerPriority);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions.Builder']/method[@name='mode' and count(parameter)=1]"
			[Register ("mode", "(Lcom/twilio/video/BandwidthProfileMode;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;", "")]
			public unsafe global::LorlaRio.VideoBandwidthProfileOptions.Builder Mode (global::LorlaRio.BandwidthProfileMode mode)
			{
				// The key pairs the Java mode setter with its BandwidthProfileMode parameter type.
				const string __id = "mode.(Lcom/twilio/video/BandwidthProfileMode;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((mode == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mode).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// The builder returned from Java is wrapped again, so the chain continues.
					return global::Java.Lang.Object.GetObject<global::LorlaRio.VideoBandwidthProfileOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::System.GC.KeepAlive (mode);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions.Builder']/method[@name='trackSwitchOffMode' and count(parameter)=1]"
			[Register ("trackSwitchOffMode", "(Lcom/twilio/video/TrackSwitchOffMode;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;", "")]
			public unsafe global::LorlaRio.VideoBandwidthProfileOptions.Builder TrackSwitchOffMode (global::LorlaRio.TrackSwitchOffMode trackSwitchOffMode)
			{
				// Key for trackSwitchOffMode; its parameter is the TrackSwitchOffMode class.
				const string __id = "trackSwitchOffMode.(Lcom/twilio/video/TrackSwitchOffMode;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((trackSwitchOffMode == null) ? IntPtr.Zero : ((global::Java.Lang.Object) trackSwitchOffMode).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::LorlaRio.VideoBandwidthProfileOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases nothing; it only keeps the mode wrapper reachable for the duration
					// of the call.
					global::System.GC.KeepAlive (trackSwitchOffMode);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='VideoBandwidthProfileOptions.Builder']/method[@name='videoContentPreferencesMode' and count(parameter)=1]"
			[Register ("videoContentPreferencesMode", "(Lcom/twilio/video/VideoContentPreferencesMode;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;", "")]
			public unsafe global::LorlaRio.VideoBandwidthProfileOptions.Builder VideoContentPreferencesMode (global::LorlaRio.VideoContentPreferencesMode videoContentPreferencesMode)
			{
				// Key for videoContentPreferencesMode; VideoContentPreferencesMode.Auto supplies a
				// value of this type.
				const string __id = "videoContentPreferencesMode.(Lcom/twilio/video/VideoContentPreferencesMode;)Lcom/twilio/video/VideoBandwidthProfileOptions$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((videoContentPreferencesMode == null) ? IntPtr.Zero : ((global::Java.Lang.Object) videoContentPreferencesMode).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::LorlaRio.VideoBandwidthProfileOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the argument reachable until the Java setter has returned.
					global::System.GC.KeepAlive (videoContentPreferencesMode);
				}
			}

		}
	}
}
