/*
 * Wraps a Java local-participant object so C# code can read its tracks, identity and state,
 * publish and unpublish tracks, set encoding parameters and a listener, and lets Java call back
 * into managed overrides. Each managed member builds a "name.signature" key and asks the shared
 * _members table to find and invoke the matching Java method on this object's handle. It then
 * turns the returned JNI reference into a managed value. The reverse path runs through static n_
 * callbacks, whose delegates the Get...Handler methods build once and cache. Listener traffic has
 * two helpers: IListenerInvoker calls a listener implemented in Java from C#, and
 * IListenerImplementor is a Java-visible listener that raises C# EventHandler fields using the
 * nested event-args classes.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']"
	[global::Android.Runtime.Register ("com/twilio/video/LocalParticipant", DoNotGenerateAcw=true)]
	public class LocalParticipant : global::Java.Lang.Object, global::LorlaRio.IParticipant {

		/// <summary>
		/// Member table for the Java class com/twilio/video/LocalParticipant. Every property and
		/// method below finds its Java method here by the "name.signature" key, so this single
		/// static instance serves every wrapper of the class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/LocalParticipant", typeof (LocalParticipant));

		/// <summary>
		/// Handle of the Java class object, resolved through _members. The "new" modifier hides the
		/// inherited member of the same name, so code reading class_ref in this class gets this
		/// Java class rather than the base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared member table, so the base Java.Lang.Object machinery resolves
		/// instance calls against this class's Java methods.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle reported to the Android runtime for this peer type. It is the same
		/// handle that class_ref returns.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type registered for this Java class. An instance whose runtime type differs from
		/// it is a managed subclass, and the invocation helpers below treat such instances
		/// differently.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object reference that already exists instead of creating a new one.
		/// transfer tells the base whether this wrapper now owns javaReference and must release it,
		/// or only borrows it. Because the constructor is protected, other code gets instances
		/// through GetObject lookups, like the ones in the callbacks below, or through subclasses.
		/// </summary>
		protected LocalParticipant (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached connector delegate for the getAudioTracks callback. It stays null until
		/// GetGetAudioTracksHandler first runs, and every later request reuses it.
		/// </summary>
		static Delegate cb_getAudioTracks;
		/// <summary>
		/// Entry point Java uses when it calls getAudioTracks on an object whose managed type
		/// overrides AudioTracks. It maps the raw handle back to the managed peer, runs the managed
		/// property, and returns a Java list reference built from the result.
		/// </summary>
		static IntPtr n_GetAudioTracks (IntPtr jnienv, IntPtr native__this)
		{
			// native__this is a local reference owned by the current JNI call. DoNotTransfer lets
			// the runtime find or create the managed peer without deleting that reference, because
			// the JNI frame still owns it.
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Converts the managed IList into a Java list handle that can be returned through JNI
			// as a local reference.
			return global::Android.Runtime.JavaList<global::LorlaRio.IAudioTrackPublication>.ToLocalJniHandle (__this.AudioTracks);
		}

		/// <summary>
		/// The Register attribute on AudioTracks names this method. The runtime calls it to get the
		/// delegate it binds as the native getAudioTracks implementation for a managed subclass.
		/// </summary>
		static Delegate GetGetAudioTracksHandler ()
		{
			// Built lazily on the first request, then served from the cache. JNINativeWrapper
			// wraps the static method so that a managed exception thrown inside it passes through
			// the Android runtime's handler instead of unwinding straight into Java frames.
			if (cb_getAudioTracks == null)
				cb_getAudioTracks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAudioTracks);
			return cb_getAudioTracks;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getAudioTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.IAudioTrackPublication> AudioTracks {
			// Binds this getter to the Java method getAudioTracks with JNI signature
			// ()Ljava/util/List;. The empty parentheses mean no parameters, and the return type is
			// java.util.List. It also names GetGetAudioTracksHandler as the source of the callback
			// for subclasses that override the property.
			[Register ("getAudioTracks", "()Ljava/util/List;", "GetGetAudioTracksHandler")]
			get {
				// The key is the Java method name, a dot, then the exact JNI signature. _members
				// matches the whole string, so a mismatch with the Java declaration makes the
				// lookup fail the first time this member is used.
				const string __id = "getAudioTracks.()Ljava/util/List;";
				// Passes null as the argument pointer because the method takes no arguments. For a
				// plain LocalParticipant the Java call is virtual. For a managed subclass it is
				// made non-virtually against this class, so an override that calls
				// base.AudioTracks reaches the Java method instead of recursing into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef gives the returned local reference to the new list wrapper,
				// which becomes responsible for releasing it. A Java null result arrives here as a
				// zero handle.
				return global::Android.Runtime.JavaList<global::LorlaRio.IAudioTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getDataTracks, filled on first use by GetGetDataTracksHandler.
		/// </summary>
		static Delegate cb_getDataTracks;
		/// <summary>
		/// Java-to-managed bridge for an overridden DataTracks. It works like n_GetAudioTracks, but
		/// the list elements are data-track publications.
		/// </summary>
		static IntPtr n_GetDataTracks (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::LorlaRio.IDataTrackPublication>.ToLocalJniHandle (__this.DataTracks);
		}

		/// <summary>
		/// Gives the runtime the connector delegate for getDataTracks, creating it once and
		/// returning the cached one afterwards.
		/// </summary>
		static Delegate GetGetDataTracksHandler ()
		{
			if (cb_getDataTracks == null)
				cb_getDataTracks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDataTracks);
			return cb_getDataTracks;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getDataTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.IDataTrackPublication> DataTracks {
			// Has the same ()Ljava/util/List; shape as getAudioTracks. Only the name prefix of the
			// key ("getDataTracks.") selects a different Java method.
			[Register ("getDataTracks", "()Ljava/util/List;", "GetGetDataTracksHandler")]
			get {
				const string __id = "getDataTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The local reference is handed to the list wrapper, as in AudioTracks. The
				// element type comes only from the JavaList generic argument, because the Java
				// signature does not carry it.
				return global::Android.Runtime.JavaList<global::LorlaRio.IDataTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getIdentity.
		/// </summary>
		static Delegate cb_getIdentity;
		static IntPtr n_GetIdentity (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JNIEnv.NewString builds a java.lang.String local reference from the managed string,
			// which becomes the return value Java receives.
			return global::Android.Runtime.JNIEnv.NewString (__this.Identity);
		}

		/// <summary>
		/// Supplies the getIdentity connector named in the Register attribute on Identity, building
		/// it on the first call only.
		/// </summary>
		static Delegate GetGetIdentityHandler ()
		{
			if (cb_getIdentity == null)
				cb_getIdentity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIdentity);
			return cb_getIdentity;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getIdentity' and count(parameter)=0]"
		public virtual unsafe string Identity {
			// Signature ()Ljava/lang/String;: no parameters, and the return type is
			// java.lang.String.
			[Register ("getIdentity", "()Ljava/lang/String;", "GetGetIdentityHandler")]
			get {
				const string __id = "getIdentity.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString reads the Java string into a managed string. TransferLocalRef lets it
				// delete the local reference afterwards, so repeated reads do not pile up local
				// references in the calling JNI frame.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getLocalAudioTracks.
		/// </summary>
		static Delegate cb_getLocalAudioTracks;
		static IntPtr n_GetLocalAudioTracks (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Returns the managed list to Java. Its elements are typed as the concrete
			// LocalAudioTrackPublication class, unlike AudioTracks, which uses the
			// IAudioTrackPublication interface.
			return global::Android.Runtime.JavaList<global::LorlaRio.LocalAudioTrackPublication>.ToLocalJniHandle (__this.LocalAudioTracks);
		}

		/// <summary>
		/// Connector factory named by the Register attribute on LocalAudioTracks. It creates the
		/// delegate once and then reuses it.
		/// </summary>
		static Delegate GetGetLocalAudioTracksHandler ()
		{
			if (cb_getLocalAudioTracks == null)
				cb_getLocalAudioTracks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLocalAudioTracks);
			return cb_getLocalAudioTracks;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getLocalAudioTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.LocalAudioTrackPublication> LocalAudioTracks {
			// Shares the signature ()Ljava/util/List; with getAudioTracks. The two differ only in
			// the Java method name, so the key string is the only thing that tells them apart.
			[Register ("getLocalAudioTracks", "()Ljava/util/List;", "GetGetLocalAudioTracksHandler")]
			get {
				const string __id = "getLocalAudioTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The list wrapper takes over the returned local reference. Example: a Java list
				// of two publications comes back as an IList whose Count is 2.
				return global::Android.Runtime.JavaList<global::LorlaRio.LocalAudioTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getLocalDataTracks.
		/// </summary>
		static Delegate cb_getLocalDataTracks;
		static IntPtr n_GetLocalDataTracks (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Converts the overriding LocalDataTracks result into a Java list handle for the
			// caller.
			return global::Android.Runtime.JavaList<global::LorlaRio.LocalDataTrackPublication>.ToLocalJniHandle (__this.LocalDataTracks);
		}

		/// <summary>
		/// Lazily creates the getLocalDataTracks connector.
		/// </summary>
		static Delegate GetGetLocalDataTracksHandler ()
		{
			if (cb_getLocalDataTracks == null)
				cb_getLocalDataTracks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLocalDataTracks);
			return cb_getLocalDataTracks;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getLocalDataTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.LocalDataTrackPublication> LocalDataTracks {
			// Calls getLocalDataTracks, which takes no parameters and returns java.util.List.
			[Register ("getLocalDataTracks", "()Ljava/util/List;", "GetGetLocalDataTracksHandler")]
			get {
				const string __id = "getLocalDataTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The wrapper takes ownership of the local reference. Elements are read as
				// LocalDataTrackPublication.
				return global::Android.Runtime.JavaList<global::LorlaRio.LocalDataTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getLocalVideoTracks.
		/// </summary>
		static Delegate cb_getLocalVideoTracks;
		static IntPtr n_GetLocalVideoTracks (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Java-to-managed bridge for an overridden LocalVideoTracks. It returns the managed
			// list to Java as a list handle.
			return global::Android.Runtime.JavaList<global::LorlaRio.LocalVideoTrackPublication>.ToLocalJniHandle (__this.LocalVideoTracks);
		}

		/// <summary>
		/// Lazily creates the getLocalVideoTracks connector.
		/// </summary>
		static Delegate GetGetLocalVideoTracksHandler ()
		{
			if (cb_getLocalVideoTracks == null)
				cb_getLocalVideoTracks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLocalVideoTracks);
			return cb_getLocalVideoTracks;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getLocalVideoTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.LocalVideoTrackPublication> LocalVideoTracks {
			// Binds to getLocalVideoTracks with the same no-argument, list-returning signature as
			// the other track getters.
			[Register ("getLocalVideoTracks", "()Ljava/util/List;", "GetGetLocalVideoTracksHandler")]
			get {
				const string __id = "getLocalVideoTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The list wrapper takes the local reference. Elements are read as
				// LocalVideoTrackPublication.
				return global::Android.Runtime.JavaList<global::LorlaRio.LocalVideoTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getNetworkQualityLevel.
		/// </summary>
		static Delegate cb_getNetworkQualityLevel;
		static IntPtr n_GetNetworkQualityLevel (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JNIEnv.ToLocalJniHandle gives Java a new local reference to the Java object behind
			// the managed NetworkQualityLevel peer.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.NetworkQualityLevel);
		}

		/// <summary>
		/// Lazily creates the getNetworkQualityLevel connector.
		/// </summary>
		static Delegate GetGetNetworkQualityLevelHandler ()
		{
			if (cb_getNetworkQualityLevel == null)
				cb_getNetworkQualityLevel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNetworkQualityLevel);
			return cb_getNetworkQualityLevel;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getNetworkQualityLevel' and count(parameter)=0]"
		public virtual unsafe global::LorlaRio.NetworkQualityLevel NetworkQualityLevel {
			// The return type is the Java class com/twilio/video/NetworkQualityLevel, not a
			// primitive. The result is therefore a managed peer object rather than a C# enum
			// value.
			[Register ("getNetworkQualityLevel", "()Lcom/twilio/video/NetworkQualityLevel;", "GetGetNetworkQualityLevelHandler")]
			get {
				const string __id = "getNetworkQualityLevel.()Lcom/twilio/video/NetworkQualityLevel;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject finds or creates the managed peer for the returned handle and takes
				// over its local reference.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.NetworkQualityLevel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getSid.
		/// </summary>
		static Delegate cb_getSid;
		static IntPtr n_GetSid (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Returns the overriding Sid to Java as a new java.lang.String local reference.
			return global::Android.Runtime.JNIEnv.NewString (__this.Sid);
		}

		/// <summary>
		/// Lazily creates the getSid connector.
		/// </summary>
		static Delegate GetGetSidHandler ()
		{
			if (cb_getSid == null)
				cb_getSid = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSid);
			return cb_getSid;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getSid' and count(parameter)=0]"
		public virtual unsafe string Sid {
			// Signature ()Ljava/lang/String;, the same shape as getIdentity.
			[Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")]
			get {
				const string __id = "getSid.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Reads the Java string and releases its local reference, as Identity does.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getSignalingRegion.
		/// </summary>
		static Delegate cb_getSignalingRegion;
		static IntPtr n_GetSignalingRegion (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Converts the overriding SignalingRegion into a Java string for the caller.
			return global::Android.Runtime.JNIEnv.NewString (__this.SignalingRegion);
		}

		/// <summary>
		/// Lazily creates the getSignalingRegion connector.
		/// </summary>
		static Delegate GetGetSignalingRegionHandler ()
		{
			if (cb_getSignalingRegion == null)
				cb_getSignalingRegion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSignalingRegion);
			return cb_getSignalingRegion;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getSignalingRegion' and count(parameter)=0]"
		public virtual unsafe string SignalingRegion {
			// Another no-argument, String-returning Java getter, bound by name and signature.
			[Register ("getSignalingRegion", "()Ljava/lang/String;", "GetGetSignalingRegionHandler")]
			get {
				const string __id = "getSignalingRegion.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Converts to a managed string and gives up the local reference.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getState.
		/// </summary>
		static Delegate cb_getState;
		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Hands Java a local reference to the Java object behind the managed state value.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.State);
		}

		/// <summary>
		/// Lazily creates the getState connector.
		/// </summary>
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetState);
			return cb_getState;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getState' and count(parameter)=0]"
		public virtual unsafe global::LorlaRio.ParticipantState State {
			// In JNI notation, "$" in Participant$State names State as a type nested inside
			// Participant. The managed type ParticipantState stands for it here.
			[Register ("getState", "()Lcom/twilio/video/Participant$State;", "GetGetStateHandler")]
			get {
				const string __id = "getState.()Lcom/twilio/video/Participant$State;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned handle as a ParticipantState peer and takes its local
				// reference.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.ParticipantState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for getVideoTracks.
		/// </summary>
		static Delegate cb_getVideoTracks;
		static IntPtr n_GetVideoTracks (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Returns the overriding VideoTracks list to Java. Its elements are typed by the
			// IVideoTrackPublication interface.
			return global::Android.Runtime.JavaList<global::LorlaRio.IVideoTrackPublication>.ToLocalJniHandle (__this.VideoTracks);
		}

		/// <summary>
		/// Lazily creates the getVideoTracks connector.
		/// </summary>
		static Delegate GetGetVideoTracksHandler ()
		{
			if (cb_getVideoTracks == null)
				cb_getVideoTracks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetVideoTracks);
			return cb_getVideoTracks;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='getVideoTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.IVideoTrackPublication> VideoTracks {
			// No parameters, returns java.util.List, like the other track getters.
			[Register ("getVideoTracks", "()Ljava/util/List;", "GetGetVideoTracksHandler")]
			get {
				const string __id = "getVideoTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The list wrapper takes over the local reference.
				return global::Android.Runtime.JavaList<global::LorlaRio.IVideoTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached connector for publishTrack(LocalAudioTrack). Each overload has its own cache and
		/// handler because each Java signature is bound separately.
		/// </summary>
		static Delegate cb_publishTrack_Lcom_lorlario_LocalAudioTrack_;
		/// <summary>
		/// Bridge for Java calling publishTrack(LocalAudioTrack) on a managed subclass. Both
		/// handles are borrowed from the JNI call and turned into peers, and the managed overload's
		/// bool goes back to Java as its boolean result.
		/// </summary>
		static bool n_PublishTrack_Lcom_lorlario_LocalAudioTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localAudioTrack)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalAudioTrack localAudioTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalAudioTrack> (native_localAudioTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.PublishTrack (localAudioTrack);
			return __ret;
		}

		/// <summary>
		/// Connector factory named in the Register attribute of the one-argument audio
		/// PublishTrack. It builds a three-IntPtr-to-bool delegate once.
		/// </summary>
		static Delegate GetPublishTrack_Lcom_lorlario_LocalAudioTrack_Handler ()
		{
			if (cb_publishTrack_Lcom_lorlario_LocalAudioTrack_ == null)
				cb_publishTrack_Lcom_lorlario_LocalAudioTrack_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_PublishTrack_Lcom_lorlario_LocalAudioTrack_);
			return cb_publishTrack_Lcom_lorlario_LocalAudioTrack_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='publishTrack' and count(parameter)=1 and parameter[1][@type='com.twilio.video.LocalAudioTrack']]"
		[Register ("publishTrack", "(Lcom/twilio/video/LocalAudioTrack;)Z", "GetPublishTrack_Lcom_lorlario_LocalAudioTrack_Handler")]
		public virtual unsafe bool PublishTrack (global::LorlaRio.LocalAudioTrack localAudioTrack)
		{
			// The trailing Z is the JNI code for a boolean return, which is why
			// InvokeVirtualBooleanMethod is the matching call.
			const string __id = "publishTrack.(Lcom/twilio/video/LocalAudioTrack;)Z";
			try {
				// One argument slot per Java parameter, allocated on the stack so no heap object
				// is created per call. The slot count must equal the parameter count in the
				// signature.
				var __args = stackalloc JniArgumentValue [1];
				// A null track is passed as a zero handle, which Java sees as null. Example:
				// PublishTrack(null) fills args[0] with IntPtr.Zero and calls publishTrack(null).
				// The cast to Java.Lang.Object is there only to reach Handle.
				__args [0] = new JniArgumentValue ((localAudioTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localAudioTrack).Handle);
				// Virtual for a plain instance and non-virtual for a managed subclass, as with the
				// getters. The result is the Java method's boolean, unchanged.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the managed track reachable until the Java call returns, so the garbage
				// collector cannot finalize it and release the handle stored in args[0] while Java
				// is still using it.
				global::System.GC.KeepAlive (localAudioTrack);
			}
		}

		/// <summary>
		/// Cached connector for the two-argument audio publishTrack that also takes publication
		/// options.
		/// </summary>
		static Delegate cb_publishTrack_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_LocalTrackPublicationOptions_;
		/// <summary>
		/// Converts the participant, track and options handles into peers and forwards to the
		/// managed two-argument overload.
		/// </summary>
		static bool n_PublishTrack_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_LocalTrackPublicationOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localAudioTrack, IntPtr native_localTrackPublicationOptions)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalAudioTrack localAudioTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalAudioTrack> (native_localAudioTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalTrackPublicationOptions localTrackPublicationOptions = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalTrackPublicationOptions> (native_localTrackPublicationOptions, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.PublishTrack (localAudioTrack, localTrackPublicationOptions);
			return __ret;
		}

		/// <summary>
		/// Creates the four-IntPtr-to-bool connector for this overload on first use.
		/// </summary>
		static Delegate GetPublishTrack_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_LocalTrackPublicationOptions_Handler ()
		{
			if (cb_publishTrack_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_LocalTrackPublicationOptions_ == null)
				cb_publishTrack_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_LocalTrackPublicationOptions_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_PublishTrack_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_LocalTrackPublicationOptions_);
			return cb_publishTrack_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_LocalTrackPublicationOptions_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='publishTrack' and count(parameter)=2 and parameter[1][@type='com.twilio.video.LocalAudioTrack'] and parameter[2][@type='com.twilio.video.LocalTrackPublicationOptions']]"
		[Register ("publishTrack", "(Lcom/twilio/video/LocalAudioTrack;Lcom/twilio/video/LocalTrackPublicationOptions;)Z", "GetPublishTrack_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_LocalTrackPublicationOptions_Handler")]
		public virtual unsafe bool PublishTrack (global::LorlaRio.LocalAudioTrack localAudioTrack, global::LorlaRio.LocalTrackPublicationOptions localTrackPublicationOptions)
		{
			// Two reference parameters, LocalAudioTrack then LocalTrackPublicationOptions,
			// followed by Z for the boolean return. The argument slots below must follow this
			// order.
			const string __id = "publishTrack.(Lcom/twilio/video/LocalAudioTrack;Lcom/twilio/video/LocalTrackPublicationOptions;)Z";
			try {
				// Two slots, matching the two parameters in the signature.
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((localAudioTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localAudioTrack).Handle);
				// Options may be null as well and are passed as a Java null in the same way.
				__args [1] = new JniArgumentValue ((localTrackPublicationOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localTrackPublicationOptions).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Both arguments stay alive until the call has returned, because both of their
				// handles sit in the argument buffer.
				global::System.GC.KeepAlive (localAudioTrack);
				global::System.GC.KeepAlive (localTrackPublicationOptions);
			}
		}

		/// <summary>
		/// Cached connector for publishTrack(LocalDataTrack).
		/// </summary>
		static Delegate cb_publishTrack_Lcom_lorlario_LocalDataTrack_;
		/// <summary>
		/// Bridge from Java into the managed one-argument data-track overload, returning its bool.
		/// </summary>
		static bool n_PublishTrack_Lcom_lorlario_LocalDataTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localDataTrack)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalDataTrack localDataTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalDataTrack> (native_localDataTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.PublishTrack (localDataTrack);
			return __ret;
		}

		/// <summary>
		/// Lazily creates the publishTrack(LocalDataTrack) connector.
		/// </summary>
		static Delegate GetPublishTrack_Lcom_lorlario_LocalDataTrack_Handler ()
		{
			if (cb_publishTrack_Lcom_lorlario_LocalDataTrack_ == null)
				cb_publishTrack_Lcom_lorlario_LocalDataTrack_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_PublishTrack_Lcom_lorlario_LocalDataTrack_);
			return cb_publishTrack_Lcom_lorlario_LocalDataTrack_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='publishTrack' and count(parameter)=1 and parameter[1][@type='com.twilio.video.LocalDataTrack']]"
		[Register ("publishTrack", "(Lcom/twilio/video/LocalDataTrack;)Z", "GetPublishTrack_Lcom_lorlario_LocalDataTrack_Handler")]
		public virtual unsafe bool PublishTrack (global::LorlaRio.LocalDataTrack localDataTrack)
		{
			// Same shape as the audio overload. The LocalDataTrack parameter type in the signature
			// is what selects this method among the three one-argument publishTrack methods.
			const string __id = "publishTrack.(Lcom/twilio/video/LocalDataTrack;)Z";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null data track becomes a Java null argument.
				__args [0] = new JniArgumentValue ((localDataTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localDataTrack).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Holds the data track's peer until Java has finished with its handle.
				global::System.GC.KeepAlive (localDataTrack);
			}
		}

		/// <summary>
		/// Cached connector for publishTrack(LocalDataTrack, LocalTrackPublicationOptions).
		/// </summary>
		static Delegate cb_publishTrack_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_LocalTrackPublicationOptions_;
		/// <summary>
		/// Resolves all three borrowed handles and calls the managed two-argument data overload.
		/// </summary>
		static bool n_PublishTrack_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_LocalTrackPublicationOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localDataTrack, IntPtr native_localTrackPublicationOptions)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalDataTrack localDataTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalDataTrack> (native_localDataTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalTrackPublicationOptions localTrackPublicationOptions = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalTrackPublicationOptions> (native_localTrackPublicationOptions, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.PublishTrack (localDataTrack, localTrackPublicationOptions);
			return __ret;
		}

		/// <summary>
		/// Lazily creates this overload's connector.
		/// </summary>
		static Delegate GetPublishTrack_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_LocalTrackPublicationOptions_Handler ()
		{
			if (cb_publishTrack_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_LocalTrackPublicationOptions_ == null)
				cb_publishTrack_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_LocalTrackPublicationOptions_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_PublishTrack_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_LocalTrackPublicationOptions_);
			return cb_publishTrack_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_LocalTrackPublicationOptions_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='publishTrack' and count(parameter)=2 and parameter[1][@type='com.twilio.video.LocalDataTrack'] and parameter[2][@type='com.twilio.video.LocalTrackPublicationOptions']]"
		[Register ("publishTrack", "(Lcom/twilio/video/LocalDataTrack;Lcom/twilio/video/LocalTrackPublicationOptions;)Z", "GetPublishTrack_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_LocalTrackPublicationOptions_Handler")]
		public virtual unsafe bool PublishTrack (global::LorlaRio.LocalDataTrack localDataTrack, global::LorlaRio.LocalTrackPublicationOptions localTrackPublicationOptions)
		{
			// Parameter order in the signature is data track, then options. The slots below follow
			// it.
			const string __id = "publishTrack.(Lcom/twilio/video/LocalDataTrack;Lcom/twilio/video/LocalTrackPublicationOptions;)Z";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((localDataTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localDataTrack).Handle);
				// Null options are passed as Java null.
				__args [1] = new JniArgumentValue ((localTrackPublicationOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localTrackPublicationOptions).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Both peers are kept alive across the Java call.
				global::System.GC.KeepAlive (localDataTrack);
				global::System.GC.KeepAlive (localTrackPublicationOptions);
			}
		}

		/// <summary>
		/// Cached connector for publishTrack(LocalVideoTrack).
		/// </summary>
		static Delegate cb_publishTrack_Lcom_lorlario_LocalVideoTrack_;
		/// <summary>
		/// Bridge from Java into the managed one-argument video overload.
		/// </summary>
		static bool n_PublishTrack_Lcom_lorlario_LocalVideoTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localVideoTrack)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalVideoTrack localVideoTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalVideoTrack> (native_localVideoTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.PublishTrack (localVideoTrack);
			return __ret;
		}

		/// <summary>
		/// Lazily creates the publishTrack(LocalVideoTrack) connector.
		/// </summary>
		static Delegate GetPublishTrack_Lcom_lorlario_LocalVideoTrack_Handler ()
		{
			if (cb_publishTrack_Lcom_lorlario_LocalVideoTrack_ == null)
				cb_publishTrack_Lcom_lorlario_LocalVideoTrack_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_PublishTrack_Lcom_lorlario_LocalVideoTrack_);
			return cb_publishTrack_Lcom_lorlario_LocalVideoTrack_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='publishTrack' and count(parameter)=1 and parameter[1][@type='com.twilio.video.LocalVideoTrack']]"
		[Register ("publishTrack", "(Lcom/twilio/video/LocalVideoTrack;)Z", "GetPublishTrack_Lcom_lorlario_LocalVideoTrack_Handler")]
		public virtual unsafe bool PublishTrack (global::LorlaRio.LocalVideoTrack localVideoTrack)
		{
			// Selected by the LocalVideoTrack parameter type in the signature. It returns Z like
			// the other publishTrack overloads.
			const string __id = "publishTrack.(Lcom/twilio/video/LocalVideoTrack;)Z";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null video track is sent as IntPtr.Zero.
				__args [0] = new JniArgumentValue ((localVideoTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localVideoTrack).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the video track's peer alive for the duration of the call.
				global::System.GC.KeepAlive (localVideoTrack);
			}
		}

		/// <summary>
		/// Cached connector for publishTrack(LocalVideoTrack, LocalTrackPublicationOptions).
		/// </summary>
		static Delegate cb_publishTrack_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_LocalTrackPublicationOptions_;
		/// <summary>
		/// Resolves the participant, video track and options, then forwards to the managed
		/// overload.
		/// </summary>
		static bool n_PublishTrack_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_LocalTrackPublicationOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localVideoTrack, IntPtr native_localTrackPublicationOptions)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalVideoTrack localVideoTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalVideoTrack> (native_localVideoTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalTrackPublicationOptions localTrackPublicationOptions = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalTrackPublicationOptions> (native_localTrackPublicationOptions, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.PublishTrack (localVideoTrack, localTrackPublicationOptions);
			return __ret;
		}

		/// <summary>
		/// Lazily creates this overload's connector.
		/// </summary>
		static Delegate GetPublishTrack_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_LocalTrackPublicationOptions_Handler ()
		{
			if (cb_publishTrack_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_LocalTrackPublicationOptions_ == null)
				cb_publishTrack_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_LocalTrackPublicationOptions_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_PublishTrack_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_LocalTrackPublicationOptions_);
			return cb_publishTrack_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_LocalTrackPublicationOptions_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='publishTrack' and count(parameter)=2 and parameter[1][@type='com.twilio.video.LocalVideoTrack'] and parameter[2][@type='com.twilio.video.LocalTrackPublicationOptions']]"
		[Register ("publishTrack", "(Lcom/twilio/video/LocalVideoTrack;Lcom/twilio/video/LocalTrackPublicationOptions;)Z", "GetPublishTrack_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_LocalTrackPublicationOptions_Handler")]
		public virtual unsafe bool PublishTrack (global::LorlaRio.LocalVideoTrack localVideoTrack, global::LorlaRio.LocalTrackPublicationOptions localTrackPublicationOptions)
		{
			// Video track first, options second, boolean return.
			const string __id = "publishTrack.(Lcom/twilio/video/LocalVideoTrack;Lcom/twilio/video/LocalTrackPublicationOptions;)Z";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((localVideoTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localVideoTrack).Handle);
				// Either argument may be null and is then passed as Java null.
				__args [1] = new JniArgumentValue ((localTrackPublicationOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localTrackPublicationOptions).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Both peers stay reachable until Java returns.
				global::System.GC.KeepAlive (localVideoTrack);
				global::System.GC.KeepAlive (localTrackPublicationOptions);
			}
		}

		/// <summary>
		/// Cached connector for setEncodingParameters. It is built from an Action rather than a
		/// Func because the Java method returns void.
		/// </summary>
		static Delegate cb_setEncodingParameters_Lcom_lorlario_EncodingParameters_;
		/// <summary>
		/// Bridge for Java calling setEncodingParameters on a managed subclass. It returns nothing
		/// to Java.
		/// </summary>
		static void n_SetEncodingParameters_Lcom_lorlario_EncodingParameters_ (IntPtr jnienv, IntPtr native__this, IntPtr native_encodingParameters)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.EncodingParameters encodingParameters = global::Java.Lang.Object.GetObject<global::LorlaRio.EncodingParameters> (native_encodingParameters, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetEncodingParameters (encodingParameters);
		}

		/// <summary>
		/// Lazily creates the void connector for setEncodingParameters.
		/// </summary>
		static Delegate GetSetEncodingParameters_Lcom_lorlario_EncodingParameters_Handler ()
		{
			if (cb_setEncodingParameters_Lcom_lorlario_EncodingParameters_ == null)
				cb_setEncodingParameters_Lcom_lorlario_EncodingParameters_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEncodingParameters_Lcom_lorlario_EncodingParameters_);
			return cb_setEncodingParameters_Lcom_lorlario_EncodingParameters_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='setEncodingParameters' and count(parameter)=1 and parameter[1][@type='com.twilio.video.EncodingParameters']]"
		[Register ("setEncodingParameters", "(Lcom/twilio/video/EncodingParameters;)V", "GetSetEncodingParameters_Lcom_lorlario_EncodingParameters_Handler")]
		public virtual unsafe void SetEncodingParameters (global::LorlaRio.EncodingParameters encodingParameters)
		{
			// The trailing V means a void return, hence InvokeVirtualVoidMethod with no result to
			// convert.
			const string __id = "setEncodingParameters.(Lcom/twilio/video/EncodingParameters;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// Null encoding parameters are passed as a Java null argument.
				__args [0] = new JniArgumentValue ((encodingParameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) encodingParameters).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the parameters' peer alive until the Java call completes.
				global::System.GC.KeepAlive (encodingParameters);
			}
		}

		/// <summary>
		/// Cached connector for setListener.
		/// </summary>
		static Delegate cb_setListener_Lcom_lorlario_LocalParticipant_Listener_;
		static void n_SetListener_Lcom_lorlario_LocalParticipant_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The listener handle is resolved as the IListener interface. For a listener
			// implemented purely in Java, the runtime wraps it in IListenerInvoker, the type the
			// interface's Register attribute names.
			global::LorlaRio.LocalParticipant.IListener listener = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant.IListener> (native_listener, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetListener (listener);
		}

		/// <summary>
		/// Lazily creates the void connector for setListener.
		/// </summary>
		static Delegate GetSetListener_Lcom_lorlario_LocalParticipant_Listener_Handler ()
		{
			if (cb_setListener_Lcom_lorlario_LocalParticipant_Listener_ == null)
				cb_setListener_Lcom_lorlario_LocalParticipant_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetListener_Lcom_lorlario_LocalParticipant_Listener_);
			return cb_setListener_Lcom_lorlario_LocalParticipant_Listener_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='setListener' and count(parameter)=1 and parameter[1][@type='com.twilio.video.LocalParticipant.Listener']]"
		[Register ("setListener", "(Lcom/twilio/video/LocalParticipant$Listener;)V", "GetSetListener_Lcom_lorlario_LocalParticipant_Listener_Handler")]
		public virtual unsafe void SetListener (global::LorlaRio.LocalParticipant.IListener listener)
		{
			// "$Listener" in the signature names the interface Listener nested inside
			// LocalParticipant.
			const string __id = "setListener.(Lcom/twilio/video/LocalParticipant$Listener;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// The explicit cast requires the listener object to derive from Java.Lang.Object.
				// An IListener implemented any other way throws InvalidCastException here, before
				// Java is called. A null listener becomes Java null.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener's peer alive while its handle is in the argument buffer.
				global::System.GC.KeepAlive (listener);
			}
		}

		/// <summary>
		/// Cached connector for unpublishTrack(LocalAudioTrack).
		/// </summary>
		static Delegate cb_unpublishTrack_Lcom_lorlario_LocalAudioTrack_;
		/// <summary>
		/// Bridge from Java into the managed UnpublishTrack for audio, passing its bool back.
		/// </summary>
		static bool n_UnpublishTrack_Lcom_lorlario_LocalAudioTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localAudioTrack)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalAudioTrack localAudioTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalAudioTrack> (native_localAudioTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.UnpublishTrack (localAudioTrack);
			return __ret;
		}

		/// <summary>
		/// Lazily creates the unpublishTrack(LocalAudioTrack) connector.
		/// </summary>
		static Delegate GetUnpublishTrack_Lcom_lorlario_LocalAudioTrack_Handler ()
		{
			if (cb_unpublishTrack_Lcom_lorlario_LocalAudioTrack_ == null)
				cb_unpublishTrack_Lcom_lorlario_LocalAudioTrack_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_UnpublishTrack_Lcom_lorlario_LocalAudioTrack_);
			return cb_unpublishTrack_Lcom_lorlario_LocalAudioTrack_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='unpublishTrack' and count(parameter)=1 and parameter[1][@type='com.twilio.video.LocalAudioTrack']]"
		[Register ("unpublishTrack", "(Lcom/twilio/video/LocalAudioTrack;)Z", "GetUnpublishTrack_Lcom_lorlario_LocalAudioTrack_Handler")]
		public virtual unsafe bool UnpublishTrack (global::LorlaRio.LocalAudioTrack localAudioTrack)
		{
			// Returns Z like publishTrack. The three unpublishTrack overloads differ only in the
			// track type in the signature, and none takes options.
			const string __id = "unpublishTrack.(Lcom/twilio/video/LocalAudioTrack;)Z";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null audio track is sent as a Java null argument.
				__args [0] = new JniArgumentValue ((localAudioTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localAudioTrack).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Holds the track's peer until the Java call has returned.
				global::System.GC.KeepAlive (localAudioTrack);
			}
		}

		/// <summary>
		/// Cached connector for unpublishTrack(LocalDataTrack).
		/// </summary>
		static Delegate cb_unpublishTrack_Lcom_lorlario_LocalDataTrack_;
		/// <summary>
		/// Bridge from Java into the managed data-track UnpublishTrack.
		/// </summary>
		static bool n_UnpublishTrack_Lcom_lorlario_LocalDataTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localDataTrack)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalDataTrack localDataTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalDataTrack> (native_localDataTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.UnpublishTrack (localDataTrack);
			return __ret;
		}

		/// <summary>
		/// Lazily creates this overload's connector.
		/// </summary>
		static Delegate GetUnpublishTrack_Lcom_lorlario_LocalDataTrack_Handler ()
		{
			if (cb_unpublishTrack_Lcom_lorlario_LocalDataTrack_ == null)
				cb_unpublishTrack_Lcom_lorlario_LocalDataTrack_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_UnpublishTrack_Lcom_lorlario_LocalDataTrack_);
			return cb_unpublishTrack_Lcom_lorlario_LocalDataTrack_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='unpublishTrack' and count(parameter)=1 and parameter[1][@type='com.twilio.video.LocalDataTrack']]"
		[Register ("unpublishTrack", "(Lcom/twilio/video/LocalDataTrack;)Z", "GetUnpublishTrack_Lcom_lorlario_LocalDataTrack_Handler")]
		public virtual unsafe bool UnpublishTrack (global::LorlaRio.LocalDataTrack localDataTrack)
		{
			// The LocalDataTrack parameter type selects this unpublishTrack overload.
			const string __id = "unpublishTrack.(Lcom/twilio/video/LocalDataTrack;)Z";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((localDataTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localDataTrack).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the data track alive across the call.
				global::System.GC.KeepAlive (localDataTrack);
			}
		}

		/// <summary>
		/// Cached connector for unpublishTrack(LocalVideoTrack).
		/// </summary>
		static Delegate cb_unpublishTrack_Lcom_lorlario_LocalVideoTrack_;
		/// <summary>
		/// Bridge from Java into the managed video-track UnpublishTrack.
		/// </summary>
		static bool n_UnpublishTrack_Lcom_lorlario_LocalVideoTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localVideoTrack)
		{
			global::LorlaRio.LocalParticipant __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.LocalVideoTrack localVideoTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalVideoTrack> (native_localVideoTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.UnpublishTrack (localVideoTrack);
			return __ret;
		}

		/// <summary>
		/// Lazily creates this overload's connector.
		/// </summary>
		static Delegate GetUnpublishTrack_Lcom_lorlario_LocalVideoTrack_Handler ()
		{
			if (cb_unpublishTrack_Lcom_lorlario_LocalVideoTrack_ == null)
				cb_unpublishTrack_Lcom_lorlario_LocalVideoTrack_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_UnpublishTrack_Lcom_lorlario_LocalVideoTrack_);
			return cb_unpublishTrack_Lcom_lorlario_LocalVideoTrack_;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalParticipant']/method[@name='unpublishTrack' and count(parameter)=1 and parameter[1][@type='com.twilio.video.LocalVideoTrack']]"
		[Register ("unpublishTrack", "(Lcom/twilio/video/LocalVideoTrack;)Z", "GetUnpublishTrack_Lcom_lorlario_LocalVideoTrack_Handler")]
		public virtual unsafe bool UnpublishTrack (global::LorlaRio.LocalVideoTrack localVideoTrack)
		{
			// The LocalVideoTrack parameter type selects this unpublishTrack overload. The boolean
			// result is returned as is.
			const string __id = "unpublishTrack.(Lcom/twilio/video/LocalVideoTrack;)Z";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((localVideoTrack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localVideoTrack).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the video track alive until Java returns.
				global::System.GC.KeepAlive (localVideoTrack);
			}
		}

		/// <summary>
		/// Builds a listener implementor that reports this participant as the sender of every
		/// event. Its handler fields start out null, so it raises nothing until code assigns them.
		/// </summary>
		global::LorlaRio.LocalParticipant.IListenerImplementor __CreateIListenerImplementor ()
		{
			return new global::LorlaRio.LocalParticipant.IListenerImplementor (this);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/interface[@name='LocalParticipant.Listener']"
		[Register ("com/twilio/video/LocalParticipant$Listener", "", "LorlaRio.LocalParticipant/IListenerInvoker")]
		public interface IListener : IJavaObject, IJavaPeerable {

			/// <summary>
			/// Java callback interface for publication results and network-quality changes. Its
			/// Register names IListenerInvoker as the wrapper for implementations written in Java.
			/// Each method's Register points at a connector on that invoker (handler name, then
			/// type and assembly after the colon), which the runtime uses when a managed class
			/// implements the interface. This method reports that publishing an audio track failed,
			/// passing the track and the exception.
			/// </summary>
			[Register ("onAudioTrackPublicationFailed", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalAudioTrack;Lcom/twilio/video/TwilioException;)V", "GetOnAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_Handler:LorlaRio.LocalParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalAudioTrack localAudioTrack, global::LorlaRio.TwilioException twilioException);

			/// <summary>
			/// Reports a successful audio publication. It carries the publication object, not the
			/// original track.
			/// </summary>
			[Register ("onAudioTrackPublished", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalAudioTrackPublication;)V", "GetOnAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_Handler:LorlaRio.LocalParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalAudioTrackPublication localAudioTrackPublication);

			/// <summary>
			/// Reports that publishing a data track failed, passing the track and the exception.
			/// </summary>
			[Register ("onDataTrackPublicationFailed", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalDataTrack;Lcom/twilio/video/TwilioException;)V", "GetOnDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_Handler:LorlaRio.LocalParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnDataTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalDataTrack localDataTrack, global::LorlaRio.TwilioException twilioException);

			/// <summary>
			/// Reports a successful data-track publication.
			/// </summary>
			[Register ("onDataTrackPublished", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalDataTrackPublication;)V", "GetOnDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_Handler:LorlaRio.LocalParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnDataTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalDataTrackPublication localDataTrackPublication);

			/// <summary>
			/// Reports a new network quality level for the participant.
			/// </summary>
			[Register ("onNetworkQualityLevelChanged", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/NetworkQualityLevel;)V", "GetOnNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_Handler:LorlaRio.LocalParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnNetworkQualityLevelChanged (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.NetworkQualityLevel networkQualityLevel);

			/// <summary>
			/// Reports that publishing a video track failed, passing the track and the exception.
			/// </summary>
			[Register ("onVideoTrackPublicationFailed", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalVideoTrack;Lcom/twilio/video/TwilioException;)V", "GetOnVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_Handler:LorlaRio.LocalParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalVideoTrack localVideoTrack, global::LorlaRio.TwilioException twilioException);

			/// <summary>
			/// Reports a successful video-track publication.
			/// </summary>
			[Register ("onVideoTrackPublished", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalVideoTrackPublication;)V", "GetOnVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_Handler:LorlaRio.LocalParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalVideoTrackPublication localVideoTrackPublication);
		}

		/// <summary>
		/// Managed view of a Java object that implements LocalParticipant$Listener and has no
		/// managed peer of its own. Each interface method forwards to the Java method through JNI.
		/// DoNotGenerateAcw requests no Java callable wrapper, because the Java type already
		/// exists.
		/// </summary>
		[Register ("com/twilio/video/LocalParticipant$Listener", DoNotGenerateAcw=true)]
		internal class IListenerInvoker : global::Java.Lang.Object, IListener {

			/// <summary>
			/// Member table keyed by the interface name. Its peer type is the interface class that
			/// Validate checks against.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/LocalParticipant$Listener", typeof (IListenerInvoker));

			/// <summary>
			/// Handle of the Java interface class. Validate tests every incoming object against it.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Unlike the outer class, this returns the per-instance class_ref: the concrete
				// Java class of the wrapped object, not the interface.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's concrete class. The constructor sets it and
			/// Dispose deletes it, and every method ID below is looked up on it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Hides the inherited GetObject so callers of this type receive the result typed as
			/// IListener.
			/// </summary>
			public static new IListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IListener> (handle, transfer);
			}

			/// <summary>
			/// Check that runs before the base constructor sees the handle. If the object does not
			/// implement the listener interface, it throws InvalidCastException naming the object's
			/// actual Java class. Otherwise the handle is returned unchanged.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.twilio.video.LocalParticipant.Listener"));
				return handle;
			}

			/// <summary>
			/// Releases the class global reference before the base dispose. Zeroing the field makes
			/// a second Dispose skip DeleteGlobalRef instead of deleting the same reference twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs as the base-constructor argument, so an object of the wrong type is
			/// rejected before any wrapper state exists.
			/// </summary>
			public IListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, valid only in the current JNI frame.
				// Promoting it to a global reference lets class_ref outlive this call, and the
				// local reference is deleted straight away so it does not linger.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Connector cache for onAudioTrackPublicationFailed. It is used when a managed class
			/// implements IListener and Java invokes that method on it.
			/// </summary>
			static Delegate cb_onAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_;
#pragma warning disable 0169
			/// <summary>
			/// Named in the interface's Register attribute together with this type and assembly. It
			/// returns the delegate for env, this and three object handles, creating it on the
			/// first call.
			/// </summary>
			static Delegate GetOnAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_Handler ()
			{
				if (cb_onAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_ == null)
					cb_onAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_);
				return cb_onAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_;
			}

			/// <summary>
			/// Java-to-managed path: converts the borrowed handles into the managed listener and
			/// its three arguments, then calls the managed implementation.
			/// </summary>
			static void n_OnAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localParticipant, IntPtr native_localAudioTrack, IntPtr native_twilioException)
			{
				global::LorlaRio.LocalParticipant.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant.IListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalParticipant localParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (native_localParticipant, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalAudioTrack localAudioTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalAudioTrack> (native_localAudioTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.TwilioException twilioException = global::Java.Lang.Object.GetObject<global::LorlaRio.TwilioException> (native_twilioException, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnAudioTrackPublicationFailed (localParticipant, localAudioTrack, twilioException);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cached per invoker instance. Zero means it has not been looked up yet.
			/// </summary>
			IntPtr id_onAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_;
			public unsafe void OnAudioTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalAudioTrack localAudioTrack, global::LorlaRio.TwilioException twilioException)
			{
				// Looks up the ID on the concrete class in class_ref the first time this method
				// runs on this instance. Later calls reuse it.
				if (id_onAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_ == IntPtr.Zero)
					id_onAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackPublicationFailed", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalAudioTrack;Lcom/twilio/video/TwilioException;)V");
				// Three JValue slots, one per Java parameter in signature order. Each holds the
				// handle of the matching argument.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (localParticipant);
				__args [1] = new JValue (localAudioTrack);
				__args [2] = new JValue (twilioException);
				// Calls the Java listener method on the wrapped handle. The method ID is valid for
				// this object because it came from the object's own class.
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAudioTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrack_Lcom_lorlario_TwilioException_, __args);
			}

			/// <summary>
			/// Connector cache for onAudioTrackPublished, for managed IListener implementations.
			/// </summary>
			static Delegate cb_onAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the four-handle void delegate for onAudioTrackPublished.
			/// </summary>
			static Delegate GetOnAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_Handler ()
			{
				if (cb_onAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_ == null)
					cb_onAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_);
				return cb_onAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_;
			}

			/// <summary>
			/// Resolves the managed listener, participant and publication from borrowed handles,
			/// then calls the managed method.
			/// </summary>
			static void n_OnAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localParticipant, IntPtr native_localAudioTrackPublication)
			{
				global::LorlaRio.LocalParticipant.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant.IListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalParticipant localParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (native_localParticipant, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalAudioTrackPublication localAudioTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalAudioTrackPublication> (native_localAudioTrackPublication, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnAudioTrackPublished (localParticipant, localAudioTrackPublication);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID for onAudioTrackPublished, zero until the first call.
			/// </summary>
			IntPtr id_onAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_;
			public unsafe void OnAudioTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalAudioTrackPublication localAudioTrackPublication)
			{
				// Resolved once per invoker against the wrapped object's class.
				if (id_onAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_ == IntPtr.Zero)
					id_onAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackPublished", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalAudioTrackPublication;)V");
				// Two slots: participant, then publication.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (localParticipant);
				__args [1] = new JValue (localAudioTrackPublication);
				// Invokes the Java callback with no return value.
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAudioTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalAudioTrackPublication_, __args);
			}

			/// <summary>
			/// Connector cache for onDataTrackPublicationFailed.
			/// </summary>
			static Delegate cb_onDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the five-handle void delegate for onDataTrackPublicationFailed.
			/// </summary>
			static Delegate GetOnDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_Handler ()
			{
				if (cb_onDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_ == null)
					cb_onDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_);
				return cb_onDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_;
			}

			/// <summary>
			/// Converts the participant, data track and exception handles to peers and calls the
			/// managed listener.
			/// </summary>
			static void n_OnDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localParticipant, IntPtr native_localDataTrack, IntPtr native_twilioException)
			{
				global::LorlaRio.LocalParticipant.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant.IListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalParticipant localParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (native_localParticipant, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalDataTrack localDataTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalDataTrack> (native_localDataTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.TwilioException twilioException = global::Java.Lang.Object.GetObject<global::LorlaRio.TwilioException> (native_twilioException, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnDataTrackPublicationFailed (localParticipant, localDataTrack, twilioException);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID for onDataTrackPublicationFailed.
			/// </summary>
			IntPtr id_onDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_;
			public unsafe void OnDataTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalDataTrack localDataTrack, global::LorlaRio.TwilioException twilioException)
			{
				// Looked up on the concrete class only while the cached ID is still zero.
				if (id_onDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_ == IntPtr.Zero)
					id_onDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_ = JNIEnv.GetMethodID (class_ref, "onDataTrackPublicationFailed", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalDataTrack;Lcom/twilio/video/TwilioException;)V");
				// Three slots in signature order: participant, data track, exception.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (localParticipant);
				__args [1] = new JValue (localDataTrack);
				__args [2] = new JValue (twilioException);
				// Forwards to the Java listener on the wrapped handle.
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onDataTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrack_Lcom_lorlario_TwilioException_, __args);
			}

			/// <summary>
			/// Connector cache for onDataTrackPublished.
			/// </summary>
			static Delegate cb_onDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the four-handle void delegate for onDataTrackPublished.
			/// </summary>
			static Delegate GetOnDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_Handler ()
			{
				if (cb_onDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_ == null)
					cb_onDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_);
				return cb_onDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_;
			}

			/// <summary>
			/// Resolves the borrowed handles and calls the managed OnDataTrackPublished.
			/// </summary>
			static void n_OnDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localParticipant, IntPtr native_localDataTrackPublication)
			{
				global::LorlaRio.LocalParticipant.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant.IListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalParticipant localParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (native_localParticipant, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalDataTrackPublication localDataTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalDataTrackPublication> (native_localDataTrackPublication, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnDataTrackPublished (localParticipant, localDataTrackPublication);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID for onDataTrackPublished.
			/// </summary>
			IntPtr id_onDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_;
			public unsafe void OnDataTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalDataTrackPublication localDataTrackPublication)
			{
				// Resolved on the first call through this invoker instance.
				if (id_onDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_ == IntPtr.Zero)
					id_onDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onDataTrackPublished", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalDataTrackPublication;)V");
				// Participant first, data-track publication second.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (localParticipant);
				__args [1] = new JValue (localDataTrackPublication);
				// Calls the Java method with the two handles.
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onDataTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalDataTrackPublication_, __args);
			}

			/// <summary>
			/// Connector cache for onNetworkQualityLevelChanged.
			/// </summary>
			static Delegate cb_onNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the four-handle void delegate for onNetworkQualityLevelChanged.
			/// </summary>
			static Delegate GetOnNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_Handler ()
			{
				if (cb_onNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_ == null)
					cb_onNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_);
				return cb_onNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_;
			}

			/// <summary>
			/// Converts the participant and level handles and calls the managed listener.
			/// </summary>
			static void n_OnNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localParticipant, IntPtr native_networkQualityLevel)
			{
				global::LorlaRio.LocalParticipant.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant.IListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalParticipant localParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (native_localParticipant, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.NetworkQualityLevel networkQualityLevel = global::Java.Lang.Object.GetObject<global::LorlaRio.NetworkQualityLevel> (native_networkQualityLevel, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnNetworkQualityLevelChanged (localParticipant, networkQualityLevel);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID for onNetworkQualityLevelChanged.
			/// </summary>
			IntPtr id_onNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_;
			public unsafe void OnNetworkQualityLevelChanged (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.NetworkQualityLevel networkQualityLevel)
			{
				// Looked up once per invoker on the wrapped object's class.
				if (id_onNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_ == IntPtr.Zero)
					id_onNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_ = JNIEnv.GetMethodID (class_ref, "onNetworkQualityLevelChanged", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/NetworkQualityLevel;)V");
				// Participant, then the NetworkQualityLevel object.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (localParticipant);
				__args [1] = new JValue (networkQualityLevel);
				// Delivers the quality change to the Java listener.
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onNetworkQualityLevelChanged_Lcom_lorlario_LocalParticipant_Lcom_lorlario_NetworkQualityLevel_, __args);
			}

			/// <summary>
			/// Connector cache for onVideoTrackPublicationFailed.
			/// </summary>
			static Delegate cb_onVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the five-handle void delegate for onVideoTrackPublicationFailed.
			/// </summary>
			static Delegate GetOnVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_Handler ()
			{
				if (cb_onVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_ == null)
					cb_onVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_);
				return cb_onVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_;
			}

			/// <summary>
			/// Resolves the participant, video track and exception, then calls the managed
			/// listener.
			/// </summary>
			static void n_OnVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localParticipant, IntPtr native_localVideoTrack, IntPtr native_twilioException)
			{
				global::LorlaRio.LocalParticipant.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant.IListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalParticipant localParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (native_localParticipant, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalVideoTrack localVideoTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalVideoTrack> (native_localVideoTrack, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.TwilioException twilioException = global::Java.Lang.Object.GetObject<global::LorlaRio.TwilioException> (native_twilioException, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnVideoTrackPublicationFailed (localParticipant, localVideoTrack, twilioException);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID for onVideoTrackPublicationFailed.
			/// </summary>
			IntPtr id_onVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_;
			public unsafe void OnVideoTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalVideoTrack localVideoTrack, global::LorlaRio.TwilioException twilioException)
			{
				// Resolved on the first call only.
				if (id_onVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_ == IntPtr.Zero)
					id_onVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackPublicationFailed", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalVideoTrack;Lcom/twilio/video/TwilioException;)V");
				// Three slots: participant, video track, exception.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (localParticipant);
				__args [1] = new JValue (localVideoTrack);
				__args [2] = new JValue (twilioException);
				// Forwards the failure to the Java listener.
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onVideoTrackPublicationFailed_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrack_Lcom_lorlario_TwilioException_, __args);
			}

			/// <summary>
			/// Connector cache for onVideoTrackPublished.
			/// </summary>
			static Delegate cb_onVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the four-handle void delegate for onVideoTrackPublished.
			/// </summary>
			static Delegate GetOnVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_Handler ()
			{
				if (cb_onVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_ == null)
					cb_onVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_);
				return cb_onVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_;
			}

			/// <summary>
			/// Converts the borrowed handles and calls the managed OnVideoTrackPublished.
			/// </summary>
			static void n_OnVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localParticipant, IntPtr native_localVideoTrackPublication)
			{
				global::LorlaRio.LocalParticipant.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant.IListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalParticipant localParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (native_localParticipant, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.LocalVideoTrackPublication localVideoTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.LocalVideoTrackPublication> (native_localVideoTrackPublication, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnVideoTrackPublished (localParticipant, localVideoTrackPublication);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID for onVideoTrackPublished.
			/// </summary>
			IntPtr id_onVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_;
			public unsafe void OnVideoTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalVideoTrackPublication localVideoTrackPublication)
			{
				// Looked up once per invoker instance.
				if (id_onVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_ == IntPtr.Zero)
					id_onVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackPublished", "(Lcom/twilio/video/LocalParticipant;Lcom/twilio/video/LocalVideoTrackPublication;)V");
				// Participant, then video-track publication.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (localParticipant);
				__args [1] = new JValue (localVideoTrackPublication);
				// Calls the Java listener method on the wrapped object.
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onVideoTrackPublished_Lcom_lorlario_LocalParticipant_Lcom_lorlario_LocalVideoTrackPublication_, __args);
			}

		}
		/// <summary>
		/// Read-only bundle passed to OnAudioTrackPublicationFailedHandler. It holds the
		/// participant, the failed track and the exception exactly as the Java callback supplied
		/// them, nulls included.
		/// </summary>
		public class AudioTrackPublicationFailedEventArgs : global::System.EventArgs {

			/// <summary>
			/// Stores the three values as given, with no checks.
			/// </summary>
			public AudioTrackPublicationFailedEventArgs (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalAudioTrack localAudioTrack, global::LorlaRio.TwilioException twilioException)
			{
				this.localParticipant = localParticipant;
				this.localAudioTrack = localAudioTrack;
				this.twilioException = twilioException;
			}

			public LocalParticipant LocalParticipant {
				get { return localParticipant; }
			}
			global::LorlaRio.LocalParticipant localParticipant;

			public LocalAudioTrack LocalAudioTrack {
				get { return localAudioTrack; }
			}
			global::LorlaRio.LocalAudioTrack localAudioTrack;

			public TwilioException TwilioException {
				get { return twilioException; }
			}
			global::LorlaRio.TwilioException twilioException;
		}

		/// <summary>
		/// Read-only bundle for a successful audio publication: the participant and the publication
		/// object.
		/// </summary>
		public class AudioTrackPublishedEventArgs : global::System.EventArgs {

			/// <summary>
			/// Stores both values as given.
			/// </summary>
			public AudioTrackPublishedEventArgs (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalAudioTrackPublication localAudioTrackPublication)
			{
				this.localParticipant = localParticipant;
				this.localAudioTrackPublication = localAudioTrackPublication;
			}

			public LocalParticipant LocalParticipant {
				get { return localParticipant; }
			}
			global::LorlaRio.LocalParticipant localParticipant;

			public LocalAudioTrackPublication LocalAudioTrackPublication {
				get { return localAudioTrackPublication; }
			}
			global::LorlaRio.LocalAudioTrackPublication localAudioTrackPublication;
		}

		/// <summary>
		/// Read-only bundle for a failed data-track publication, with the same three-part layout as
		/// the audio version.
		/// </summary>
		public class DataTrackPublicationFailedEventArgs : global::System.EventArgs {

			/// <summary>
			/// Stores participant, data track and exception without validation.
			/// </summary>
			public DataTrackPublicationFailedEventArgs (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalDataTrack localDataTrack, global::LorlaRio.TwilioException twilioException)
			{
				this.localParticipant = localParticipant;
				this.localDataTrack = localDataTrack;
				this.twilioException = twilioException;
			}

			public LocalParticipant LocalParticipant {
				get { return localParticipant; }
			}
			global::LorlaRio.LocalParticipant localParticipant;

			public LocalDataTrack LocalDataTrack {
				get { return localDataTrack; }
			}
			global::LorlaRio.LocalDataTrack localDataTrack;

			public TwilioException TwilioException {
				get { return twilioException; }
			}
			global::LorlaRio.TwilioException twilioException;
		}

		/// <summary>
		/// Read-only bundle for a successful data-track publication.
		/// </summary>
		public class DataTrackPublishedEventArgs : global::System.EventArgs {

			public DataTrackPublishedEventArgs (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalDataTrackPublication localDataTrackPublication)
			{
				this.localParticipant = localParticipant;
				this.localDataTrackPublication = localDataTrackPublication;
			}

			public LocalParticipant LocalParticipant {
				get { return localParticipant; }
			}
			global::LorlaRio.LocalParticipant localParticipant;

			public LocalDataTrackPublication LocalDataTrackPublication {
				get { return localDataTrackPublication; }
			}
			global::LorlaRio.LocalDataTrackPublication localDataTrackPublication;
		}

		/// <summary>
		/// Read-only bundle for a network-quality change: the participant and the new level object.
		/// </summary>
		public class NetworkQualityLevelChangedEventArgs : global::System.EventArgs {

			/// <summary>
			/// Stores both values as given.
			/// </summary>
			public NetworkQualityLevelChangedEventArgs (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.NetworkQualityLevel networkQualityLevel)
			{
				this.localParticipant = localParticipant;
				this.networkQualityLevel = networkQualityLevel;
			}

			public LocalParticipant LocalParticipant {
				get { return localParticipant; }
			}
			global::LorlaRio.LocalParticipant localParticipant;

			public NetworkQualityLevel NetworkQualityLevel {
				get { return networkQualityLevel; }
			}
			global::LorlaRio.NetworkQualityLevel networkQualityLevel;
		}

		/// <summary>
		/// Read-only bundle for a failed video-track publication.
		/// </summary>
		public class VideoTrackPublicationFailedEventArgs : global::System.EventArgs {

			/// <summary>
			/// Stores participant, video track and exception without validation.
			/// </summary>
			public VideoTrackPublicationFailedEventArgs (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalVideoTrack localVideoTrack, global::LorlaRio.TwilioException twilioException)
			{
				this.localParticipant = localParticipant;
				this.localVideoTrack = localVideoTrack;
				this.twilioException = twilioException;
			}

			public LocalParticipant LocalParticipant {
				get { return localParticipant; }
			}
			global::LorlaRio.LocalParticipant localParticipant;

			public LocalVideoTrack LocalVideoTrack {
				get { return localVideoTrack; }
			}
			global::LorlaRio.LocalVideoTrack localVideoTrack;

			public TwilioException TwilioException {
				get { return twilioException; }
			}
			global::LorlaRio.TwilioException twilioException;
		}

		/// <summary>
		/// Read-only bundle for a successful video-track publication.
		/// </summary>
		public class VideoTrackPublishedEventArgs : global::System.EventArgs {

			public VideoTrackPublishedEventArgs (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalVideoTrackPublication localVideoTrackPublication)
			{
				this.localParticipant = localParticipant;
				this.localVideoTrackPublication = localVideoTrackPublication;
			}

			public LocalParticipant LocalParticipant {
				get { return localParticipant; }
			}
			global::LorlaRio.LocalParticipant localParticipant;

			public LocalVideoTrackPublication LocalVideoTrackPublication {
				get { return localVideoTrackPublication; }
			}
			global::LorlaRio.LocalVideoTrackPublication localVideoTrackPublication;
		}
		/// <summary>
		/// Managed listener that Java can call, registered under its own Java class name. Each
		/// callback becomes an EventHandler invocation that uses the sender given at construction.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/twilio/video/LocalParticipant_ListenerImplementor")]
		internal sealed class IListenerImplementor : global::Java.Lang.Object, IListener {
			/// <summary>
			/// Reported as the sender to every handler. It is set once, in the constructor.
			/// </summary>
			object sender;

			/// <summary>
			/// StartCreateInstance obtains a Java object for the named class and its no-argument
			/// constructor "()V". TransferLocalRef hands that local reference to the base, which
			/// binds it to this managed object.
			/// </summary>
			public IListenerImplementor (object sender) : base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/twilio/video/LocalParticipant_ListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// Finishes the Java ()V construction after the base constructor has bound the
				// handle to this managed object.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				// sender is assigned after the Java object exists, so any callback arriving before
				// this line would see a null sender.
				this.sender = sender;
			}


#pragma warning disable 0649
			/// <summary>
			/// Public delegate field rather than an event, so code holding the implementor can
			/// assign or combine handlers. While it is null, the matching Java callback is dropped.
			/// </summary>
			public global::System.EventHandler<AudioTrackPublicationFailedEventArgs> OnAudioTrackPublicationFailedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Runs when Java reports a failed audio publication. It wraps the three arguments in
			/// event args and raises the handler with the stored sender.
			/// </summary>
			public void OnAudioTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalAudioTrack localAudioTrack, global::LorlaRio.TwilioException twilioException)
			{
				// Copies the field to a local before the null check, so another thread clearing it
				// between the check and the call cannot cause a NullReferenceException.
				var __h = OnAudioTrackPublicationFailedHandler;
				if (__h != null)
					__h (sender, new AudioTrackPublicationFailedEventArgs (localParticipant, localAudioTrack, twilioException));
			}

#pragma warning disable 0649
			/// <summary>
			/// Handler for successful audio publications. Null means the callback is ignored.
			/// </summary>
			public global::System.EventHandler<AudioTrackPublishedEventArgs> OnAudioTrackPublishedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Raises OnAudioTrackPublishedHandler with a fresh AudioTrackPublishedEventArgs on
			/// each callback.
			/// </summary>
			public void OnAudioTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalAudioTrackPublication localAudioTrackPublication)
			{
				var __h = OnAudioTrackPublishedHandler;
				if (__h != null)
					__h (sender, new AudioTrackPublishedEventArgs (localParticipant, localAudioTrackPublication));
			}

#pragma warning disable 0649
			/// <summary>
			/// Handler for failed data-track publications.
			/// </summary>
			public global::System.EventHandler<DataTrackPublicationFailedEventArgs> OnDataTrackPublicationFailedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Same copy-then-check pattern. Each callback creates a new
			/// DataTrackPublicationFailedEventArgs.
			/// </summary>
			public void OnDataTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalDataTrack localDataTrack, global::LorlaRio.TwilioException twilioException)
			{
				var __h = OnDataTrackPublicationFailedHandler;
				if (__h != null)
					__h (sender, new DataTrackPublicationFailedEventArgs (localParticipant, localDataTrack, twilioException));
			}

#pragma warning disable 0649
			/// <summary>
			/// Handler for successful data-track publications.
			/// </summary>
			public global::System.EventHandler<DataTrackPublishedEventArgs> OnDataTrackPublishedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Raises the data-published handler with the stored sender, if one is set.
			/// </summary>
			public void OnDataTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalDataTrackPublication localDataTrackPublication)
			{
				var __h = OnDataTrackPublishedHandler;
				if (__h != null)
					__h (sender, new DataTrackPublishedEventArgs (localParticipant, localDataTrackPublication));
			}

#pragma warning disable 0649
			/// <summary>
			/// Handler for network-quality changes.
			/// </summary>
			public global::System.EventHandler<NetworkQualityLevelChangedEventArgs> OnNetworkQualityLevelChangedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Wraps the participant and level in event args and raises the handler when present.
			/// </summary>
			public void OnNetworkQualityLevelChanged (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.NetworkQualityLevel networkQualityLevel)
			{
				var __h = OnNetworkQualityLevelChangedHandler;
				if (__h != null)
					__h (sender, new NetworkQualityLevelChangedEventArgs (localParticipant, networkQualityLevel));
			}

#pragma warning disable 0649
			/// <summary>
			/// Handler for failed video-track publications.
			/// </summary>
			public global::System.EventHandler<VideoTrackPublicationFailedEventArgs> OnVideoTrackPublicationFailedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Raises the video-failure handler with a new event-args object, or does nothing if it
			/// is null.
			/// </summary>
			public void OnVideoTrackPublicationFailed (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalVideoTrack localVideoTrack, global::LorlaRio.TwilioException twilioException)
			{
				var __h = OnVideoTrackPublicationFailedHandler;
				if (__h != null)
					__h (sender, new VideoTrackPublicationFailedEventArgs (localParticipant, localVideoTrack, twilioException));
			}

#pragma warning disable 0649
			/// <summary>
			/// Handler for successful video-track publications.
			/// </summary>
			public global::System.EventHandler<VideoTrackPublishedEventArgs> OnVideoTrackPublishedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Copies the handler locally, then raises it with the stored sender when it is
			/// non-null.
			/// </summary>
			public void OnVideoTrackPublished (global::LorlaRio.LocalParticipant localParticipant, global::LorlaRio.LocalVideoTrackPublication localVideoTrackPublication)
			{
				var __h = OnVideoTrackPublishedHandler;
				if (__h != null)
					__h (sender, new VideoTrackPublishedEventArgs (localParticipant, localVideoTrackPublication));
			}

			/// <summary>
			/// Returns true only when all seven handler fields are null, so no callback would reach
			/// any handler. Passing a null value throws NullReferenceException on the first field
			/// read.
			/// </summary>
			internal static bool __IsEmpty (IListenerImplementor value)
			{
				return value.OnAudioTrackPublicationFailedHandler == null && value.OnAudioTrackPublishedHandler == null && value.OnDataTrackPublicationFailedHandler == null && value.OnDataTrackPublishedHandler == null && value.OnNetworkQualityLevelChangedHandler == null && value.OnVideoTrackPublicationFailedHandler == null && value.OnVideoTrackPublishedHandler == null;
			}
		}
	}
}
