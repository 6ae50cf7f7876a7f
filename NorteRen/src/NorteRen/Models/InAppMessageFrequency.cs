/*
 * Mirrors the Java enum com/brilevel/sdk/models/InAppMessageFrequency as a Java.Lang.Enum
 * subclass; no constants are declared here, so values arrive as Java objects wrapped by the handle
 * constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessageFrequency']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/InAppMessageFrequency", DoNotGenerateAcw=true)]
	public sealed class InAppMessageFrequency : global::Java.Lang.Enum {
		internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// ThresholdClass and ThresholdType report to the base class which Java class and managed
		/// type this binding stands for, both taken from _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Static, so the class lookup is shared by all instances of this type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/InAppMessageFrequency", typeof (InAppMessageFrequency));

		/// <summary>
		/// Wraps a Java enum value already living in the VM; transfer governs ownership of its
		/// reference.
		/// </summary>
		internal InAppMessageFrequency (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
