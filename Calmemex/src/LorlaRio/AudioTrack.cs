/*
 * Binds a Java track class that can be subclassed from managed code and exposes one Java method,
 * isEnabled, as the IsEnabled property. Managed reads call into Java with virtual dispatch. When a
 * managed subclass overrides IsEnabled, Java calls reach it through the registered handler and
 * n_IsEnabled. The two directions meet at the Register attribute, which names both the Java method
 * and the handler.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='AudioTrack']"
	[global::Android.Runtime.Register ("com/twilio/video/AudioTrack", DoNotGenerateAcw=true)]
	public class AudioTrack : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/AudioTrack", typeof (AudioTrack));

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
		/// Protected rather than internal, so derived wrappers can adopt a Java reference. Nothing
		/// here creates a new Java track.
		/// </summary>
		protected AudioTrack (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Holds the Java-to-managed callback delegate once it has been built, so later requests
		/// reuse it.
		/// </summary>
		static Delegate? cb_isEnabled;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the Register attribute on IsEnabled and never called directly in
		/// C#. It builds the delegate on the first request and then returns the stored one.
		/// </summary>
		static Delegate GetIsEnabledHandler ()
		{
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEnabled);
			return cb_isEnabled;
		}

		/// <summary>
		/// Entry point for calls coming from Java. It looks up the managed peer for the Java this
		/// without taking ownership of that reference, then reads IsEnabled, which may be a managed
		/// override.
		/// </summary>
		static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::LorlaRio.AudioTrack> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsEnabled;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.video']/class[@name='AudioTrack']/method[@name='isEnabled' and count(parameter)=0]"
		public virtual unsafe bool IsEnabled {
			[Register ("isEnabled", "()Z", "GetIsEnabledHandler")]
			get {
				const string __id = "isEnabled.()Z";
				// Uses virtual dispatch because the class is not sealed, so an override of
				// isEnabled on the Java side is honoured.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

	}
}
