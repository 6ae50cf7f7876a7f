/*
 * Wraps a Java network quality configuration and, unlike most wrappers here, can also create the
 * Java object itself. The public constructor passes the local and remote verbosity objects to the
 * Java constructor, binding the new Java instance to this wrapper. The internal constructor adopts
 * an existing reference instead, and both rely on one cached class entry for lookups.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.video']/class[@name='NetworkQualityConfiguration']"
	[global::Android.Runtime.Register ("com/twilio/video/NetworkQualityConfiguration", DoNotGenerateAcw=true)]
	public sealed class NetworkQualityConfiguration : global::Java.Lang.Object {
		/// <summary>
		/// Cache of the Java class and its constructor lookup, shared by both constructors and all
		/// properties.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/video/NetworkQualityConfiguration", typeof (NetworkQualityConfiguration));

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
		/// Used when a Java object already exists, so no Java constructor runs.
		/// </summary>
		internal NetworkQualityConfiguration (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.video']/class[@name='NetworkQualityConfiguration']/constructor[@name='NetworkQualityConfiguration' and count(parameter)=2]"
		[Register (".ctor", "(Lcom/twilio/video/NetworkQualityVerbosity;Lcom/twilio/video/NetworkQualityVerbosity;)V", "")]
		public unsafe NetworkQualityConfiguration (global::LorlaRio.NetworkQualityVerbosity local, global::LorlaRio.NetworkQualityVerbosity remote) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Constructor signatures have no method name: two verbosity objects in and void out,
			// which must match the Java constructor exactly.
			const string __id = "(Lcom/twilio/video/NetworkQualityVerbosity;Lcom/twilio/video/NetworkQualityVerbosity;)V";

			// The base call passes a zero handle; if one is already attached by the time this body
			// runs, the Java object exists, so building a second one would orphan it.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Argument order follows the signature: local verbosity first, then remote.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null verbosity reaches Java as a null reference; any check on it happens in
				// the Java constructor.
				__args [0] = new JniArgumentValue ((local == null) ? IntPtr.Zero : ((global::Java.Lang.Object) local).Handle);
				__args [1] = new JniArgumentValue ((remote == null) ? IntPtr.Zero : ((global::Java.Lang.Object) remote).Handle);
				// Starts creating the Java instance for this object's runtime type and returns a
				// local reference to it.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// The handle must be set before construction finishes, because the next call acts
				// on this wrapper; TransferLocalRef gives the wrapper ownership of the reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction using the same signature and arguments used to start it.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Both verbosity wrappers stay reachable until the Java constructor has used their
				// handles, even when construction throws.
				global::System.GC.KeepAlive (local);
				global::System.GC.KeepAlive (remote);
			}
		}

	}
}
