/*
 * Exposes the Java RemoteParticipant class and its nested Listener interface to .NET through JNI.
 * Property getters and SetListener send managed calls into Java through the shared _members table.
 * The static n_ methods and their cached cb_ delegates carry Java calls back into managed
 * overrides. IListenerInvoker wraps a Java object that implements Listener so managed code can
 * call it. IListenerImplementor works the other way: it is a Java-visible listener that turns each
 * of the twenty callbacks into an EventHandler call with a matching EventArgs object. No listener
 * of any kind receives callbacks until SetListener passes its handle to Java.
 */
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using System.Collections.Generic;
using System;
using IJavaObject = Android.Runtime.IJavaObject;

namespace LorlaRio
{
    /// <summary>
    ///     <para> <h1>What is a Participant</h1>
    ///        Once a participant has connected to a Room and is publishing one or more local media tracks, they are considered
    ///        to have officially joined the Room. The participant may be another living, breathing human being, but he could
    ///        also be a bot that responds to a stock-market ticker feed and streams a text file containing the current price for
    ///        a symbol. So long as the participant is publishing either audio, video or data streams the Participant object is available
    ///        to all other participants and offers some common properties and behaviors.</para>
    ///         <para><h1>Participant Identity</h1>
    ///        Each Participant object has a read-only  identity property. This identity is fully controlled by your backend
    ///        application. When you issue an access token to your client, both the identity your backend application has
    ///        configured within the token, as well as the session identifier (a longer version of the identity with some
    ///        routing data) are returned to the LocalParticipant object as configured. Other participants in the same Room
    ///        connecting to Twilio's infrastructure will see the identity property being shared with the RemoteParticipant
    ///        connecting to them. In short, identity is the domain where your backend application defines the rules for
    ///        the participant's name.</para>
    ///         <para><h1>Listening for Events</h1>
    ///        Many of the APIs offered by the Video API are event driven. The reason for this is real-time communication  relies on
    ///        streaming media and chunks of data streaming to and from the client. These streams (and especially video) are
    ///        best managed in a "fire and forget" pattern using events.</para>
    ///         <para><h1>Simulcast</h1>
    ///        Simulcast allows a Participant to send multiple video tracks providing different levels of quality. SFU's in the Video infrastructure
    ///        can then decide which video track to send to peers based on bandwidth constraints. Currently Participants will use one video track for subscribers
    ///        screen share use-case and the other for the main camera use-case. Also see TrackPriority class.</para>
    ///     </summary>
    /// <remarks>
    ///     <para> <h1>What is a Participant</h1>
    ///        Once a participant has connected to a Room and is publishing one or more local media tracks, they are considered
    ///        to have officially joined the Room. The participant may be another living, breathing human being, but he could
    ///        also be a bot that responds to a stock-market ticker feed and streams a text file containing the current price for
    ///        a symbol. So long as the participant is publishing either audio, video or data streams the Participant object is available
    ///        to all other participants and offers some common properties and behaviors.</para>
    ///         <para><h1>Participant Identity</h1>
    ///        Each Participant object has a read-only  identity property. This identity is fully controlled by your backend
    ///        application. When you issue an access token to your client, both the identity your backend application has
    ///        configured within the token, as well as the session identifier (a longer version of the identity with some
    ///        routing data) are returned to the LocalParticipant object as configured. Other participants in the same Room
    ///        connecting to Twilio's infrastructure will see the identity property being shared with the RemoteParticipant
    ///        connecting to them. In short, identity is the domain where your backend application defines the rules for
    ///        the participant's name.</para>
    ///         <para><h1>Listening for Events</h1>
    ///        Many of the APIs offered by the Video API are event driven. The reason for this is real-time communication  relies on
    ///        streaming media and chunks of data streaming to and from the client. These streams (and especially video) are
    ///        best managed in a "fire and forget" pattern using events.</para>
    ///         <para><h1>Simulcast</h1>
    ///        Simulcast allows a Participant to send multiple video tracks providing different levels of quality. SFU's in the Video infrastructure
    ///        can then decide which video track to send to peers based on bandwidth constraints. Currently Participants will use one video track for subscribers
    ///        screen share use-case and the other for the main camera use-case. Also see TrackPriority class.</para>
    ///     </remarks>
    [global::Android.Runtime.Register ("com/twilio/video/RemoteParticipant", DoNotGenerateAcw=true)]
    public class RemoteParticipant : global::Java.Lang.Object, global::LorlaRio.IParticipant {
		/// <summary>
		/// Binds this managed type to the Java class by its JNI name. Every getter and SetListener
		/// resolves its Java method through this table, using a "name.signature" key. The class
		/// lookup and each method ID lookup are therefore done by the table, not repeated by hand
		/// in each member.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteParticipant", typeof (RemoteParticipant));

