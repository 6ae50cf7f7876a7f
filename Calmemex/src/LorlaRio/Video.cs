/*
 * Gives managed code the static connect entry point of a Java video class. Connect turns its three
 * arguments into JNI references, calls the Java static method through the member table and wraps
 * the Java room it returns as a managed Room.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='Video']"
	[global::Android.Runtime.Register ("com/twilio/video/Video", DoNotGenerateAcw=true)]
	public abstract class Video : global::Java.Lang.Object {
		/// <summary>
		/// Resolves and caches the Java class and its members by the name.signature keys below; a
		/// key that does not match the Java declaration fails at lookup time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/Video", typeof (Video));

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
		/// Wraps an existing Java object; transfer says whether the wrapper takes over the given
		/// reference.
		/// </summary>
		protected Video (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='Video']/method[@name='connect' and count(parameter)=3]"
		[Register ("connect", "(Landroid/content/Context;Lcom/twilio/video/ConnectOptions;Lcom/twilio/video/Room$Listener;)Lcom/twilio/video/Room;", "")]
		public static unsafe global::LorlaRio.Room Connect (global::Android.Content.Context context, global::LorlaRio.ConnectOptions connectOptions, global::LorlaRio.Room.IListener roomListener)
		{
			const string __id = "connect.(Landroid/content/Context;Lcom/twilio/video/ConnectOptions;Lcom/twilio/video/Room$Listener;)Lcom/twilio/video/Room;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((connectOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) connectOptions).Handle);
				// Room.IListener is an interface, so an implementation not derived from
				// Java.Lang.Object throws InvalidCastException at this cast; a null listener
				// becomes a Java null.
				__args [2] = new JniArgumentValue ((roomListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) roomListener).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef gives the JNI local reference returned by the call to the
				// wrapper, which then owns its release.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.Room> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the three wrappers reachable until the Java call has returned, because
				// only their raw handles were passed and a finalizer could otherwise drop the Java
				// objects mid-call.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (connectOptions);
				global::System.GC.KeepAlive (roomListener);
			}
		}

	}
}
