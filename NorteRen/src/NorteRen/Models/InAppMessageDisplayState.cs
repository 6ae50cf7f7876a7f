/*
 * Binds com/brilevel/sdk/models/InAppMessageDisplayState to a sealed managed peer; with
 * DoNotGenerateAcw set, no Java callable wrapper is made, the existing Java class is used
 * directly, and objects only come from Java through the handle constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessageDisplayState']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/InAppMessageDisplayState", DoNotGenerateAcw=true)]
	public sealed class InAppMessageDisplayState : global::Java.Lang.Object {
		internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Resolves the Java class by this JNI name and pairs it with the managed type; both must
		/// match the Register attribute for lookups to find this peer.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/InAppMessageDisplayState", typeof (InAppMessageDisplayState));

		/// <summary>
		/// Takes a raw JNI reference plus its ownership mode and hands both to Java.Lang.Object.
		/// </summary>
		internal InAppMessageDisplayState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
