/*
 * Wraps a Java data track so managed code can read its sid and set a listener for incoming
 * messages. The nested IListener mirrors the Java listener's two onMessage overloads, told apart
 * by a String or ByteBuffer second argument, as OnMessage1 and OnMessage2. Calls cross in both
 * directions: IListenerInvoker wraps a listener written in Java and forwards managed calls to it
 * over JNI, while its static n_OnMessage methods take calls from Java and pass them to a managed
 * listener. IListenerImplementor is one such managed listener with its own Java peer, which raises
 * OnMessage1Handler or OnMessage2Handler with Message1EventArgs or Message2EventArgs.
 */
using System;
using System.Linq;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio
{
	/// <summary>
	/// <para>A data track received from a remote participant.</para>
	/// </summary>
	/// <remarks>
	/// <para>A data track received from a remote participant.</para>
	/// </remarks>
	[global::Android.Runtime.Register ("com/twilio/video/RemoteDataTrack", DoNotGenerateAcw=true)]
	public class RemoteDataTrack : global::LorlaRio.DataTrack {
		/// <summary>
		/// Lookup table for the track class; Sid and SetListener resolve their Java methods through
		/// it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteDataTrack", typeof (RemoteDataTrack));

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
		/// Wraps an existing Java track; transfer decides whether this wrapper takes over the
		/// reference.
		/// </summary>
		protected RemoteDataTrack (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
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
		/// Java-to-managed entry for getSid: reads the virtual Sid on the managed peer and returns
		/// it as a new Java string.
		/// </summary>
		static IntPtr n_GetSid (IntPtr jnienv, IntPtr native__this)
		{
			global::LorlaRio.RemoteDataTrack __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Sid);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteDataTrack']/method[@name='getSid' and count(parameter)=0]"
		public virtual unsafe string Sid {
			[Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")]
			get {
				const string __id = "getSid.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Copies the Java string into managed memory and releases the local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_setListener_Lcom_lorlario_RemoteDataTrack_Listener_;
#pragma warning disable 0169
		static Delegate GetSetListener_Lcom_lorlario_RemoteDataTrack_Listener_Handler ()
		{
			if (cb_setListener_Lcom_lorlario_RemoteDataTrack_Listener_ == null)
				cb_setListener_Lcom_lorlario_RemoteDataTrack_Listener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetListener_Lcom_lorlario_RemoteDataTrack_Listener_);
			return cb_setListener_Lcom_lorlario_RemoteDataTrack_Listener_;
		}

		/// <summary>
		/// Java-to-managed entry for setListener: both the track and the listener are wrapped
		/// without taking ownership, since Java holds these references for the call, and the
		/// virtual SetListener runs so a managed override sees it.
		/// </summary>
		static void n_SetListener_Lcom_lorlario_RemoteDataTrack_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::LorlaRio.RemoteDataTrack __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::LorlaRio.RemoteDataTrack.IListener listener = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack.IListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteDataTrack']/method[@name='setListener' and count(parameter)=1 and parameter[1][@type='com.twilio.video.RemoteDataTrack.Listener']]"
		[Register ("setListener", "(Lcom/twilio/video/RemoteDataTrack$Listener;)V", "GetSetListener_Lcom_lorlario_RemoteDataTrack_Listener_Handler")]
		public virtual unsafe void SetListener (global::LorlaRio.RemoteDataTrack.IListener listener)
		{
			const string __id = "setListener.(Lcom/twilio/video/RemoteDataTrack$Listener;)V";
			try {
				// One argument slot on the stack, valid only for this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener goes to Java as a null reference; otherwise its Java handle is
				// passed, and the cast throws InvalidCastException if the implementation is not a
				// Java.Lang.Object.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener reachable until the Java call returns, since only its raw
				// handle was passed and the wrapper could otherwise be collected mid-call.
				global::System.GC.KeepAlive (listener);
			}
		}

		/// <summary>
		/// Makes an implementor whose handlers will receive this track as sender.
		/// </summary>
		private IListenerImplementor __CreateIListenerImplementor ()
		{
			return new IListenerImplementor (this);
		}
		/// <summary>
		/// <para>A listener for receiving notifications regarding changes to a <c><see cref="LorlaRio.RemoteDataTrack" /></c>.</para>
		/// </summary>
		/// <remarks>
		/// <para>A listener for receiving notifications regarding changes to a <c><see cref="LorlaRio.RemoteDataTrack" /></c>.</para>
		/// </remarks>
		[global::Android.Runtime.Register ("com/twilio/video/RemoteDataTrack$Listener", DoNotGenerateAcw=true)]
		internal class IListenerInvoker : global::Java.Lang.Object, IListener {
			static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/RemoteDataTrack$Listener", typeof (IListenerInvoker));

			/// <summary>
			/// Per-instance global reference to the runtime class of the wrapped object, not the
			/// interface; method ids below are looked up against it, and Dispose releases it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Class of the listener interface itself, used only to check instances in Validate.
			/// </summary>
			static IntPtr java_class_ref {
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
				// Reports the object's own class rather than the interface class.
				get { return class_ref; }
			}

			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Converts a Java handle to IListener through the runtime, with transfer deciding
			/// reference ownership.
			/// </summary>
			public static IListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor takes the handle, so an object that does not
			/// implement the Java listener interface is rejected with an InvalidCastException
			/// naming its class, before any wrapper exists.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref)) {
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.twilio.video.RemoteDataTrack.Listener"));
				}
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference and zeroes the field, so a repeated Dispose skips
			/// the delete; the base then releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that dies with the current JNI frame;
				// it is promoted to a global one kept for the instance, and the local one is freed
				// at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Connector named in the interface's Register attribute; builds the delegate for the
			/// String overload on first use, shaped as four pointers in and no result.
			/// </summary>
			static Delegate GetOnMessage1_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_Handler ()
			{
				if (cb_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_ == null)
					cb_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnMessage1_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_);
				return cb_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed entry for the String overload: the arguments belong to Java for this
			/// call, so they are wrapped with DoNotTransfer, and the message is copied into a
			/// managed string before OnMessage1 runs.
			/// </summary>
			static void n_OnMessage1_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteDataTrack, IntPtr native_message)
			{
				global::LorlaRio.RemoteDataTrack.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.RemoteDataTrack remoteDataTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack> (native_remoteDataTrack, JniHandleOwnership.DoNotTransfer);
				string message = JNIEnv.GetString (native_message, JniHandleOwnership.DoNotTransfer);
				__this.OnMessage1 (remoteDataTrack, message);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method id cached per instance on first call; zero means not yet looked up.
			/// </summary>
			IntPtr id_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_;
			public unsafe void OnMessage1 (global::LorlaRio.RemoteDataTrack remoteDataTrack, string message)
			{
				if (id_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_ == IntPtr.Zero)
					id_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onMessage", "(Lcom/twilio/video/RemoteDataTrack;Ljava/lang/String;)V");
				// Local Java copy of the message, freed after the call; a managed string cannot be
				// passed to JNI directly.
				IntPtr native_message = JNIEnv.NewString (message);
				JValue* __args = stackalloc JValue [2];
				// A null track is sent as a null reference.
				__args [0] = new JValue (remoteDataTrack == null ? IntPtr.Zero : ((global::Java.Lang.Object) remoteDataTrack).Handle);
				__args [1] = new JValue (native_message);
				JNIEnv.CallVoidMethod (Handle, id_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_, __args);
				// Without this the local reference would stay until control returns to Java, and
				// repeated calls could fill the local-reference table.
				JNIEnv.DeleteLocalRef (native_message);
			}

			static Delegate cb_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_;
#pragma warning disable 0169
			static Delegate GetOnMessage2_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_Handler ()
			{
				if (cb_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_ == null)
					cb_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnMessage2_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_);
				return cb_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_;
			}

			/// <summary>
			/// ByteBuffer counterpart of the entry above; the buffer is wrapped around Java's
			/// object, not copied, so the handler sees the same buffer Java passed.
			/// </summary>
			static void n_OnMessage2_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_remoteDataTrack, IntPtr native_messageBuffer)
			{
				global::LorlaRio.RemoteDataTrack.IListener __this = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::LorlaRio.RemoteDataTrack remoteDataTrack = global::Java.Lang.Object.GetObject<global::LorlaRio.RemoteDataTrack> (native_remoteDataTrack, JniHandleOwnership.DoNotTransfer);
				global::Java.Nio.ByteBuffer messageBuffer = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_messageBuffer, JniHandleOwnership.DoNotTransfer);
				__this.OnMessage2 (remoteDataTrack, messageBuffer);
			}
#pragma warning restore 0169

			IntPtr id_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_;
			public unsafe void OnMessage2 (global::LorlaRio.RemoteDataTrack remoteDataTrack, global::Java.Nio.ByteBuffer messageBuffer)
			{
				// Same method name as the String overload; only the signature picks the ByteBuffer
				// version.
				if (id_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_ == IntPtr.Zero)
					id_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_ = JNIEnv.GetMethodID (class_ref, "onMessage", "(Lcom/twilio/video/RemoteDataTrack;Ljava/nio/ByteBuffer;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (remoteDataTrack == null ? IntPtr.Zero : ((global::Java.Lang.Object) remoteDataTrack).Handle);
				__args [1] = new JValue (messageBuffer == null ? IntPtr.Zero : ((global::Java.Lang.Object) messageBuffer).Handle);
				// Both arguments are existing Java objects, so unlike OnMessage1 there is no local
				// reference to free.
				JNIEnv.CallVoidMethod (Handle, id_onMessage_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_, __args);
			}

		}
		/// <summary>
		/// <para>A listener for receiving notifications regarding changes to a <c><see cref="LorlaRio.RemoteDataTrack" /></c>.</para>
		/// </summary>
		/// <remarks>
		/// <para>A listener for receiving notifications regarding changes to a <c><see cref="LorlaRio.RemoteDataTrack" /></c>.</para>
		/// </remarks>
		[global::Android.Runtime.Register ("com/twilio/video/RemoteDataTrack$Listener", "", "LorlaRio.RemoteDataTrack/IListenerInvoker")]
		public interface IListener : IJavaObject, IDisposable, IJavaPeerable {

			// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteDataTrack']/interface[@name='RemoteDataTrack.Listener']/method[@name='onMessage' and count(parameter)=2 and parameter[1][@type='com.twilio.video.RemoteDataTrack'] and parameter[2][@type='java.lang.String']]"
			[Register ("onMessage", "(Lcom/twilio/video/RemoteDataTrack;Ljava/lang/String;)V", "GetOnMessage1_Lcom_lorlario_RemoteDataTrack_Ljava_lang_String_Handler:LorlaRio.RemoteDataTrack/IListenerInvoker, LorlaRio.Android")]
			void OnMessage1 (global::LorlaRio.RemoteDataTrack remoteDataTrack, string message);

			// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/class[@name='RemoteDataTrack']/interface[@name='RemoteDataTrack.Listener']/method[@name='onMessage' and count(parameter)=2 and parameter[1][@type='com.twilio.video.RemoteDataTrack'] and parameter[2][@type='java.nio.ByteBuffer']]"
			[Register ("onMessage", "(Lcom/twilio/video/RemoteDataTrack;Ljava/nio/ByteBuffer;)V", "GetOnMessage2_Lcom_lorlario_RemoteDataTrack_Ljava_nio_ByteBuffer_Handler:LorlaRio.RemoteDataTrack/IListenerInvoker, LorlaRio.Android")]
			void OnMessage2 (global::LorlaRio.RemoteDataTrack remoteDataTrack, global::Java.Nio.ByteBuffer messageBuffer);
		}
		/// <summary>
		/// Implements the <see cref="LorlaRio.RemoteDataTrack.IListener" /> interface.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/twilio/video/RemoteDataTrack_ListenerImplementor")]
		internal sealed class IListenerImplementor : global::Java.Lang.Object, IListener {
			/// <summary>
			/// Passed unchanged as the sender of every event raised below.
			/// </summary>
			object sender;
			/// <summary>
			/// Public fields, not events; a null field means that callback is dropped.
			/// </summary>
			public global::System.EventHandler<Message1EventArgs> OnMessage1Handler;
			public global::System.EventHandler<Message2EventArgs> OnMessage2Handler;

			/// <summary>
			/// StartCreateInstance creates the Java peer object and the base takes over its
			/// reference; FinishCreateInstance then runs the peer's no-argument constructor on that
			/// handle.
			/// </summary>
			public IListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/twilio/video/RemoteDataTrack_ListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public void OnMessage1 (global::LorlaRio.RemoteDataTrack remoteDataTrack, string message)
			{
				// Copied to a local first so the handler cannot turn null between the check and
				// the call if another thread clears the field.
				var __h = OnMessage1Handler;
				if (__h != null)
					__h (this.sender, new Message1EventArgs (remoteDataTrack, message));
			}
			public void OnMessage2 (global::LorlaRio.RemoteDataTrack remoteDataTrack, global::Java.Nio.ByteBuffer messageBuffer)
			{
				var __h = OnMessage2Handler;
				if (__h != null)
					__h (this.sender, new Message2EventArgs (remoteDataTrack, messageBuffer));
			}

			/// <summary>
			/// True when neither handler is set; value itself must not be null.
			/// </summary>
			internal static bool __IsEmpty (IListenerImplementor value)
			{
				return value.OnMessage1Handler == null && value.OnMessage2Handler == null;
			}
		}

		/// <summary>
		/// Holds the arguments of a text message exactly as received, null included.
		/// </summary>
		public class Message1EventArgs : global::System.EventArgs {

			public Message1EventArgs (global::LorlaRio.RemoteDataTrack remoteDataTrack, string message)
			{
				this.remoteDataTrack = remoteDataTrack;
				this.message = message;
			}

			global::LorlaRio.RemoteDataTrack remoteDataTrack;
			public global::LorlaRio.RemoteDataTrack RemoteDataTrack {
				get { return remoteDataTrack; }
			}

			string message;
			public string Message {
				get { return message; }
			}
		}

		/// <summary>
		/// Holds the arguments of a binary message; the buffer is the same wrapper the listener
		/// received.
		/// </summary>
		public class Message2EventArgs : global::System.EventArgs {

			public Message2EventArgs (global::LorlaRio.RemoteDataTrack remoteDataTrack, global::Java.Nio.ByteBuffer messageBuffer)
			{
				this.remoteDataTrack = remoteDataTrack;
				this.messageBuffer = messageBuffer;
			}

			global::LorlaRio.RemoteDataTrack remoteDataTrack;
			public global::LorlaRio.RemoteDataTrack RemoteDataTrack {
				get { return remoteDataTrack; }
			}

			global::Java.Nio.ByteBuffer messageBuffer;
			public global::Java.Nio.ByteBuffer MessageBuffer {
				get { return messageBuffer; }
			}
		}
	}
}