		/// <summary>
		/// Raw jclass handle of the Java RemoteParticipant class, read from _members.
		/// ThresholdClass hands it to the Java.Lang.Object base so the base knows which Java class
		/// this wrapper was declared against.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the shared static table so the base class and the invoke helpers find this
		/// type's method cache. The two attributes only hide the member from debugger views and
		/// editor completion lists.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java.Lang.Object uses ThresholdClass together with ThresholdType to tell whether the
		/// current object is exactly this type or a managed subclass of it. For a subclass that
		/// calls base, the call is made non-virtually on this Java class, so it reaches the Java
		/// implementation instead of looping back into the managed override.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// ManagedPeerType is the type given to XAPeerMembers above, which is RemoteParticipant
		/// itself. A managed subclass therefore differs from it, and that difference triggers the
		/// non-virtual path described for ThresholdClass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Called by the runtime, not by user code, to wrap a Java instance that already exists.
		/// transfer tells the base whether to take over the incoming reference (TransferLocalRef,
		/// TransferGlobalRef) or leave it with the caller (DoNotTransfer). No public constructor
		/// exists, so instances reach managed code from Java, for example as the RemoteParticipant
		/// argument the listener callbacks unwrap with GetObject.
		/// </summary>
		protected RemoteParticipant (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : 
				base (handle, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getAudioTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<LorlaRio.IAudioTrackPublication> AudioTracks
		{
			// Links this getter to Java getAudioTracks with JNI signature ()Ljava/util/List;,
			// meaning no parameters and a java.util.List result. The third string names
			// GetGetAudioTracksHandler. The runtime calls that method when it registers a managed
			// subclass overriding AudioTracks, so that Java calls on such an object are routed to
			// n_GetAudioTracks.
			[global::Android.Runtime.Register ("getAudioTracks", "()Ljava/util/List;", "GetGetAudioTracksHandler")]
			get {
				// Key format is method name, a dot, then the JNI signature, e.g. getAudioTracks +
				// "." + ()Ljava/util/List;. A typo in either part still compiles, but the method
				// ID lookup fails at run time when the getter is first used.
				const string __id = "getAudioTracks.()Ljava/util/List;";
				// null stands for an empty argument list. The call dispatches virtually when this
				// is exactly RemoteParticipant and non-virtually for a managed subclass, following
				// the threshold members above. __rm holds a local reference to the returned Java
				// list.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the Java list as IList<IAudioTrackPublication>.
				// TransferLocalRef makes the wrapper responsible for the local reference from the
				// previous line, so this getter must not delete it again.
				return global::Android.Runtime.JavaList<LorlaRio.IAudioTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Holds the Java-to-managed delegate once it is built. The field is static, so the
		/// delegate stays reachable for the life of the process and native code that holds a
		/// pointer to it never calls a collected delegate.
		/// </summary>
		static Delegate cb_getAudioTracks;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the Register attribute on AudioTracks and called by the runtime
		/// during native method registration. It returns the cached delegate and creates it on
		/// first request.
		/// </summary>
		static Delegate GetGetAudioTracksHandler ()
		{
			// No lock is taken. If two threads register at once, each may create a delegate and
			// one assignment overwrites the other, but both delegates forward to the same
			// n_GetAudioTracks.
			if (cb_getAudioTracks == null)
				cb_getAudioTracks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAudioTracks);
			return cb_getAudioTracks;
		}

		/// <summary>
		/// Runs when Java calls getAudioTracks on an object whose managed class overrides
		/// AudioTracks. jnienv is the calling thread's JNI environment and native__this the Java
		/// receiver. The IntPtr returned is the reference Java receives as the method result.
		/// </summary>
		static IntPtr n_GetAudioTracks (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, because JNI owns the references passed into a native method and frees
			// them when it returns. The ! only silences nullable analysis and adds no runtime
			// check.
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reading __this.AudioTracks runs the managed override. ToLocalJniHandle turns the
			// IList it returns into a local reference, which Java takes over as the return value
			// of the native call.
			return global::Android.Runtime.JavaList<IAudioTrackPublication>.ToLocalJniHandle (__this.AudioTracks);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getDataTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<LorlaRio.IDataTrackPublication> DataTracks
		{
			// Same shape as getAudioTracks, with an identical JNI signature. Only the method name
			// in the key tells the two apart in _members.
			[global::Android.Runtime.Register ("getDataTracks", "()Ljava/util/List;", "GetGetDataTracksHandler")]
			get {
				// A key that differs from the Register attribute's name and signature would
				// resolve a different Java method or fail. The attribute and this string must
				// change together.
				const string __id = "getDataTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Elements are typed as IDataTrackPublication. The list wrapper takes over the
				// local reference exactly as in AudioTracks.
				return global::Android.Runtime.JavaList<LorlaRio.IDataTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Delegate cache for the getDataTracks entry point, built lazily by the handler below.
		/// </summary>
		static Delegate cb_getDataTracks;
#pragma warning disable 0169
		/// <summary>
		/// Named by the third string in the DataTracks Register attribute. Renaming this method
		/// without updating that string breaks registration of subclasses at run time.
		/// </summary>
		static Delegate GetGetDataTracksHandler ()
		{
			if (cb_getDataTracks == null)
				cb_getDataTracks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDataTracks);
			return cb_getDataTracks;
		}

		/// <summary>
		/// Java-to-managed path for getDataTracks. It unwraps the receiver, reads the managed
		/// DataTracks and returns a new local reference.
		/// </summary>
		static IntPtr n_GetDataTracks (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<IDataTrackPublication>.ToLocalJniHandle (__this.DataTracks);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getIdentity' and count(parameter)=0]"
		public virtual unsafe string? Identity
		{
			// getIdentity takes no arguments and returns java.lang.String, as ()Ljava/lang/String;
			// states.
			[global::Android.Runtime.Register ("getIdentity", "()Ljava/lang/String;", "GetGetIdentityHandler")]
			get {
				const string __id = "getIdentity.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString converts the Java string into a .NET string. With TransferLocalRef it
				// also releases the local reference afterwards. The property is typed string?, so
				// callers should allow for a null identity.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Delegate cache for the getIdentity entry point, kept static for the same lifetime reason
		/// as the other cb_ fields.
		/// </summary>
		static Delegate cb_getIdentity;
#pragma warning disable 0169
		static Delegate GetGetIdentityHandler ()
		{
			if (cb_getIdentity == null)
				cb_getIdentity = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetIdentity);
			return cb_getIdentity;
		}

		static IntPtr n_GetIdentity (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString makes a Java string from the managed override's result and returns it as a
			// local reference for Java to receive.
			return JNIEnv.NewString (__this.Identity);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getNetworkQualityLevel' and count(parameter)=0]"
		public virtual unsafe global::LorlaRio.NetworkQualityLevel? NetworkQualityLevel
		{
			// The JNI signature returns a NetworkQualityLevel object, not a primitive. The value
			// therefore arrives as a wrapper for a Java object, not as a .NET enum.
			[global::Android.Runtime.Register ("getNetworkQualityLevel", "()Lcom/twilio/video/NetworkQualityLevel;", "GetGetNetworkQualityLevelHandler")]
			get {
				const string __id = "getNetworkQualityLevel.()Lcom/twilio/video/NetworkQualityLevel;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject returns the managed wrapper already registered for this Java object if
				// there is one. Otherwise it creates a NetworkQualityLevel wrapper. In both cases
				// it takes over the local reference.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.NetworkQualityLevel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Delegate cache for the getNetworkQualityLevel entry point.
		/// </summary>
		static Delegate cb_getNetworkQualityLevel;
#pragma warning disable 0169
		static Delegate GetGetNetworkQualityLevelHandler ()
		{
			if (cb_getNetworkQualityLevel == null)
				cb_getNetworkQualityLevel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNetworkQualityLevel);
			return cb_getNetworkQualityLevel;
		}

		/// <summary>
		/// Java-to-managed path for getNetworkQualityLevel on a managed subclass.
		/// </summary>
		static IntPtr n_GetNetworkQualityLevel (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a fresh local reference to the Java object behind the
			// managed value.
			return JNIEnv.ToLocalJniHandle (__this.NetworkQualityLevel);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getRemoteAudioTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.RemoteAudioTrackPublication> RemoteAudioTracks
		{
			// Unlike AudioTracks, which types elements as the IAudioTrackPublication interface,
			// this getter types them as the concrete RemoteAudioTrackPublication class. The Java
			// signature is the same; only the method name differs.
			[global::Android.Runtime.Register ("getRemoteAudioTracks", "()Ljava/util/List;", "GetGetRemoteAudioTracksHandler")]
			get {
				const string __id = "getRemoteAudioTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The element type only affects how each Java element is wrapped when read. The
				// Java list itself is the one getRemoteAudioTracks returned.
				return global::Android.Runtime.JavaList<global::LorlaRio.RemoteAudioTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Delegate cache for the getRemoteAudioTracks entry point.
		/// </summary>
		static Delegate cb_getRemoteAudioTracks;
#pragma warning disable 0169
		static Delegate GetGetRemoteAudioTracksHandler ()
		{
			if (cb_getRemoteAudioTracks == null)
				cb_getRemoteAudioTracks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRemoteAudioTracks);
			return cb_getRemoteAudioTracks;
		}

		/// <summary>
		/// Java-to-managed path for getRemoteAudioTracks. It converts the managed override's list
		/// back into a Java list reference.
		/// </summary>
		static IntPtr n_GetRemoteAudioTracks (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<global::LorlaRio.RemoteAudioTrackPublication>.ToLocalJniHandle (__this.RemoteAudioTracks);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getRemoteDataTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.RemoteDataTrackPublication> RemoteDataTracks
		{
			// Concrete-typed counterpart of DataTracks. Its elements are
			// RemoteDataTrackPublication rather than IDataTrackPublication.
			[global::Android.Runtime.Register ("getRemoteDataTracks", "()Ljava/util/List;", "GetGetRemoteDataTracksHandler")]
			get {
				const string __id = "getRemoteDataTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The wrapper takes over the local reference from the preceding call.
				return global::Android.Runtime.JavaList<global::LorlaRio.RemoteDataTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate cb_getRemoteDataTracks;
#pragma warning disable 0169
		static Delegate GetGetRemoteDataTracksHandler ()
		{
			if (cb_getRemoteDataTracks == null)
				cb_getRemoteDataTracks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRemoteDataTracks);
			return cb_getRemoteDataTracks;
		}

		/// <summary>
		/// Java-to-managed path for getRemoteDataTracks on a managed subclass.
		/// </summary>
		static IntPtr n_GetRemoteDataTracks (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<global::LorlaRio.RemoteDataTrackPublication>.ToLocalJniHandle (__this.RemoteDataTracks);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getRemoteVideoTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.RemoteVideoTrackPublication> RemoteVideoTracks
		{
			// Concrete-typed video list, the RemoteVideoTrackPublication counterpart of
			// VideoTracks.
			[global::Android.Runtime.Register ("getRemoteVideoTracks", "()Ljava/util/List;", "GetGetRemoteVideoTracksHandler")]
			get {
				const string __id = "getRemoteVideoTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The list is wrapped with TransferLocalRef, so the getter releases nothing
				// itself.
				return global::Android.Runtime.JavaList<global::LorlaRio.RemoteVideoTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate cb_getRemoteVideoTracks;
#pragma warning disable 0169
		static Delegate GetGetRemoteVideoTracksHandler ()
		{
			if (cb_getRemoteVideoTracks == null)
				cb_getRemoteVideoTracks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRemoteVideoTracks);
			return cb_getRemoteVideoTracks;
		}

		/// <summary>
		/// Java-to-managed path for getRemoteVideoTracks.
		/// </summary>
		static IntPtr n_GetRemoteVideoTracks (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<global::LorlaRio.RemoteVideoTrackPublication>.ToLocalJniHandle (__this.RemoteVideoTracks);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getSid' and count(parameter)=0]"
		public virtual unsafe string? Sid
		{
			// getSid has the same JNI signature as getIdentity. The two differ only by name in the
			// lookup key.
			[global::Android.Runtime.Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")]
			get {
				const string __id = "getSid.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Converted and released in the same way as Identity. The result is nullable.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate cb_getSid;
#pragma warning disable 0169
		static Delegate GetGetSidHandler ()
		{
			if (cb_getSid == null)
				cb_getSid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSid);
			return cb_getSid;
		}

		/// <summary>
		/// Java-to-managed path for getSid. It returns a new Java string built from the managed
		/// override's value.
		/// </summary>
		static IntPtr n_GetSid (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The local reference NewString returns passes to Java as the return value.
			return JNIEnv.NewString (__this.Sid);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getState' and count(parameter)=0]"
		public virtual unsafe global::LorlaRio.ParticipantState State
		{
			// The $ in Participant$State is the JNI spelling of a nested Java type: State declared
			// inside Participant.
			[global::Android.Runtime.Register ("getState", "()Lcom/twilio/video/Participant$State;", "GetGetStateHandler")]
			get {
				const string __id = "getState.()Lcom/twilio/video/Participant$State;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wrapped as ParticipantState through GetObject, which takes over the local
				// reference like NetworkQualityLevel does.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.ParticipantState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate cb_getState;
#pragma warning disable 0169
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetState);
			return cb_getState;
		}

		/// <summary>
		/// Java-to-managed path for getState on a managed subclass.
		/// </summary>
		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a new local reference to the Java object behind the managed state value.
			return JNIEnv.ToLocalJniHandle (__this.State);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='getVideoTracks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::LorlaRio.IVideoTrackPublication> VideoTracks
		{
			// Interface-typed video list, parallel to AudioTracks and DataTracks, with
			// IVideoTrackPublication elements.
			[global::Android.Runtime.Register ("getVideoTracks", "()Ljava/util/List;", "GetGetVideoTracksHandler")]
			get {
				const string __id = "getVideoTracks.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The list wrapper takes over the local reference from InvokeVirtualObjectMethod.
				return global::Android.Runtime.JavaList<global::LorlaRio.IVideoTrackPublication>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate cb_getVideoTracks;
#pragma warning disable 0169
		static Delegate GetGetVideoTracksHandler ()
		{
			if (cb_getVideoTracks == null)
				cb_getVideoTracks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetVideoTracks);
			return cb_getVideoTracks;
		}

		/// <summary>
		/// Java-to-managed path for getVideoTracks.
		/// </summary>
		static IntPtr n_GetVideoTracks (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<IVideoTrackPublication>.ToLocalJniHandle (__this.VideoTracks);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/method[@name='setListener' and count(parameter)=1 and parameter[1][@type='com.twilio.video.RemoteParticipant.Listener']]"
		[global::Android.Runtime.Register ("setListener", "(Lcom/twilio/video/RemoteParticipant$Listener;)V", "GetSetListener_Lcom_lorlario_RemoteParticipant_Listener_Handler")]
		public virtual unsafe void SetListener (global::LorlaRio.RemoteParticipant.IListener? listener)
		{
			// setListener takes one Listener object and returns void, as the signature's single
			// L...RemoteParticipant$Listener; parameter and V result show. $Listener is the nested
			// Java interface that IListener mirrors.
			const string __id = "setListener.(Lcom/twilio/video/RemoteParticipant$Listener;)V";
			// The try/finally exists so the KeepAlive below runs even if the Java call throws.
			try {
				// One JNI argument slot on the stack. It needs no heap allocation and is valid
				// only for the duration of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener is sent as a zero handle, which JNI treats as Java null. Any
				// other listener must be a Java.Lang.Object subclass, such as IListenerImplementor
				// or IListenerInvoker. An IListener that is not one fails this cast with
				// InvalidCastException before Java is called.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// Virtual or non-virtual dispatch is chosen the same way as in the getters. A
				// subclass overriding SetListener and calling base therefore reaches the Java
				// setter.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the raw handle crossed into Java. Without this call the listener's wrapper
				// could become unreachable and have its handle released while setListener is still
				// running.
				GC.KeepAlive (listener);
			}
		}
		/// <summary>
		/// Delegate cache for the setListener entry point. Its name matches the third string of
		/// SetListener's Register attribute.
		/// </summary>
		static Delegate cb_setListener_Lcom_lorlario_RemoteParticipant_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on first use. _JniMarshal_PPL_V fixes the native shape as env, this,
		/// one object reference and a void return.
		/// </summary>
		static Delegate GetSetListener_Lcom_lorlario_RemoteParticipant_Listener_Handler ()
		{
			if (cb_setListener_Lcom_lorlario_RemoteParticipant_Listener_ == null)
				cb_setListener_Lcom_lorlario_RemoteParticipant_Listener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetListener_Lcom_lorlario_RemoteParticipant_Listener_);
			return cb_setListener_Lcom_lorlario_RemoteParticipant_Listener_;
		}

		/// <summary>
		/// Runs when Java calls setListener on an object whose managed class overrides SetListener.
		/// native_listener is a borrowed reference valid only for this call.
		/// </summary>
		static void n_SetListener_Lcom_lorlario_RemoteParticipant_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<RemoteParticipant> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The listener is resolved as IListener. If its Java object has no managed peer, the
			// runtime wraps it in the IListenerInvoker type named by the interface's Register
			// attribute.
			var listener = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant.IListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			// Calls the managed override, which decides whether to pass the listener on to Java
			// through base.
			__this.SetListener (listener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Creates a Java-visible listener whose sender is this participant. Every EventHandler it
		/// raises then passes this RemoteParticipant as sender. The implementor receives callbacks
		/// only after it has been handed to SetListener.
		/// </summary>
		RemoteParticipant.IListenerImplementor __CreateIListenerImplementor ()
		{
			return new RemoteParticipant.IListenerImplementor (this);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteParticipant']/interface[@name='RemoteParticipant.Listener']"
		[Register ("com/twilio/video/RemoteParticipant$Listener", DoNotGenerateAcw=true)]
		internal class IListenerInvoker : global::Java.Lang.Object, RemoteParticipant.IListener {
			/// <summary>
			/// Global reference to the concrete Java class of the wrapped listener object. The
			/// constructor sets it and Dispose releases it. The callback method IDs are looked up
			/// against this class, and ThresholdClass returns it. Unlike the outer class's static
			/// class_ref, this one belongs to each instance.
			/// </summary>
			IntPtr class_ref;
			/// <summary>
			/// Describes the Java Listener interface itself. It supplies java_class_ref for the
			/// instanceof check in Validate, not the class used to look up callback methods.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteParticipant$Listener", typeof (IListenerInvoker));

			/// <summary>
			/// Handle of the Listener interface class, read only by Validate.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1822:MarkMembersAsStatic", Justification = "Unable to avoid potential CS8084 warning.")]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Returns the per-instance concrete class rather than the interface class. It is
				// zero once Dispose has run.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				// Set to IListenerInvoker by the XAPeerMembers call above.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Hides Java.Lang.Object.GetObject with a version typed as IListener. transfer has the
			/// same meaning as in the constructors.
			/// </summary>
			public static new RemoteParticipant.IListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor's argument list. A handle whose Java object does
			/// not implement Listener is therefore rejected before any wrapper is bound to it.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				// The message names the actual Java class, taken from GetClassNameFromInstance, so
				// a failed conversion shows what was passed in.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.twilio.video.RemoteParticipant.Listener'.");
				return handle;
			}

			/// <summary>
			/// Releases this invoker's global class reference before the base class disposes of the
			/// object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				// Zero means there is nothing to release, either because construction never set it
				// or because Dispose already ran.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				// Zeroing the field makes a second Dispose skip the delete instead of freeing the
				// same global reference twice.
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate has already checked the handle when the body runs. transfer decides whether
			/// the base takes over the incoming reference.
			/// </summary>
			public IListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns the listener object's runtime class as a local reference.
				// That reference is only valid until the current native frame ends.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				// Promoted to a global reference so the class stays usable for method ID lookups
				// on later calls and on other threads.
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				// Once the global reference exists the local one is no longer needed. Deleting it
				// keeps the thread's local reference table from filling up.
				JNIEnv.DeleteLocalRef (local_ref);
			}
			/// <summary>
			/// The static delegates and n_ methods on the invoker serve managed classes that
			/// implement IListener. The interface's Register attributes point their connectors
			/// here, so Java callbacks on such a class enter through these static methods.
			/// </summary>
			static Delegate cb_onAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
#pragma warning disable 0169
			/// <summary>
			/// Returns the cached delegate and creates it on first request. _JniMarshal_PPLL_V
			/// fixes the native shape as env, this and two object references with a void return,
			/// matching onAudioTrackDisabled's two parameters.
			/// </summary>
			static Delegate GetOnAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Handler ()
			{
				if (cb_onAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ == null)
					cb_onAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_);
				return cb_onAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
			}

			/// <summary>
			/// Entry point when Java calls onAudioTrackDisabled on the Java peer of a managed
			/// IListener. Both argument pointers are borrowed references that JNI frees when this
			/// method returns.
			/// </summary>
			static void n_OnAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteAudioTrackPublication)
			{
				// Resolves the managed object behind the Java receiver. It is whichever class
				// implements IListener, so the call below runs that class's code directly.
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Each argument is wrapped with DoNotTransfer because JNI owns these references.
				// If a RemoteParticipant wrapper already exists for the Java object, GetObject
				// returns that one instead of making another.
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteAudioTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (native_remoteAudioTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				// Arguments are passed in the order of the Java signature: participant first, then
				// publication.
				__this.OnAudioTrackDisabled (remoteParticipant, remoteAudioTrackPublication);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID cache. It stays zero until the first OnAudioTrackDisabled
			/// call on this invoker.
			/// </summary>
			IntPtr id_onAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
			/// <summary>
			/// Managed-to-Java direction: forwards the callback to the wrapped Java listener, for
			/// example one that Java created and handed to managed code.
			/// </summary>
			public unsafe void OnAudioTrackDisabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication)
			{
				// The lookup uses this instance's concrete class_ref, so each invoker resolves the
				// ID once for its own object's class.
				if (id_onAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ == IntPtr.Zero)
					id_onAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackDisabled", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;)V");
				// Two JValue slots on the stack, one per Java parameter, in signature order.
				JValue* __args = stackalloc JValue [2];
				// A JValue built from a wrapper passes that wrapper's JNI handle, not a copy of
				// the Java object.
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteAudioTrackPublication);
				// Virtual dispatch on Handle, so the wrapped Java object's own
				// onAudioTrackDisabled runs.
				JNIEnv.CallVoidMethod  (Handle, id_onAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_, __args);
			}
			/// <summary>
			/// Delegate cache for the onAudioTrackEnabled connector. It has the same two-reference
			/// shape as the disabled callback.
			/// </summary>
			static Delegate cb_onAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Handler ()
			{
				if (cb_onAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ == null)
					cb_onAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_);
				return cb_onAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
			}

			/// <summary>
			/// Java-to-managed entry for onAudioTrackEnabled. It unwraps the receiver and both
			/// arguments without taking ownership.
			/// </summary>
			static void n_OnAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteAudioTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteAudioTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (native_remoteAudioTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnAudioTrackEnabled (remoteParticipant, remoteAudioTrackPublication);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cache for onAudioTrackEnabled, filled on the first call through this
			/// invoker.
			/// </summary>
			IntPtr id_onAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
			public unsafe void OnAudioTrackEnabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication)
			{
				if (id_onAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ == IntPtr.Zero)
					id_onAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackEnabled", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteAudioTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_, __args);
			}
			/// <summary>
			/// Delegate cache for the onAudioTrackPublished connector.
			/// </summary>
			static Delegate cb_onAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Handler ()
			{
				if (cb_onAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ == null)
					cb_onAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_);
				return cb_onAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
			}

			/// <summary>
			/// Java-to-managed entry for onAudioTrackPublished, in the same form as the enabled and
			/// disabled entries.
			/// </summary>
			static void n_OnAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteAudioTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteAudioTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (native_remoteAudioTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnAudioTrackPublished (remoteParticipant, remoteAudioTrackPublication);
			}
#pragma warning restore 0169

			IntPtr id_onAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
			/// <summary>
			/// Forwards a publish notification to the wrapped Java listener. The participant and
			/// the publication go across as JNI handles.
			/// </summary>
			public unsafe void OnAudioTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication)
			{
				if (id_onAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ == IntPtr.Zero)
					id_onAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackPublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteAudioTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_, __args);
			}
			/// <summary>
			/// Subscribed callbacks carry a third reference, the RemoteAudioTrack itself, so their
			/// marshal type is _JniMarshal_PPLLL_V.
			/// </summary>
			static Delegate cb_onAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_;
#pragma warning disable 0169
			static Delegate GetOnAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_Handler ()
			{
				if (cb_onAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ == null)
					cb_onAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_);
				return cb_onAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_;
			}

			/// <summary>
			/// Entry for onAudioTrackSubscribed with three borrowed argument references.
			/// </summary>
			static void n_OnAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteAudioTrackPublication, IntPtr native_remoteAudioTrack)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteAudioTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (native_remoteAudioTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				// The track gets its own wrapper. RemoteAudioTrack and RemoteAudioTrackPublication
				// wrap separate Java objects.
				var remoteAudioTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrack> (native_remoteAudioTrack, JniHandleOwnership.DoNotTransfer)!;
				__this.OnAudioTrackSubscribed (remoteParticipant, remoteAudioTrackPublication, remoteAudioTrack);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cache for the three-parameter subscribed callback.
			/// </summary>
			IntPtr id_onAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_;
			public unsafe void OnAudioTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.RemoteAudioTrack? remoteAudioTrack)
			{
				// The signature string lists all three parameter types. Dropping or reordering one
				// makes GetMethodID fail for this name at run time.
				if (id_onAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ == IntPtr.Zero)
					id_onAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackSubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;Lcom/twilio/video/RemoteAudioTrack;)V");
				// Three slots, filled in signature order. Java reads them by position, so the
				// order must match the string above.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteAudioTrackPublication);
				__args [2] = new JValue (remoteAudioTrack);
				JNIEnv.CallVoidMethod  (Handle, id_onAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_, __args);
			}
			/// <summary>
			/// Failure callbacks put a TwilioException where the subscribed callback puts the
			/// track.
			/// </summary>
			static Delegate cb_onAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_;
#pragma warning disable 0169
			static Delegate GetOnAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_Handler ()
			{
				if (cb_onAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_ == null)
					cb_onAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_);
				return cb_onAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_;
			}

			/// <summary>
			/// Entry for onAudioTrackSubscriptionFailed. The Java exception object arrives as an
			/// ordinary argument.
			/// </summary>
			static void n_OnAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteAudioTrackPublication, IntPtr native_twilioException)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteAudioTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (native_remoteAudioTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				// The exception is wrapped as an object, not thrown. Handlers read it from the
				// arguments rather than catching it.
				var twilioException = global::Java.Lang.Object.GetObject<global::LorlaRio.TwilioException> (native_twilioException, JniHandleOwnership.DoNotTransfer)!;
				__this.OnAudioTrackSubscriptionFailed (remoteParticipant, remoteAudioTrackPublication, twilioException);
			}
#pragma warning restore 0169

			IntPtr id_onAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_;
			/// <summary>
			/// Forwards a subscription failure to the wrapped Java listener, passing the exception
			/// as the third argument.
			/// </summary>
			public unsafe void OnAudioTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.TwilioException? twilioException)
			{
				if (id_onAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_ == IntPtr.Zero)
					id_onAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackSubscriptionFailed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;Lcom/twilio/video/TwilioException;)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteAudioTrackPublication);
				__args [2] = new JValue (twilioException);
				JNIEnv.CallVoidMethod  (Handle, id_onAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_, __args);
			}
			/// <summary>
			/// Delegate cache for onAudioTrackUnpublished, which has two references like the
			/// publish callback.
			/// </summary>
			static Delegate cb_onAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Handler ()
			{
				if (cb_onAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ == null)
					cb_onAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_);
				return cb_onAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
			}

			/// <summary>
			/// Entry for onAudioTrackUnpublished. It mirrors the published entry with a different
			/// target method.
			/// </summary>
			static void n_OnAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteAudioTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteAudioTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (native_remoteAudioTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnAudioTrackUnpublished (remoteParticipant, remoteAudioTrackPublication);
			}
#pragma warning restore 0169

			IntPtr id_onAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_;
			public unsafe void OnAudioTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication)
			{
				if (id_onAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ == IntPtr.Zero)
					id_onAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackUnpublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteAudioTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_, __args);
			}
			/// <summary>
			/// Delegate cache for onAudioTrackUnsubscribed, which has three references like the
			/// subscribed callback.
			/// </summary>
			static Delegate cb_onAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_;
#pragma warning disable 0169
			static Delegate GetOnAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_Handler ()
			{
				if (cb_onAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ == null)
					cb_onAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_);
				return cb_onAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_;
			}

			/// <summary>
			/// Entry for onAudioTrackUnsubscribed. The track argument is wrapped alongside the
			/// publication.
			/// </summary>
			static void n_OnAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteAudioTrackPublication, IntPtr native_remoteAudioTrack)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteAudioTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrackPublication> (native_remoteAudioTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				var remoteAudioTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteAudioTrack> (native_remoteAudioTrack, JniHandleOwnership.DoNotTransfer)!;
				__this.OnAudioTrackUnsubscribed (remoteParticipant, remoteAudioTrackPublication, remoteAudioTrack);
			}
#pragma warning restore 0169

			IntPtr id_onAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_;
			/// <summary>
			/// Forwards an unsubscribe to Java with participant, publication and track in signature
			/// order.
			/// </summary>
			public unsafe void OnAudioTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.RemoteAudioTrack? remoteAudioTrack)
			{
				if (id_onAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ == IntPtr.Zero)
					id_onAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_ = JNIEnv.GetMethodID (class_ref, "onAudioTrackUnsubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;Lcom/twilio/video/RemoteAudioTrack;)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteAudioTrackPublication);
				__args [2] = new JValue (remoteAudioTrack);
				JNIEnv.CallVoidMethod  (Handle, id_onAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_, __args);
			}
			/// <summary>
			/// The data track callbacks follow the audio set but have no enabled or disabled
			/// variants, which leaves five of them.
			/// </summary>
			static Delegate cb_onDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Handler ()
			{
				if (cb_onDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ == null)
					cb_onDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_);
				return cb_onDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_;
			}

