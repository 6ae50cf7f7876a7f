/*
 * Wraps a Java local audio track and forwards creation, enabling and release to the Java side
 * through JNI. Create calls a static Java factory and wraps the returned reference, while Enable
 * and Release call instance methods on the Java object behind this wrapper. All three calls
 * resolve their Java methods by name and signature through the one cached member table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalAudioTrack']"
	[global::Android.Runtime.Register ("com/twilio/video/LocalAudioTrack", DoNotGenerateAcw=true)]
	public sealed class LocalAudioTrack : global::LorlaRio.AudioTrack {
		/// <summary>
		/// Method lookups by name and signature are cached here, so repeated Create, Enable and
		/// Release calls resolve the Java method only once.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/LocalAudioTrack", typeof (LocalAudioTrack));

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

		internal LocalAudioTrack (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalAudioTrack']/method[@name='create' and count(parameter)=2]"
		[Register ("create", "(Landroid/content/Context;Z)Lcom/twilio/video/LocalAudioTrack;", "")]
		public static unsafe global::LorlaRio.LocalAudioTrack Create (global::Android.Content.Context context, bool enable)
		{
			// The part after the dot is the JNI signature: it takes a Context and a boolean and
			// returns the track, and it must match the Java method exactly or the lookup fails.
			const string __id = "create.(Landroid/content/Context;Z)Lcom/twilio/video/LocalAudioTrack;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context is passed to Java as a null reference rather than raising here;
				// any rejection comes from the Java factory.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (enable);
				// Calls the static Java factory; its result arrives as a local JNI reference.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef makes the wrapper take over the local reference, so it is not
				// leaked and must not be released again by this method.
				return global::Java.Lang.Object.GetObject<global::LorlaRio.LocalAudioTrack> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the managed context wrapper reachable until the Java call has finished, so
				// its handle cannot be collected while Java is still using it.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalAudioTrack']/method[@name='enable' and count(parameter)=1]"
		[Register ("enable", "(Z)V", "")]
		public unsafe void Enable (bool enable)
		{
			const string __id = "enable.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enable);
			// Nonvirtual dispatch calls the Java method declared on this class directly; with the
			// class sealed there is no managed override to route to.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='LocalAudioTrack']/method[@name='release' and count(parameter)=0]"
		[Register ("release", "()V", "")]
		public unsafe void Release ()
		{
			const string __id = "release.()V";
			// Passes no arguments because the Java signature takes none.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

	}
}
