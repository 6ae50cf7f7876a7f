/*
 * Managed peer for the Java class named in its Register attribute, with a nested peer for that
 * class's inner enum, whose JNI name uses the $ separator. Neither exposes Java members, so
 * managed code can only hold and pass on instances received from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.exponea.sdk.models']/class[@name='ExponeaConfiguration']"
	[global::Android.Runtime.Register ("com/exponea/sdk/models/ExponeaConfiguration", DoNotGenerateAcw=true)]
	public sealed class ExponeaConfiguration : global::Java.Lang.Object {
		/// <summary>
		/// JNI handle of the outer Java class; the nested type has its own, so the two never share
		/// a class reference.
		/// </summary>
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
		/// Keyed by the outer class's JNI name, the same string as in the Register attribute above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/exponea/sdk/models/ExponeaConfiguration", typeof (ExponeaConfiguration));

		/// <summary>
		/// Internal and the sole constructor: the runtime builds the wrapper around an existing
		/// Java object, and transfer says whether the JNI reference becomes the wrapper's to
		/// release.
		/// </summary>
		internal ExponeaConfiguration (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.exponea.sdk.models']/class[@name='ExponeaConfiguration$TokenFrequency']"
		[global::Android.Runtime.Register ("com/exponea/sdk/models/ExponeaConfiguration$TokenFrequency", DoNotGenerateAcw=true)]
		public sealed class TokenFrequency : global::Java.Lang.Enum {
			/// <summary>
			/// The nested peer keeps its own class handle and peer members; being nested gives it
			/// no access to an instance of the outer wrapper.
			/// </summary>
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
			/// JNI writes an inner class as Outer$Inner, so this name reaches the enum declared
			/// inside the outer Java class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/exponea/sdk/models/ExponeaConfiguration$TokenFrequency", typeof (TokenFrequency));

			internal TokenFrequency (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}