			/// <summary>
			/// Entry for onDataTrackPublished. The publication is wrapped as
			/// RemoteDataTrackPublication.
			/// </summary>
			static void n_OnDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteDataTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteDataTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrackPublication> (native_remoteDataTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnDataTrackPublished (remoteParticipant, remoteDataTrackPublication);
			}
#pragma warning restore 0169

			IntPtr id_onDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_;
			/// <summary>
			/// Forwards a data publish to the wrapped Java listener.
			/// </summary>
			public unsafe void OnDataTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication)
			{
				if (id_onDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ == IntPtr.Zero)
					id_onDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onDataTrackPublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteDataTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_, __args);
			}
			/// <summary>
			/// Three-reference delegate for onDataTrackSubscribed. The third reference is the
			/// RemoteDataTrack.
			/// </summary>
			static Delegate cb_onDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_;
#pragma warning disable 0169
			static Delegate GetOnDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_Handler ()
			{
				if (cb_onDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ == null)
					cb_onDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_);
				return cb_onDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_;
			}

			/// <summary>
			/// Entry for onDataTrackSubscribed. All three arguments are borrowed for the duration
			/// of the call.
			/// </summary>
			static void n_OnDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteDataTrackPublication, IntPtr native_remoteDataTrack)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteDataTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrackPublication> (native_remoteDataTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				var remoteDataTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack> (native_remoteDataTrack, JniHandleOwnership.DoNotTransfer)!;
				__this.OnDataTrackSubscribed (remoteParticipant, remoteDataTrackPublication, remoteDataTrack);
			}
