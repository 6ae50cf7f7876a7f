/*
 * Wraps a Java publication object so managed code can read its audio track, remote audio track,
 * enabled and subscribed flags, publish priority, track name and track sid. Each property getter
 * calls the matching Java method through the shared _members table, keyed by method name plus JNI
 * signature, and turns the returned handle into a managed wrapper or string. The reverse path is
 * the static Get...Handler methods named in each getter's Register attribute: each lazily builds a
 * delegate around an n_ method, which finds the managed peer of the Java object and reads the same
 * virtual property. Nothing is cached on the instance; every read calls into Java.
 */
using System;
using System.Text;
using Android.Runtime;

namespace LorlaRio
{
	/// <summary>
	/// <para>A <c>RemoteAudioTrackPublication</c> represents a <c><see cref="LorlaRio.RemoteAudioTrack" /></c> that a remote <c><see cref="LorlaRio.Participant" /></c>
	/// is publishing.</para>
	/// </summary>
	/// <remarks>
	/// <para>A <c>RemoteAudioTrackPublication</c> represents a <c><see cref="LorlaRio.RemoteAudioTrack" /></c> that a remote <c><see cref="LorlaRio.Participant" /></c>
	/// is publishing.</para>
	/// </remarks>
	[global::Android.Runtime.Register ("com/twilio/video/RemoteAudioTrackPublication", DoNotGenerateAcw=true)]
	public class RemoteAudioTrackPublication : global::Java.Lang.Object, global::LorlaRio.IAudioTrackPublication {
		/// <summary>
		/// One lookup table for the whole type, built from the Java class name; every getter below
		/// resolves and caches its Java method through it, so the name must match the Java class or
		/// the lookups fail.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteAudioTrackPublication", typeof (RemoteAudioTrackPublication));

		/// <summary>
		/// JNI handle of the Java class, taken from the same table as every other member here.
		/// </summary>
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

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this wrapper
		/// binds, read from _members like JniPeerMembers above.
		/// </summary>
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
		/// Only way to build an instance: it wraps an existing Java object, and transfer says
		/// whether this wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected RemoteAudioTrackPublication (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Null until the first request for the handler, then reused for as long as the static
		/// field lives.
		/// </summary>
		static Delegate cb_getAudioTrack;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate for getAudioTrack, creating it on first call; the _JniMarshal_PP_L
		/// cast fixes its shape as two pointers in and one object reference out.
		/// </summary>
		static Delegate GetGetAudioTrackHandler ()
		{
			if (cb_getAudioTrack == null)
				cb_getAudioTrack = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAudioTrack);
			return cb_getAudioTrack;
		}

