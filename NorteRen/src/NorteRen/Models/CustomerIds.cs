/*
 * Wraps the Java class com/brilevel/sdk/models/CustomerIds so C# code can build and call it
 * through JNI. Every member lookup goes through the shared static _members table, which holds the
 * Java class name and finds constructors and methods by JNI signature. The constructors create the
 * Java object and bind it to this managed peer. Copy and WithId call Java methods and wrap the
 * CustomerIds each one returns. Arguments become JNI local references before each call and are
 * released in finally blocks afterwards. The nested Companion wraps CustomerIds$Companion in the
 * same way.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models
{
	/// <summary>
	/// Links this managed type to the Java class name, and DoNotGenerateAcw stops a Java callable
	/// wrapper from being produced, because the Java class already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerIds", DoNotGenerateAcw=true)]
	public sealed class CustomerIds : global::Java.Lang.Object
	{
		/// <summary>
		/// Handle of the Java class object, resolved through _members; `new` hides the base member
		/// of the same name.
		/// </summary>
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Handing the base Java.Lang.Object this type's own table makes its member lookups resolve
		/// against CustomerIds rather than java/lang/Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// This and ThresholdType give the base class this binding's Java class and managed type,
		/// which it uses when dispatching calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this peer takes over the reference passed in.
		/// </summary>
		internal CustomerIds (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Built once at type initialization and shared by every instance, so the method and
		/// constructor lookups it caches are done once per type.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/CustomerIds", typeof (CustomerIds));
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		unsafe public CustomerIds () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound to this peer, the constructor stops here instead
			// of creating a second Java object.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// Creation has three steps, start for GetType(), bind with SetHandle, then finish with
			// the same signature, and they must stay in this order so the peer holds its handle
			// before construction completes.
			global::Java.Interop.JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// TransferLocalRef hands the local reference to this peer, which keeps its own
			// reference and releases the local one.
			SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// The Java side of this overload takes a HashMap, so the C# dictionary is turned into a
		/// Java map before the call.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljava/util/HashMap;)V", "")]
		unsafe public CustomerIds (global::System.Collections.Generic.IDictionary<string, string> externalIds) : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != global::System.IntPtr.Zero)
				return;

			// This local reference belongs to this method and must be freed in the finally below.
			IntPtr native_externalIds = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (externalIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_externalIds);
				global::Java.Interop.JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("(Ljava/util/HashMap;)V", GetType (), __args);
				SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/HashMap;)V", this, __args);
			} finally {
				// Runs even if the Java constructor throws, so repeated calls do not fill the JNI
				// local reference table.
				JNIEnv.DeleteLocalRef (native_externalIds);
				// Keeps the caller's dictionary reachable until the Java call has returned.
				global::System.GC.KeepAlive (externalIds);
			}
		}

		/// <summary>
		/// Sends a new map to Java's copy method on this object and wraps the returned object as
		/// CustomerIds.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("copy", "(Ljava/util/HashMap;)Lcom/brilevel/sdk/models/CustomerIds;", "")]
		unsafe public global::NorteRen.Models.CustomerIds Copy (global::System.Collections.Generic.IDictionary<string, string> externalIds)
		{
			IntPtr native_externalIds = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (externalIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_externalIds);
				// Nonvirtual call: the method is looked up on this Java class directly, which fits
				// the sealed managed type.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Ljava/util/HashMap;)Lcom/brilevel/sdk/models/CustomerIds;", this, __args);
				// GetObject takes over the returned local reference and can hand back an existing
				// peer for the same Java object; the `!` only silences nullability warnings.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.CustomerIds> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_externalIds);
				global::System.GC.KeepAlive (externalIds);
			}
		}

		/// <summary>
		/// Passes one key/value pair to Java's withId. For example, WithId("k", "v") makes two Java
		/// strings, calls withId with them, and wraps the CustomerIds that Java returns.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("withId", "(Ljava/lang/String;Ljava/lang/String;)Lcom/brilevel/sdk/models/CustomerIds;", "")]
		unsafe public global::NorteRen.Models.CustomerIds WithId (string key, string value)
		{
			IntPtr native_key = JNIEnv.NewString (key);
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("withId.(Ljava/lang/String;Ljava/lang/String;)Lcom/brilevel/sdk/models/CustomerIds;", this, __args);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.CustomerIds> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Both Java strings are released even when withId throws.
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Wraps the nested Java class CustomerIds$Companion, using its own _members table and the
		/// same binding pattern as the outer type.
		/// </summary>
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerIds$Companion", DoNotGenerateAcw=true)]
		public sealed class Companion : global::Java.Lang.Object {
			internal static new nint class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override nint ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			internal Companion (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// A separate table keyed by the $Companion name makes lookups resolve against the
			/// nested class and not CustomerIds.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/CustomerIds$Companion", typeof (CustomerIds.Companion));
			[global::Android.Runtime.RegisterAttribute (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			unsafe public Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker _constructor_marker) : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != global::System.IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Kotlin DefaultConstructorMarker goes to Java as a null reference;
					// otherwise its handle is passed.
					__args [0] = new JniArgumentValue (_constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					global::Java.Interop.JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", GetType (), __args);
					SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Only the marker's raw handle was passed, so this keeps the managed wrapper
					// alive until the Java constructor returns.
					global::System.GC.KeepAlive (_constructor_marker);
				}
			}
		}
	}
}