#pragma warning restore 0169

			IntPtr id_onDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_;
			/// <summary>
			/// Forwards a data subscription to Java. The method ID is looked up once per invoker.
			/// </summary>
			public unsafe void OnDataTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.RemoteDataTrack? remoteDataTrack)
			{
				if (id_onDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ == IntPtr.Zero)
					id_onDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ = JNIEnv.GetMethodID (class_ref, "onDataTrackSubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;Lcom/twilio/video/RemoteDataTrack;)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteDataTrackPublication);
				__args [2] = new JValue (remoteDataTrack);
				JNIEnv.CallVoidMethod  (Handle, id_onDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_, __args);
			}
			/// <summary>
			/// Delegate cache for onDataTrackSubscriptionFailed, whose third argument is a
			/// TwilioException.
			/// </summary>
			static Delegate cb_onDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_;
#pragma warning disable 0169
			static Delegate GetOnDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_Handler ()
			{
				if (cb_onDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_ == null)
					cb_onDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_);
				return cb_onDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_;
			}

			/// <summary>
			/// Entry for the data subscription failure. The exception is unwrapped like any other
			/// argument.
			/// </summary>
			static void n_OnDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteDataTrackPublication, IntPtr native_twilioException)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteDataTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrackPublication> (native_remoteDataTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				var twilioException = global::Java.Lang.Object.GetObject<global::LorlaRio.TwilioException> (native_twilioException, JniHandleOwnership.DoNotTransfer)!;
				__this.OnDataTrackSubscriptionFailed (remoteParticipant, remoteDataTrackPublication, twilioException);
			}
#pragma warning restore 0169

			IntPtr id_onDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_;
			/// <summary>
			/// Forwards a data subscription failure to the wrapped Java listener.
			/// </summary>
			public unsafe void OnDataTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.TwilioException? twilioException)
			{
				if (id_onDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_ == IntPtr.Zero)
					id_onDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_ = JNIEnv.GetMethodID (class_ref, "onDataTrackSubscriptionFailed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;Lcom/twilio/video/TwilioException;)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteDataTrackPublication);
				__args [2] = new JValue (twilioException);
				JNIEnv.CallVoidMethod  (Handle, id_onDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_, __args);
			}
			/// <summary>
			/// Delegate cache for onDataTrackUnpublished.
			/// </summary>
			static Delegate cb_onDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Handler ()
			{
				if (cb_onDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ == null)
					cb_onDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_);
				return cb_onDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_;
			}

			/// <summary>
			/// Entry for onDataTrackUnpublished, with two borrowed references.
			/// </summary>
			static void n_OnDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteDataTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteDataTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrackPublication> (native_remoteDataTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnDataTrackUnpublished (remoteParticipant, remoteDataTrackPublication);
			}
#pragma warning restore 0169

			IntPtr id_onDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_;
			public unsafe void OnDataTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication)
			{
				if (id_onDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ == IntPtr.Zero)
					id_onDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onDataTrackUnpublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteDataTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_, __args);
			}
			/// <summary>
			/// Delegate cache for onDataTrackUnsubscribed, with three references.
			/// </summary>
			static Delegate cb_onDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_;
#pragma warning disable 0169
			static Delegate GetOnDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_Handler ()
			{
				if (cb_onDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ == null)
					cb_onDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_);
				return cb_onDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_;
			}

			/// <summary>
			/// Entry for onDataTrackUnsubscribed. The data track is wrapped as RemoteDataTrack.
			/// </summary>
			static void n_OnDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteDataTrackPublication, IntPtr native_remoteDataTrack)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteDataTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrackPublication> (native_remoteDataTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				var remoteDataTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack> (native_remoteDataTrack, JniHandleOwnership.DoNotTransfer)!;
				__this.OnDataTrackUnsubscribed (remoteParticipant, remoteDataTrackPublication, remoteDataTrack);
			}