		/// <summary>
		/// Entry when Java dispatches getAudioTrack to managed code: DoNotTransfer leaves
		/// native__this owned by Java, the virtual AudioTrack property supplies the value, and
		/// ToLocalJniHandle gives Java a fresh local reference to it.
		/// </summary>
		static IntPtr n_GetAudioTrack (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.RemoteAudioTrackPublication __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AudioTrack);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackPublication']/method[@name='getAudioTrack' and count(parameter)=0]"
		public virtual unsafe global::LorlaRio.AudioTrack AudioTrack {
			// Links the getter to the Java method name, its JNI signature and the handler method
			// above.
			[Register ("getAudioTrack", "()Lcom/twilio/video/AudioTrack;", "GetGetAudioTrackHandler")]
			get {
				// Name plus signature form the key _members uses to find and cache the Java method
				// id.
				const string __id = "getAudioTrack.()Lcom/twilio/video/AudioTrack;";
				// Virtual dispatch, so an override in a Java subclass runs; null because the
				// method takes no arguments.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands the returned local reference to the wrapper, which
				// releases it, so it must not be deleted here as well.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.AudioTrack> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_isTrackEnabled;
#pragma warning disable 0169
		static Delegate GetIsTrackEnabledHandler ()
		{
			if (cb_isTrackEnabled == null)
				cb_isTrackEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsTrackEnabled);
			return cb_isTrackEnabled;
		}

		/// <summary>
		/// Same pattern as n_GetAudioTrack, but a boolean goes back to Java directly with no
		/// reference to create, matching the _JniMarshal_PP_Z shape.
		/// </summary>
		static bool n_IsTrackEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.RemoteAudioTrackPublication __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsTrackEnabled;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackPublication']/method[@name='isTrackEnabled' and count(parameter)=0]"
		public virtual unsafe bool IsTrackEnabled {
			[Register ("isTrackEnabled", "()Z", "GetIsTrackEnabledHandler")]
			get {
				const string __id = "isTrackEnabled.()Z";
				// The JNI boolean comes back as a bool, so there is no handle to wrap or free.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isTrackSubscribed;
#pragma warning disable 0169
		static Delegate GetIsTrackSubscribedHandler ()
		{
			if (cb_isTrackSubscribed == null)
				cb_isTrackSubscribed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsTrackSubscribed);
			return cb_isTrackSubscribed;
		}

		/// <summary>
		/// Boolean entry mirroring n_IsTrackEnabled.
		/// </summary>
		static bool n_IsTrackSubscribed (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.RemoteAudioTrackPublication __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsTrackSubscribed;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackPublication']/method[@name='isTrackSubscribed' and count(parameter)=0]"
		public virtual unsafe bool IsTrackSubscribed {
			[Register ("isTrackSubscribed", "()Z", "GetIsTrackSubscribedHandler")]
			get {
				const string __id = "isTrackSubscribed.()Z";
				// Read anew from Java on every access.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getPublishPriority;
#pragma warning disable 0169
		static Delegate GetGetPublishPriorityHandler ()
		{
			if (cb_getPublishPriority == null)
				cb_getPublishPriority = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPublishPriority);
			return cb_getPublishPriority;
		}

		static IntPtr n_GetPublishPriority (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.RemoteAudioTrackPublication __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The priority is a Java object, so Java gets a new local reference to it rather than
			// a plain value.
			return JNIEnv.ToLocalJniHandle (__this.PublishPriority);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackPublication']/method[@name='getPublishPriority' and count(parameter)=0]"
		public virtual unsafe global::LorlaRio.TrackPriority PublishPriority {
			[Register ("getPublishPriority", "()Lcom/twilio/video/TrackPriority;", "GetGetPublishPriorityHandler")]
			get {
				const string __id = "getPublishPriority.()Lcom/twilio/video/TrackPriority;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned priority object as TrackPriority; a null handle gives a null
				// result.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.TrackPriority> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getRemoteAudioTrack;
#pragma warning disable 0169
		static Delegate GetGetRemoteAudioTrackHandler ()
		{
			if (cb_getRemoteAudioTrack == null)
				cb_getRemoteAudioTrack = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRemoteAudioTrack);
			return cb_getRemoteAudioTrack;
		}

		static IntPtr n_GetRemoteAudioTrack (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.RemoteAudioTrackPublication __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads RemoteAudioTrack rather than AudioTrack; both entries follow the same
			// object-reference path.
			return JNIEnv.ToLocalJniHandle (__this.RemoteAudioTrack);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackPublication']/method[@name='getRemoteAudioTrack' and count(parameter)=0]"
		public virtual unsafe global::LorlaRio.RemoteAudioTrack RemoteAudioTrack {
			[Register ("getRemoteAudioTrack", "()Lcom/twilio/video/RemoteAudioTrack;", "GetGetRemoteAudioTrackHandler")]
			get {
				const string __id = "getRemoteAudioTrack.()Lcom/twilio/video/RemoteAudioTrack;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Same call shape as AudioTrack, but the result is wrapped as the narrower
				// RemoteAudioTrack type.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrack> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTrackName;
#pragma warning disable 0169
		static Delegate GetGetTrackNameHandler ()
		{
			if (cb_getTrackName == null)
				cb_getTrackName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTrackName);
			return cb_getTrackName;
		}

		static IntPtr n_GetTrackName (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.RemoteAudioTrackPublication __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Strings are not peers, so NewString copies the managed string into a new Java string
			// for the caller.
			return JNIEnv.NewString (__this.TrackName);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackPublication']/method[@name='getTrackName' and count(parameter)=0]"
		public virtual unsafe string TrackName {
			[Register ("getTrackName", "()Ljava/lang/String;", "GetGetTrackNameHandler")]
			get {
				const string __id = "getTrackName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the Java string into a managed one and, with TransferLocalRef,
				// releases the local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTrackSid;
#pragma warning disable 0169
		static Delegate GetGetTrackSidHandler ()
		{
			if (cb_getTrackSid == null)
				cb_getTrackSid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTrackSid);
			return cb_getTrackSid;
		}

		static IntPtr n_GetTrackSid (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.RemoteAudioTrackPublication __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same string path as n_GetTrackName, for the sid.
			return JNIEnv.NewString (__this.TrackSid);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteAudioTrackPublication']/method[@name='getTrackSid' and count(parameter)=0]"
		public virtual unsafe string TrackSid {
			[Register ("getTrackSid", "()Ljava/lang/String;", "GetGetTrackSidHandler")]
			get {
				const string __id = "getTrackSid.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Copies and releases just as TrackName does.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
