/*
 * Binds the Java Room class. A Room wrapper reads the local participant, the remote participant
 * list, the sid and the state from the Java object, and it can ask that object to disconnect. Each
 * getter makes a single non-virtual JNI call and converts the returned local reference, so no room
 * state is kept on the managed side. The nested State enum exposes the DISCONNECTED constant for
 * comparison with GetState, and IListener declares the callbacks a managed object implements to
 * receive room events from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='Room']"
	[global::Android.Runtime.Register ("com/twilio/video/Room", DoNotGenerateAcw=true)]
	public sealed class Room : global::Java.Lang.Object {
		/// <summary>
		/// Cache for com/twilio/video/Room; inside the nested State class, _members refers to
		/// State's own field, not this one.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/Room", typeof (Room));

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
		/// The constructor is internal, so Room instances come only from wrapping Java objects, for
		/// example inside IListener callbacks.
		/// </summary>
		internal Room (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Room']/method[@name='getLocalParticipant' and count(parameter)=0]"
		public unsafe global::LorlaRio.LocalParticipant LocalParticipant {
			[Register ("getLocalParticipant", "()Lcom/twilio/video/LocalParticipant;", "")]
			get {
				// Calls getLocalParticipant with no arguments; the descriptor names the Java
				// LocalParticipant type that is returned.
				const string __id = "getLocalParticipant.()Lcom/twilio/video/LocalParticipant;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Converts the local reference into a LocalParticipant wrapper; GetObject takes
				// ownership of the reference.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.LocalParticipant> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Room']/method[@name='getRemoteParticipants' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IList<global::LorlaRio.RemoteParticipant> RemoteParticipants {
			[Register ("getRemoteParticipants", "()Ljava/util/List;", "")]
			get {
				// The Java method is declared to return a raw java.util.List, so the element type
				// comes only from the managed generic argument below.
				const string __id = "getRemoteParticipants.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the returned java.util.List handle as an IList of
				// RemoteParticipant and takes over the local reference.
				return global::Android.Runtime.JavaList<global::LorlaRio.RemoteParticipant>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Room']/method[@name='getSid' and count(parameter)=0]"
		public unsafe string Sid {
			[Register ("getSid", "()Ljava/lang/String;", "")]
			get {
				// Calls getSid, which returns a java.lang.String.
				const string __id = "getSid.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// JNIEnv.GetString converts the Java string to a .NET string and releases the
				// local reference because of TransferLocalRef.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Room']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "")]
		public unsafe void Disconnect ()
		{
			const string __id = "disconnect.()V";
			// A void Java call; nothing comes back here, so the room's state afterwards has to be
			// read through GetState.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Room']/method[@name='getState' and count(parameter)=0]"
		[Register ("getState", "()Lcom/twilio/video/Room$State;", "")]
		public unsafe global::LorlaRio.Room.State GetState ()
		{
			// The descriptor names Room$State, the JNI spelling of the nested Java class, which
			// maps to the nested managed State type.
			const string __id = "getState.()Lcom/twilio/video/Room$State;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			// Wraps the returned enum object; compare it with State.Disconnected to test for that
			// state.
			return global::Java.Lang.Object.GetObject<global::LorlaRio.Room.State> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='Room.State']"
		[global::Android.Runtime.Register ("com/twilio/video/Room$State", DoNotGenerateAcw=true)]
		public sealed class State : global::Java.Lang.Enum {
			/// <summary>
			/// A separate cache keyed by Room$State; because this field hides Room's _members,
			/// lookups inside State resolve against the enum class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/Room$State", typeof (State));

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
			/// Wraps an existing Room$State object; because the constructor is internal, only the
			/// runtime creates these.
			/// </summary>
			internal State (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.video']/class[@name='Room.State']/field[@name='DISCONNECTED']"
			[Register ("DISCONNECTED")]
			public static global::LorlaRio.Room.State Disconnected {
				get {
					// DISCONNECTED is the only State constant exposed here; the field id is the
					// field name followed by the enum's own JNI descriptor.
					const string __id = "DISCONNECTED.Lcom/twilio/video/Room$State;";

					var __v = _members.StaticFields.GetObjectValue (__id);
					// Reads the static field and wraps it; the ! suppresses the nullable warning
					// and does not check the value.
					return global::Java.Lang.Object.GetObject<global::LorlaRio.Room.State> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/interface[@name='Room$Listener']"
		[Register ("com/twilio/video/Room$Listener", "", "LorlaRio.Room/IListenerInvoker")]
		public interface IListener : IJavaObject, IDisposable, IJavaPeerable {
			/// <summary>
			/// Each connector string is a handler-getter name, a colon, then the type and assembly
			/// that hold it; the JNI signature before it must match the Java method for the
			/// callback to bind.
			/// </summary>
			[Register ("onConnected", "(Lcom/twilio/video/Room;)V", "GetOnConnected_Lcom_lorlario_Room_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnConnected (global::LorlaRio.Room room);

			/// <summary>
			/// The failure callback passes the room together with the Java exception, wrapped as
			/// TwilioException.
			/// </summary>
			[Register ("onConnectFailure", "(Lcom/twilio/video/Room;Lcom/twilio/video/TwilioException;)V", "GetOnConnectFailure_Lcom_lorlario_Room_Lcom_lorlario_TwilioException_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnConnectFailure (global::LorlaRio.Room room, global::LorlaRio.TwilioException twilioException);

			/// <summary>
			/// The disconnect callback passes a TwilioException alongside the room, in the same way
			/// as the connect-failure callback.
			/// </summary>
			[Register ("onDisconnected", "(Lcom/twilio/video/Room;Lcom/twilio/video/TwilioException;)V", "GetOnDisconnected_Lcom_lorlario_Room_Lcom_lorlario_TwilioException_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnDisconnected (global::LorlaRio.Room room, global::LorlaRio.TwilioException twilioException);

			/// <summary>
			/// Participant events carry both the room and the RemoteParticipant that joined or
			/// left.
			/// </summary>
			[Register ("onParticipantConnected", "(Lcom/twilio/video/Room;Lcom/twilio/video/RemoteParticipant;)V", "GetOnParticipantConnected_Lcom_lorlario_Room_Lcom_lorlario_RemoteParticipant_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnParticipantConnected (global::LorlaRio.Room room, global::LorlaRio.RemoteParticipant remoteParticipant);

			[Register ("onParticipantDisconnected", "(Lcom/twilio/video/Room;Lcom/twilio/video/RemoteParticipant;)V", "GetOnParticipantDisconnected_Lcom_lorlario_Room_Lcom_lorlario_RemoteParticipant_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnParticipantDisconnected (global::LorlaRio.Room room, global::LorlaRio.RemoteParticipant remoteParticipant);

			/// <summary>
			/// The reconnected callback carries only the room, while the reconnecting callback
			/// below also passes an exception.
			/// </summary>
			[Register ("onReconnected", "(Lcom/twilio/video/Room;)V", "GetOnReconnected_Lcom_lorlario_Room_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnReconnected (global::LorlaRio.Room room);

			[Register ("onReconnecting", "(Lcom/twilio/video/Room;Lcom/twilio/video/TwilioException;)V", "GetOnReconnecting_Lcom_lorlario_Room_Lcom_lorlario_TwilioException_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnReconnecting (global::LorlaRio.Room room, global::LorlaRio.TwilioException twilioException);

			/// <summary>
			/// Recording callbacks pass only the room; the started and stopped events have the same
			/// signature.
			/// </summary>
			[Register ("onRecordingStarted", "(Lcom/twilio/video/Room;)V", "GetOnRecordingStarted_Lcom_lorlario_Room_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnRecordingStarted (global::LorlaRio.Room room);

			[Register ("onRecordingStopped", "(Lcom/twilio/video/Room;)V", "GetOnRecordingStopped_Lcom_lorlario_Room_Handler:LorlaRio.Room/IListenerInvoker, LorlaRio.Android")]
			void OnRecordingStopped (global::LorlaRio.Room room);
		}
	}
}