#pragma warning restore 0169

			IntPtr id_onDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_;
			/// <summary>
			/// Forwards a data unsubscribe to Java in signature order.
			/// </summary>
			public unsafe void OnDataTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.RemoteDataTrack? remoteDataTrack)
			{
				if (id_onDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ == IntPtr.Zero)
					id_onDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_ = JNIEnv.GetMethodID (class_ref, "onDataTrackUnsubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;Lcom/twilio/video/RemoteDataTrack;)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteDataTrackPublication);
				__args [2] = new JValue (remoteDataTrack);
				JNIEnv.CallVoidMethod  (Handle, id_onDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_, __args);
			}
			/// <summary>
			/// The only callback that is not about a track. Its second argument is the new
			/// NetworkQualityLevel object.
			/// </summary>
			static Delegate cb_onNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_;
#pragma warning disable 0169
			static Delegate GetOnNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_Handler ()
			{
				if (cb_onNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_ == null)
					cb_onNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_);
				return cb_onNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_;
			}

			/// <summary>
			/// Entry for onNetworkQualityLevelChanged, with two borrowed references.
			/// </summary>
			static void n_OnNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_networkQualityLevel)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				// The level arrives as a Java object and is wrapped, just as the
				// NetworkQualityLevel getter wraps its result.
				var networkQualityLevel = global::Java.Lang.Object.GetObject<global::LorlaRio.NetworkQualityLevel> (native_networkQualityLevel, JniHandleOwnership.DoNotTransfer)!;
				__this.OnNetworkQualityLevelChanged (remoteParticipant, networkQualityLevel);
			}
#pragma warning restore 0169

			IntPtr id_onNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_;
			/// <summary>
			/// Forwards a quality change to the wrapped Java listener.
			/// </summary>
			public unsafe void OnNetworkQualityLevelChanged (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.NetworkQualityLevel? networkQualityLevel)
			{
				if (id_onNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_ == IntPtr.Zero)
					id_onNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_ = JNIEnv.GetMethodID (class_ref, "onNetworkQualityLevelChanged", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/NetworkQualityLevel;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (networkQualityLevel);
				JNIEnv.CallVoidMethod  (Handle, id_onNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_, __args);
			}
			/// <summary>
			/// The video callbacks repeat the audio pattern, with RemoteVideoTrackPublication and
			/// RemoteVideoTrack in place of the audio types.
			/// </summary>
			static Delegate cb_onVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Handler ()
			{
				if (cb_onVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ == null)
					cb_onVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_);
				return cb_onVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
			}

			/// <summary>
			/// Entry for onVideoTrackDisabled. The publication is wrapped as
			/// RemoteVideoTrackPublication.
			/// </summary>
			static void n_OnVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteVideoTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrackPublication> (native_remoteVideoTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnVideoTrackDisabled (remoteParticipant, remoteVideoTrackPublication);
			}
#pragma warning restore 0169

			IntPtr id_onVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
			/// <summary>
			/// Forwards a video disable to Java. The ID is cached per invoker.
			/// </summary>
			public unsafe void OnVideoTrackDisabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication)
			{
				if (id_onVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ == IntPtr.Zero)
					id_onVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackDisabled", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteVideoTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_, __args);
			}
			/// <summary>
			/// Delegate cache for onVideoTrackEnabled.
			/// </summary>
			static Delegate cb_onVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Handler ()
			{
				if (cb_onVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ == null)
					cb_onVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_);
				return cb_onVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
			}

			/// <summary>
			/// Entry for onVideoTrackEnabled, with the same two-reference shape as the disabled
			/// entry.
			/// </summary>
			static void n_OnVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteVideoTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrackPublication> (native_remoteVideoTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnVideoTrackEnabled (remoteParticipant, remoteVideoTrackPublication);
			}
#pragma warning restore 0169

			IntPtr id_onVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
			public unsafe void OnVideoTrackEnabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication)
			{
				if (id_onVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ == IntPtr.Zero)
					id_onVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackEnabled", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteVideoTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_, __args);
			}
			/// <summary>
			/// Delegate cache for onVideoTrackPublished.
			/// </summary>
			static Delegate cb_onVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Handler ()
			{
				if (cb_onVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ == null)
					cb_onVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_);
				return cb_onVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
			}

			/// <summary>
			/// Entry for onVideoTrackPublished.
			/// </summary>
			static void n_OnVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteVideoTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrackPublication> (native_remoteVideoTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnVideoTrackPublished (remoteParticipant, remoteVideoTrackPublication);
			}
#pragma warning restore 0169

			IntPtr id_onVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
			public unsafe void OnVideoTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication)
			{
				if (id_onVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ == IntPtr.Zero)
					id_onVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackPublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteVideoTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_, __args);
			}
			/// <summary>
			/// Three-reference delegate for onVideoTrackSubscribed. The third reference is the
			/// RemoteVideoTrack.
			/// </summary>
			static Delegate cb_onVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_;
#pragma warning disable 0169
			static Delegate GetOnVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_Handler ()
			{
				if (cb_onVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ == null)
					cb_onVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_);
				return cb_onVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_;
			}

			/// <summary>
			/// Entry for onVideoTrackSubscribed. Track and publication are wrapped separately.
			/// </summary>
			static void n_OnVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteVideoTrackPublication, IntPtr native_remoteVideoTrack)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrackPublication> (native_remoteVideoTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrack> (native_remoteVideoTrack, JniHandleOwnership.DoNotTransfer)!;
				__this.OnVideoTrackSubscribed (remoteParticipant, remoteVideoTrackPublication, remoteVideoTrack);
			}
#pragma warning restore 0169

			IntPtr id_onVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_;
			/// <summary>
			/// Forwards a video subscription to Java with three handles.
			/// </summary>
			public unsafe void OnVideoTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.RemoteVideoTrack? remoteVideoTrack)
			{
				if (id_onVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ == IntPtr.Zero)
					id_onVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackSubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;Lcom/twilio/video/RemoteVideoTrack;)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteVideoTrackPublication);
				__args [2] = new JValue (remoteVideoTrack);
				JNIEnv.CallVoidMethod  (Handle, id_onVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_, __args);
			}
			/// <summary>
			/// Delegate cache for onVideoTrackSubscriptionFailed, whose third argument is the
			/// exception.
			/// </summary>
			static Delegate cb_onVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_;
#pragma warning disable 0169
			static Delegate GetOnVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_Handler ()
			{
				if (cb_onVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_ == null)
					cb_onVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_);
				return cb_onVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_;
			}

			/// <summary>
			/// Entry for the video subscription failure. The exception arrives as a wrapped
			/// argument.
			/// </summary>
			static void n_OnVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteVideoTrackPublication, IntPtr native_twilioException)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrackPublication> (native_remoteVideoTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				var twilioException = global::Java.Lang.Object.GetObject<global::LorlaRio.TwilioException> (native_twilioException, JniHandleOwnership.DoNotTransfer)!;
				__this.OnVideoTrackSubscriptionFailed (remoteParticipant, remoteVideoTrackPublication, twilioException);
			}
#pragma warning restore 0169

			IntPtr id_onVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_;
			/// <summary>
			/// Forwards a video subscription failure to the wrapped Java listener.
			/// </summary>
			public unsafe void OnVideoTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.TwilioException? twilioException)
			{
				if (id_onVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_ == IntPtr.Zero)
					id_onVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackSubscriptionFailed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;Lcom/twilio/video/TwilioException;)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteVideoTrackPublication);
				__args [2] = new JValue (twilioException);
				JNIEnv.CallVoidMethod  (Handle, id_onVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_, __args);
			}
			/// <summary>
			/// Delegate cache for onVideoTrackUnpublished.
			/// </summary>
			static Delegate cb_onVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
#pragma warning disable 0169
			static Delegate GetOnVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Handler ()
			{
				if (cb_onVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ == null)
					cb_onVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_);
				return cb_onVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
			}

			/// <summary>
			/// Entry for onVideoTrackUnpublished, with two borrowed references.
			/// </summary>
			static void n_OnVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteVideoTrackPublication)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrackPublication> (native_remoteVideoTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				__this.OnVideoTrackUnpublished (remoteParticipant, remoteVideoTrackPublication);
			}
#pragma warning restore 0169

			IntPtr id_onVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_;
			public unsafe void OnVideoTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication)
			{
				if (id_onVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ == IntPtr.Zero)
					id_onVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackUnpublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteVideoTrackPublication);
				JNIEnv.CallVoidMethod  (Handle, id_onVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_, __args);
			}
			/// <summary>
			/// Delegate cache for onVideoTrackUnsubscribed, the twentieth and last callback.
			/// </summary>
			static Delegate cb_onVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_;
#pragma warning disable 0169
			static Delegate GetOnVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_Handler ()
			{
				if (cb_onVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ == null)
					cb_onVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_);
				return cb_onVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_;
			}

			/// <summary>
			/// Entry for onVideoTrackUnsubscribed. The track is wrapped as RemoteVideoTrack.
			/// </summary>
			static void n_OnVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteParticipant, IntPtr native_remoteVideoTrackPublication, IntPtr native_remoteVideoTrack)
			{
				var __this = global::Java.Lang.Object.GetObject<RemoteParticipant.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var remoteParticipant = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteParticipant> (native_remoteParticipant, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrackPublication = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrackPublication> (native_remoteVideoTrackPublication, JniHandleOwnership.DoNotTransfer)!;
				var remoteVideoTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteVideoTrack> (native_remoteVideoTrack, JniHandleOwnership.DoNotTransfer)!;
				__this.OnVideoTrackUnsubscribed (remoteParticipant, remoteVideoTrackPublication, remoteVideoTrack);
			}
#pragma warning restore 0169

			IntPtr id_onVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_;
			/// <summary>
			/// Forwards a video unsubscribe to Java.
			/// </summary>
			public unsafe void OnVideoTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.RemoteVideoTrack? remoteVideoTrack)
			{
				if (id_onVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ == IntPtr.Zero)
					id_onVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_ = JNIEnv.GetMethodID (class_ref, "onVideoTrackUnsubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;Lcom/twilio/video/RemoteVideoTrack;)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (remoteParticipant);
				__args [1] = new JValue (remoteVideoTrackPublication);
				__args [2] = new JValue (remoteVideoTrack);
				// Virtual call on the wrapped Java object, the same as every other forwarding
				// method in this invoker.
				JNIEnv.CallVoidMethod  (Handle, id_onVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_, __args);
			}
		}

		/// <summary>
		/// Carries the two arguments of onAudioTrackDisabled to an EventHandler.
		/// IListenerImplementor creates one per callback, and the values cannot be changed
		/// afterwards because only getters are exposed.
		/// </summary>
		public class AudioTrackDisabledEventArgs : global::System.EventArgs
		{

			/// <summary>
			/// Stores both references as given, without null checks, so whatever the callback
			/// received reaches the handler unchanged.
			/// </summary>
			public AudioTrackDisabledEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteAudioTrackPublication = remoteAudioTrackPublication;
			}

			/// <summary>
			/// The participant the callback concerns. When the implementor was made by
			/// __CreateIListenerImplementor, the handler also receives a participant as sender.
			/// </summary>
			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication;
			public global::LorlaRio.RemoteAudioTrackPublication RemoteAudioTrackPublication {
				get { return remoteAudioTrackPublication; }
			}
		}

		/// <summary>
		/// Same two values as the disabled args. A separate type lets handlers for enabled and
		/// disabled be told apart by signature.
		/// </summary>
		public class AudioTrackEnabledEventArgs : global::System.EventArgs
		{

			public AudioTrackEnabledEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteAudioTrackPublication = remoteAudioTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication;
			public global::LorlaRio.RemoteAudioTrackPublication RemoteAudioTrackPublication {
				get { return remoteAudioTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onAudioTrackPublished: the participant and the publication, with no track
		/// yet.
		/// </summary>
		public class AudioTrackPublishedEventArgs : global::System.EventArgs
		{

			public AudioTrackPublishedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteAudioTrackPublication = remoteAudioTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication;
			public global::LorlaRio.RemoteAudioTrackPublication RemoteAudioTrackPublication {
				get { return remoteAudioTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onAudioTrackSubscribed. The third value is the RemoteAudioTrack that
		/// subscription produced.
		/// </summary>
		public class AudioTrackSubscribedEventArgs : global::System.EventArgs
		{

			public AudioTrackSubscribedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication, global::LorlaRio.RemoteAudioTrack remoteAudioTrack)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteAudioTrackPublication = remoteAudioTrackPublication;
				this.remoteAudioTrack = remoteAudioTrack;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication;
			public global::LorlaRio.RemoteAudioTrackPublication RemoteAudioTrackPublication {
				get { return remoteAudioTrackPublication; }
			}

			global::LorlaRio.RemoteAudioTrack remoteAudioTrack;
			public global::LorlaRio.RemoteAudioTrack RemoteAudioTrack {
				get { return remoteAudioTrack; }
			}
		}

		/// <summary>
		/// Arguments of onAudioTrackSubscriptionFailed. The exception is stored as data so a
		/// handler can inspect it.
		/// </summary>
		public class AudioTrackSubscriptionFailedEventArgs : global::System.EventArgs
		{

			public AudioTrackSubscriptionFailedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication, global::LorlaRio.TwilioException twilioException)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteAudioTrackPublication = remoteAudioTrackPublication;
				this.twilioException = twilioException;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication;
			public global::LorlaRio.RemoteAudioTrackPublication RemoteAudioTrackPublication {
				get { return remoteAudioTrackPublication; }
			}

			/// <summary>
			/// The wrapped Java exception, kept as a reference. Nothing here throws it.
			/// </summary>
			global::LorlaRio.TwilioException twilioException;
			public global::LorlaRio.TwilioException TwilioException {
				get { return twilioException; }
			}
		}

		/// <summary>
		/// Arguments of onAudioTrackUnpublished.
		/// </summary>
		public class AudioTrackUnpublishedEventArgs : global::System.EventArgs
		{

			public AudioTrackUnpublishedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteAudioTrackPublication = remoteAudioTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication;
			public global::LorlaRio.RemoteAudioTrackPublication RemoteAudioTrackPublication {
				get { return remoteAudioTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onAudioTrackUnsubscribed, including the track being dropped.
		/// </summary>
		public class AudioTrackUnsubscribedEventArgs : global::System.EventArgs
		{

			public AudioTrackUnsubscribedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication, global::LorlaRio.RemoteAudioTrack remoteAudioTrack)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteAudioTrackPublication = remoteAudioTrackPublication;
				this.remoteAudioTrack = remoteAudioTrack;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication;
			public global::LorlaRio.RemoteAudioTrackPublication RemoteAudioTrackPublication {
				get { return remoteAudioTrackPublication; }
			}

			global::LorlaRio.RemoteAudioTrack remoteAudioTrack;
			public global::LorlaRio.RemoteAudioTrack RemoteAudioTrack {
				get { return remoteAudioTrack; }
			}
		}

		/// <summary>
		/// Arguments of onDataTrackPublished.
		/// </summary>
		public class DataTrackPublishedEventArgs : global::System.EventArgs
		{

			public DataTrackPublishedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteDataTrackPublication = remoteDataTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication;
			public global::LorlaRio.RemoteDataTrackPublication RemoteDataTrackPublication {
				get { return remoteDataTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onDataTrackSubscribed. The third value is the RemoteDataTrack.
		/// </summary>
		public class DataTrackSubscribedEventArgs : global::System.EventArgs
		{

			public DataTrackSubscribedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication, global::LorlaRio.RemoteDataTrack remoteDataTrack)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteDataTrackPublication = remoteDataTrackPublication;
				this.remoteDataTrack = remoteDataTrack;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication;
			public global::LorlaRio.RemoteDataTrackPublication RemoteDataTrackPublication {
				get { return remoteDataTrackPublication; }
			}

			global::LorlaRio.RemoteDataTrack remoteDataTrack;
			public global::LorlaRio.RemoteDataTrack RemoteDataTrack {
				get { return remoteDataTrack; }
			}
		}

		/// <summary>
		/// Arguments of onDataTrackSubscriptionFailed, with the exception in place of a track.
		/// </summary>
		public class DataTrackSubscriptionFailedEventArgs : global::System.EventArgs
		{

			public DataTrackSubscriptionFailedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication, global::LorlaRio.TwilioException twilioException)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteDataTrackPublication = remoteDataTrackPublication;
				this.twilioException = twilioException;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication;
			public global::LorlaRio.RemoteDataTrackPublication RemoteDataTrackPublication {
				get { return remoteDataTrackPublication; }
			}

			global::LorlaRio.TwilioException twilioException;
			public global::LorlaRio.TwilioException TwilioException {
				get { return twilioException; }
			}
		}

		/// <summary>
		/// Arguments of onDataTrackUnpublished.
		/// </summary>
		public class DataTrackUnpublishedEventArgs : global::System.EventArgs
		{

			public DataTrackUnpublishedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteDataTrackPublication = remoteDataTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication;
			public global::LorlaRio.RemoteDataTrackPublication RemoteDataTrackPublication {
				get { return remoteDataTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onDataTrackUnsubscribed.
		/// </summary>
		public class DataTrackUnsubscribedEventArgs : global::System.EventArgs
		{

			public DataTrackUnsubscribedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication, global::LorlaRio.RemoteDataTrack remoteDataTrack)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteDataTrackPublication = remoteDataTrackPublication;
				this.remoteDataTrack = remoteDataTrack;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteDataTrackPublication remoteDataTrackPublication;
			public global::LorlaRio.RemoteDataTrackPublication RemoteDataTrackPublication {
				get { return remoteDataTrackPublication; }
			}

			global::LorlaRio.RemoteDataTrack remoteDataTrack;
			public global::LorlaRio.RemoteDataTrack RemoteDataTrack {
				get { return remoteDataTrack; }
			}
		}

		/// <summary>
		/// Arguments of onNetworkQualityLevelChanged: the participant and its new level object.
		/// </summary>
		public class NetworkQualityLevelChangedEventArgs : global::System.EventArgs
		{

			public NetworkQualityLevelChangedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.NetworkQualityLevel networkQualityLevel)
			{
				this.remoteParticipant = remoteParticipant;
				this.networkQualityLevel = networkQualityLevel;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.NetworkQualityLevel networkQualityLevel;
			public global::LorlaRio.NetworkQualityLevel NetworkQualityLevel {
				get { return networkQualityLevel; }
			}
		}

		/// <summary>
		/// Arguments of onVideoTrackDisabled.
		/// </summary>
		public class VideoTrackDisabledEventArgs : global::System.EventArgs
		{

			public VideoTrackDisabledEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteVideoTrackPublication = remoteVideoTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication;
			public global::LorlaRio.RemoteVideoTrackPublication RemoteVideoTrackPublication {
				get { return remoteVideoTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onVideoTrackEnabled.
		/// </summary>
		public class VideoTrackEnabledEventArgs : global::System.EventArgs
		{

			public VideoTrackEnabledEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteVideoTrackPublication = remoteVideoTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication;
			public global::LorlaRio.RemoteVideoTrackPublication RemoteVideoTrackPublication {
				get { return remoteVideoTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onVideoTrackPublished.
		/// </summary>
		public class VideoTrackPublishedEventArgs : global::System.EventArgs
		{

			public VideoTrackPublishedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteVideoTrackPublication = remoteVideoTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication;
			public global::LorlaRio.RemoteVideoTrackPublication RemoteVideoTrackPublication {
				get { return remoteVideoTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onVideoTrackSubscribed, with the RemoteVideoTrack as third value.
		/// </summary>
		public class VideoTrackSubscribedEventArgs : global::System.EventArgs
		{

			public VideoTrackSubscribedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication, global::LorlaRio.RemoteVideoTrack remoteVideoTrack)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteVideoTrackPublication = remoteVideoTrackPublication;
				this.remoteVideoTrack = remoteVideoTrack;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication;
			public global::LorlaRio.RemoteVideoTrackPublication RemoteVideoTrackPublication {
				get { return remoteVideoTrackPublication; }
			}

			global::LorlaRio.RemoteVideoTrack remoteVideoTrack;
			public global::LorlaRio.RemoteVideoTrack RemoteVideoTrack {
				get { return remoteVideoTrack; }
			}
		}

		/// <summary>
		/// Arguments of onVideoTrackSubscriptionFailed, carrying the exception.
		/// </summary>
		public class VideoTrackSubscriptionFailedEventArgs : global::System.EventArgs
		{

			public VideoTrackSubscriptionFailedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication, global::LorlaRio.TwilioException twilioException)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteVideoTrackPublication = remoteVideoTrackPublication;
				this.twilioException = twilioException;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication;
			public global::LorlaRio.RemoteVideoTrackPublication RemoteVideoTrackPublication {
				get { return remoteVideoTrackPublication; }
			}

			global::LorlaRio.TwilioException twilioException;
			public global::LorlaRio.TwilioException TwilioException {
				get { return twilioException; }
			}
		}

		/// <summary>
		/// Arguments of onVideoTrackUnpublished.
		/// </summary>
		public class VideoTrackUnpublishedEventArgs : global::System.EventArgs
		{

			public VideoTrackUnpublishedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteVideoTrackPublication = remoteVideoTrackPublication;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication;
			public global::LorlaRio.RemoteVideoTrackPublication RemoteVideoTrackPublication {
				get { return remoteVideoTrackPublication; }
			}
		}

		/// <summary>
		/// Arguments of onVideoTrackUnsubscribed, the last of the twenty argument types.
		/// </summary>
		public class VideoTrackUnsubscribedEventArgs : global::System.EventArgs
		{

			public VideoTrackUnsubscribedEventArgs (global::LorlaRio.RemoteParticipant remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication, global::LorlaRio.RemoteVideoTrack remoteVideoTrack)
			{
				this.remoteParticipant = remoteParticipant;
				this.remoteVideoTrackPublication = remoteVideoTrackPublication;
				this.remoteVideoTrack = remoteVideoTrack;
			}

			global::LorlaRio.RemoteParticipant remoteParticipant;
			public global::LorlaRio.RemoteParticipant RemoteParticipant {
				get { return remoteParticipant; }
			}

			global::LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication;
			public global::LorlaRio.RemoteVideoTrackPublication RemoteVideoTrackPublication {
				get { return remoteVideoTrackPublication; }
			}

			global::LorlaRio.RemoteVideoTrack remoteVideoTrack;
			public global::LorlaRio.RemoteVideoTrack RemoteVideoTrack {
				get { return remoteVideoTrack; }
			}
		}

		/// <summary>
		/// Registers this class under the mono/... Java name. Java sees an object of that class as
		/// a Listener, and its callbacks reach the On* methods below. The constructor creates the
		/// Java object by that name with its ()V constructor.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/twilio/video/RemoteParticipant_ListenerImplementor")]
		internal sealed class IListenerImplementor : global::Java.Lang.Object, IListener {

			/// <summary>
			/// Passed as sender to every handler. It is set once in the constructor, and when
			/// __CreateIListenerImplementor builds the object it is the creating participant.
			/// </summary>
			object sender;

			/// <summary>
			/// StartCreateInstance allocates the Java object and returns a local reference, which
			/// base takes over through TransferLocalRef. FinishCreateInstance then runs the ()V
			/// constructor on that handle. Splitting the steps lets base bind this wrapper to the
			/// handle before the Java constructor runs.
			/// </summary>
			public IListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/twilio/video/RemoteParticipant_ListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// The signature must be the same ()V given to StartCreateInstance. The cast to
				// Java.Lang.Object reaches the Handle that base just set.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				// Set after the Java object exists. No handler can run before this point because
				// all handler fields start null.
				this.sender = sender;
			}

#pragma warning disable 0649
			/// <summary>
			/// One public delegate field per Listener callback, twenty in all. They are plain
			/// fields, not events, so code combines handlers with += directly. A null field means
			/// that callback is ignored.
			/// </summary>
			public EventHandler<AudioTrackDisabledEventArgs>? OnAudioTrackDisabledHandler;
			public EventHandler<AudioTrackEnabledEventArgs>? OnAudioTrackEnabledHandler;
			public EventHandler<AudioTrackPublishedEventArgs>? OnAudioTrackPublishedHandler;
			public EventHandler<AudioTrackSubscribedEventArgs>? OnAudioTrackSubscribedHandler;
			public EventHandler<AudioTrackSubscriptionFailedEventArgs>? OnAudioTrackSubscriptionFailedHandler;
			public EventHandler<AudioTrackUnpublishedEventArgs>? OnAudioTrackUnpublishedHandler;
			public EventHandler<AudioTrackUnsubscribedEventArgs>? OnAudioTrackUnsubscribedHandler;
			public EventHandler<DataTrackPublishedEventArgs>? OnDataTrackPublishedHandler;
			public EventHandler<DataTrackSubscribedEventArgs>? OnDataTrackSubscribedHandler;
			public EventHandler<DataTrackSubscriptionFailedEventArgs>? OnDataTrackSubscriptionFailedHandler;
			public EventHandler<DataTrackUnpublishedEventArgs>? OnDataTrackUnpublishedHandler;
			public EventHandler<DataTrackUnsubscribedEventArgs>? OnDataTrackUnsubscribedHandler;
			public EventHandler<NetworkQualityLevelChangedEventArgs>? OnNetworkQualityLevelChangedHandler;
			public EventHandler<VideoTrackDisabledEventArgs>? OnVideoTrackDisabledHandler;
			public EventHandler<VideoTrackEnabledEventArgs>? OnVideoTrackEnabledHandler;
			public EventHandler<VideoTrackPublishedEventArgs>? OnVideoTrackPublishedHandler;
			public EventHandler<VideoTrackSubscribedEventArgs>? OnVideoTrackSubscribedHandler;
			public EventHandler<VideoTrackSubscriptionFailedEventArgs>? OnVideoTrackSubscriptionFailedHandler;
			public EventHandler<VideoTrackUnpublishedEventArgs>? OnVideoTrackUnpublishedHandler;
			public EventHandler<VideoTrackUnsubscribedEventArgs>? OnVideoTrackUnsubscribedHandler;
#pragma warning restore 0649

			/// <summary>
			/// Each callback method raises only its own handler and builds a fresh EventArgs from
			/// the Java arguments. Java sees a void method, so nothing a handler does is reported
			/// back except an exception.
			/// </summary>
			public void OnAudioTrackDisabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication)
			{
				// Copying the field to a local first means that a handler removed by another
				// thread between the null check and the call cannot cause a
				// NullReferenceException.
				var __h = OnAudioTrackDisabledHandler;
				// With no handler attached the method returns without allocating an EventArgs, so
				// unused callbacks cost almost nothing.
				if (__h != null)
					__h (sender, new AudioTrackDisabledEventArgs (remoteParticipant, remoteAudioTrackPublication));
			}

			public void OnAudioTrackEnabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication)
			{
				var __h = OnAudioTrackEnabledHandler;
				if (__h != null)
					__h (sender, new AudioTrackEnabledEventArgs (remoteParticipant, remoteAudioTrackPublication));
			}

			public void OnAudioTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication)
			{
				var __h = OnAudioTrackPublishedHandler;
				if (__h != null)
					__h (sender, new AudioTrackPublishedEventArgs (remoteParticipant, remoteAudioTrackPublication));
			}

			/// <summary>
			/// Subscribed callbacks pass the track through to the args object along with
			/// participant and publication.
			/// </summary>
			public void OnAudioTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.RemoteAudioTrack? remoteAudioTrack)
			{
				var __h = OnAudioTrackSubscribedHandler;
				if (__h != null)
					__h (sender, new AudioTrackSubscribedEventArgs (remoteParticipant, remoteAudioTrackPublication, remoteAudioTrack));
			}

			/// <summary>
			/// The exception reaches the handler inside the args object. A handler that ignores it
			/// loses the failure silently.
			/// </summary>
			public void OnAudioTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.TwilioException? twilioException)
			{
				var __h = OnAudioTrackSubscriptionFailedHandler;
				if (__h != null)
					__h (sender, new AudioTrackSubscriptionFailedEventArgs (remoteParticipant, remoteAudioTrackPublication, twilioException));
			}

			public void OnAudioTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication)
			{
				var __h = OnAudioTrackUnpublishedHandler;
				if (__h != null)
					__h (sender, new AudioTrackUnpublishedEventArgs (remoteParticipant, remoteAudioTrackPublication));
			}

			public void OnAudioTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.RemoteAudioTrack? remoteAudioTrack)
			{
				var __h = OnAudioTrackUnsubscribedHandler;
				if (__h != null)
					__h (sender, new AudioTrackUnsubscribedEventArgs (remoteParticipant, remoteAudioTrackPublication, remoteAudioTrack));
			}

			/// <summary>
			/// Data callbacks dispatch the same way as the audio ones. Each uses its own handler
			/// field.
			/// </summary>
			public void OnDataTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication)
			{
				var __h = OnDataTrackPublishedHandler;
				if (__h != null)
					__h (sender, new DataTrackPublishedEventArgs (remoteParticipant, remoteDataTrackPublication));
			}

			public void OnDataTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.RemoteDataTrack? remoteDataTrack)
			{
				var __h = OnDataTrackSubscribedHandler;
				if (__h != null)
					__h (sender, new DataTrackSubscribedEventArgs (remoteParticipant, remoteDataTrackPublication, remoteDataTrack));
			}

			public void OnDataTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.TwilioException? twilioException)
			{
				var __h = OnDataTrackSubscriptionFailedHandler;
				if (__h != null)
					__h (sender, new DataTrackSubscriptionFailedEventArgs (remoteParticipant, remoteDataTrackPublication, twilioException));
			}

			public void OnDataTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication)
			{
				var __h = OnDataTrackUnpublishedHandler;
				if (__h != null)
					__h (sender, new DataTrackUnpublishedEventArgs (remoteParticipant, remoteDataTrackPublication));
			}

			public void OnDataTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.RemoteDataTrack? remoteDataTrack)
			{
				var __h = OnDataTrackUnsubscribedHandler;
				if (__h != null)
					__h (sender, new DataTrackUnsubscribedEventArgs (remoteParticipant, remoteDataTrackPublication, remoteDataTrack));
			}

			/// <summary>
			/// The quality change is delivered with the participant and the new level.
			/// </summary>
			public void OnNetworkQualityLevelChanged (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.NetworkQualityLevel? networkQualityLevel)
			{
				var __h = OnNetworkQualityLevelChangedHandler;
				if (__h != null)
					__h (sender, new NetworkQualityLevelChangedEventArgs (remoteParticipant, networkQualityLevel));
			}

			public void OnVideoTrackDisabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication)
			{
				var __h = OnVideoTrackDisabledHandler;
				if (__h != null)
					__h (sender, new VideoTrackDisabledEventArgs (remoteParticipant, remoteVideoTrackPublication));
			}

			public void OnVideoTrackEnabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication)
			{
				var __h = OnVideoTrackEnabledHandler;
				if (__h != null)
					__h (sender, new VideoTrackEnabledEventArgs (remoteParticipant, remoteVideoTrackPublication));
			}

			public void OnVideoTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication)
			{
				var __h = OnVideoTrackPublishedHandler;
				if (__h != null)
					__h (sender, new VideoTrackPublishedEventArgs (remoteParticipant, remoteVideoTrackPublication));
			}

			/// <summary>
			/// Video subscribed dispatch, carrying the RemoteVideoTrack.
			/// </summary>
			public void OnVideoTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.RemoteVideoTrack? remoteVideoTrack)
			{
				var __h = OnVideoTrackSubscribedHandler;
				if (__h != null)
					__h (sender, new VideoTrackSubscribedEventArgs (remoteParticipant, remoteVideoTrackPublication, remoteVideoTrack));
			}

			public void OnVideoTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.TwilioException? twilioException)
			{
				var __h = OnVideoTrackSubscriptionFailedHandler;
				if (__h != null)
					__h (sender, new VideoTrackSubscriptionFailedEventArgs (remoteParticipant, remoteVideoTrackPublication, twilioException));
			}

			public void OnVideoTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication)
			{
				var __h = OnVideoTrackUnpublishedHandler;
				if (__h != null)
					__h (sender, new VideoTrackUnpublishedEventArgs (remoteParticipant, remoteVideoTrackPublication));
			}

			/// <summary>
			/// Last dispatch method. Like the rest, it reads one field and raises it with sender.
			/// </summary>
			public void OnVideoTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.RemoteVideoTrack? remoteVideoTrack)
			{
				var __h = OnVideoTrackUnsubscribedHandler;
				if (__h != null)
					__h (sender, new VideoTrackUnsubscribedEventArgs (remoteParticipant, remoteVideoTrackPublication, remoteVideoTrack));
			}

			/// <summary>
			/// True only when all twenty handler fields are null, meaning no subscriber remains for
			/// any callback. A new callback field must be added to this chain as well, or this
			/// reports empty while that handler is still attached.
			/// </summary>
			internal static bool __IsEmpty (IListenerImplementor value)
			{
				return value.OnAudioTrackDisabledHandler == null && value.OnAudioTrackEnabledHandler == null && value.OnAudioTrackPublishedHandler == null && value.OnAudioTrackSubscribedHandler == null && value.OnAudioTrackSubscriptionFailedHandler == null && value.OnAudioTrackUnpublishedHandler == null && value.OnAudioTrackUnsubscribedHandler == null && value.OnDataTrackPublishedHandler == null && value.OnDataTrackSubscribedHandler == null && value.OnDataTrackSubscriptionFailedHandler == null && value.OnDataTrackUnpublishedHandler == null && value.OnDataTrackUnsubscribedHandler == null && value.OnNetworkQualityLevelChangedHandler == null && value.OnVideoTrackDisabledHandler == null && value.OnVideoTrackEnabledHandler == null && value.OnVideoTrackPublishedHandler == null && value.OnVideoTrackSubscribedHandler == null && value.OnVideoTrackSubscriptionFailedHandler == null && value.OnVideoTrackUnpublishedHandler == null && value.OnVideoTrackUnsubscribedHandler == null;
			}

		}
		/// <summary>
		/// This Register names IListenerInvoker as the wrapper type. When Java hands over a
		/// Listener object with no managed peer, the runtime creates an IListenerInvoker for it.
		/// Extending IJavaObject, IDisposable and IJavaPeerable makes every implementation a
		/// Java-bound object, and SetListener further casts it to Java.Lang.Object.
		/// </summary>
		[global::Android.Runtime.Register ("com/twilio/video/RemoteParticipant$Listener", "", "LorlaRio.RemoteParticipant/IListenerInvoker")]
		public interface IListener : IJavaObject, IDisposable, IJavaPeerable {

			/// <summary>
			/// The connector after the colon names the handler method on IListenerInvoker in the
			/// LorlaRio.Android assembly. A managed class implementing IListener gets its
			/// native entry point for onAudioTrackDisabled from there. A rename on either side
			/// compiles but fails when the listener is registered with Java.
			/// </summary>
			[global::Android.Runtime.Register ("onAudioTrackDisabled", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;)V", "GetOnAudioTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackDisabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication);

			/// <summary>
			/// Enabled and Disabled take the same arguments as Published and Unpublished: the
			/// participant and the publication, with no track.
			/// </summary>
			[global::Android.Runtime.Register ("onAudioTrackEnabled", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;)V", "GetOnAudioTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackEnabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication);

			/// <summary>
			/// Published reaches a listener before any subscribed callback can carry the matching
			/// track.
			/// </summary>
			[global::Android.Runtime.Register ("onAudioTrackPublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;)V", "GetOnAudioTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication);

			/// <summary>
			/// Three-parameter member. Its connector points at the PPLLL_V handler on the invoker,
			/// and the signature's third type is RemoteAudioTrack.
			/// </summary>
			[global::Android.Runtime.Register ("onAudioTrackSubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;Lcom/twilio/video/RemoteAudioTrack;)V", "GetOnAudioTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.RemoteAudioTrack? remoteAudioTrack);

			/// <summary>
			/// The third parameter is the exception object. The Java signature names it as a plain
			/// class parameter.
			/// </summary>
			[global::Android.Runtime.Register ("onAudioTrackSubscriptionFailed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;Lcom/twilio/video/TwilioException;)V", "GetOnAudioTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_TwilioException_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.TwilioException? twilioException);

			[global::Android.Runtime.Register ("onAudioTrackUnpublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;)V", "GetOnAudioTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication);

			[global::Android.Runtime.Register ("onAudioTrackUnsubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteAudioTrackPublication;Lcom/twilio/video/RemoteAudioTrack;)V", "GetOnAudioTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteAudioTrackPublication_Lcom_lorlario_RemoteAudioTrack_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnAudioTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteAudioTrackPublication? remoteAudioTrackPublication, global::LorlaRio.RemoteAudioTrack? remoteAudioTrack);

			/// <summary>
			/// Data track members have no enabled or disabled pair, so this interface declares five
			/// data methods against seven each for audio and video.
			/// </summary>
			[global::Android.Runtime.Register ("onDataTrackPublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;)V", "GetOnDataTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnDataTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication);

			[global::Android.Runtime.Register ("onDataTrackSubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;Lcom/twilio/video/RemoteDataTrack;)V", "GetOnDataTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnDataTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.RemoteDataTrack? remoteDataTrack);

			[global::Android.Runtime.Register ("onDataTrackSubscriptionFailed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;Lcom/twilio/video/TwilioException;)V", "GetOnDataTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_TwilioException_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnDataTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.TwilioException? twilioException);

			[global::Android.Runtime.Register ("onDataTrackUnpublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;)V", "GetOnDataTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnDataTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication);

			[global::Android.Runtime.Register ("onDataTrackUnsubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteDataTrackPublication;Lcom/twilio/video/RemoteDataTrack;)V", "GetOnDataTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteDataTrackPublication_Lcom_lorlario_RemoteDataTrack_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnDataTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteDataTrackPublication? remoteDataTrackPublication, global::LorlaRio.RemoteDataTrack? remoteDataTrack);

			/// <summary>
			/// The only member whose second parameter is not a publication. It takes the
			/// NetworkQualityLevel object.
			/// </summary>
			[global::Android.Runtime.Register ("onNetworkQualityLevelChanged", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/NetworkQualityLevel;)V", "GetOnNetworkQualityLevelChanged_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_NetworkQualityLevel_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnNetworkQualityLevelChanged (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.NetworkQualityLevel? networkQualityLevel);

			[global::Android.Runtime.Register ("onVideoTrackDisabled", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;)V", "GetOnVideoTrackDisabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackDisabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication);

			[global::Android.Runtime.Register ("onVideoTrackEnabled", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;)V", "GetOnVideoTrackEnabled_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackEnabled (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication);

			[global::Android.Runtime.Register ("onVideoTrackPublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;)V", "GetOnVideoTrackPublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackPublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication);

			/// <summary>
			/// Video subscribed member. Its connector, like the others, names a handler on
			/// IListenerInvoker in the LorlaRio.Android assembly.
			/// </summary>
			[global::Android.Runtime.Register ("onVideoTrackSubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;Lcom/twilio/video/RemoteVideoTrack;)V", "GetOnVideoTrackSubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackSubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.RemoteVideoTrack? remoteVideoTrack);

			[global::Android.Runtime.Register ("onVideoTrackSubscriptionFailed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;Lcom/twilio/video/TwilioException;)V", "GetOnVideoTrackSubscriptionFailed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_TwilioException_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackSubscriptionFailed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.TwilioException? twilioException);

			[global::Android.Runtime.Register ("onVideoTrackUnpublished", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;)V", "GetOnVideoTrackUnpublished_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackUnpublished (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication);

			/// <summary>
			/// Last of the twenty members. The interface declares no default bodies, so an
			/// implementing class must provide every method, even ones it ignores.
			/// </summary>
			[global::Android.Runtime.Register ("onVideoTrackUnsubscribed", "(Lcom/twilio/video/RemoteParticipant;Lcom/twilio/video/RemoteVideoTrackPublication;Lcom/twilio/video/RemoteVideoTrack;)V", "GetOnVideoTrackUnsubscribed_Lcom_lorlario_RemoteParticipant_Lcom_lorlario_RemoteVideoTrackPublication_Lcom_lorlario_RemoteVideoTrack_Handler:LorlaRio.RemoteParticipant/IListenerInvoker, LorlaRio.Android")]
			void OnVideoTrackUnsubscribed (global::LorlaRio.RemoteParticipant? remoteParticipant, global::LorlaRio.RemoteVideoTrackPublication? remoteVideoTrackPublication, global::LorlaRio.RemoteVideoTrack? remoteVideoTrack);

		}
	}
}
