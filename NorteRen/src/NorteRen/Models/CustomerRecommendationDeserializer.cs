/*
 * Wraps the Java class com/brilevel/sdk/models/CustomerRecommendationDeserializer, a Gson
 * JsonDeserializer whose Java deserialize method returns a CustomerRecommendation, so C# code can
 * create and call it through JNI. Deserialize passes the JSON element, target type and Gson
 * context as raw handles and wraps the result as a plain Java.Lang.Object, so callers must cast it
 * to CustomerRecommendation themselves. The nested Companion wraps
 * CustomerRecommendationDeserializer$Companion and exposes its base-key list as a C# list. Each
 * type resolves Java members through its own static _members table.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models
{
	/// <summary>
	/// Implementing IJsonDeserializer lets this object be handed to Gson APIs that take a
	/// deserializer; the Java class already exists, so no wrapper is produced.
	/// </summary>
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerRecommendationDeserializer", DoNotGenerateAcw=true)]
	public sealed class CustomerRecommendationDeserializer : global::Java.Lang.Object, global::Google.Gson.IJsonDeserializer
	{
		/// <summary>
		/// Handle of the Java class resolved through _members; `new` hides the base member of the
		/// same name.
		/// </summary>
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this type's table so inherited calls resolve against the
		/// deserializer class.
		/// </summary>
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

		/// <summary>
		/// Used by the runtime to wrap a deserializer object that already exists on the Java side.
		/// </summary>
		internal CustomerRecommendationDeserializer (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Built once per type; every lookup below uses it with the exact JNI signature string.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/CustomerRecommendationDeserializer", typeof (CustomerRecommendationDeserializer));
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		unsafe public CustomerRecommendationDeserializer () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound to this peer, construction is skipped.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// Start, SetHandle, finish: the peer must hold its handle before the Java constructor
			// finishes.
			global::Java.Interop.JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// The registered Java signature returns CustomerRecommendation, but the interface method
		/// returns Java.Lang.Object, so the result comes back untyped.
		/// </summary>
		[global::Android.Runtime.Register ("deserialize", "(Lcom/google/gson/JsonElement;Ljava/lang/reflect/Type;Lcom/google/gson/JsonDeserializationContext;)Lcom/brilevel/sdk/models/CustomerRecommendation;", "")]
		unsafe public global::Java.Lang.Object? Deserialize (global::Google.Gson.JsonElement? json, global::Java.Lang.Reflect.IType? typeOfT, global::Google.Gson.IJsonDeserializationContext? context)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// Each null argument is sent to Java as a null reference; otherwise the wrapper's
				// handle is passed.
				__args [0] = new JniArgumentValue (json == null ? IntPtr.Zero : ((global::Java.Lang.Object) json).Handle);
				__args [1] = new JniArgumentValue (typeOfT == null ? IntPtr.Zero : ((global::Java.Lang.Object) typeOfT).Handle);
				__args [2] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Abstract invocation dispatches through the Java object's own method table, as an
				// interface method call needs.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("deserialize.(Lcom/google/gson/JsonElement;Ljava/lang/reflect/Type;Lcom/google/gson/JsonDeserializationContext;)Lcom/brilevel/sdk/models/CustomerRecommendation;", this, __args);
				// No null-forgiving operator here, so a null Java result reaches the caller as
				// null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only raw handles were passed, so all three wrappers are kept alive until
				// deserialize returns.
				global::System.GC.KeepAlive (json);
				global::System.GC.KeepAlive (typeOfT);
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Wraps the nested Java class CustomerRecommendationDeserializer$Companion with its own
		/// lookup table.
		/// </summary>
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerRecommendationDeserializer$Companion", DoNotGenerateAcw=true)]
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
			/// Keyed by the $Companion name so lookups resolve against the nested class and not the
			/// deserializer.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/CustomerRecommendationDeserializer$Companion", typeof (CustomerRecommendationDeserializer.Companion));
			[global::Android.Runtime.RegisterAttribute (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			unsafe public Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker _constructor_marker) : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != global::System.IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Kotlin DefaultConstructorMarker is passed to Java as a null
					// reference.
					__args [0] = new JniArgumentValue (_constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					global::Java.Interop.JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", GetType (), __args);
					SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Keeps the marker wrapper reachable until the Java constructor has returned.
					global::System.GC.KeepAlive (_constructor_marker);
				}
			}

			/// <summary>
			/// Each read calls getBaseKeys and wraps the returned Java ArrayList as a C# list,
			/// taking over its local reference. The elements are typed as nullable strings.
			/// </summary>
			public unsafe global::System.Collections.Generic.IList<string?> BaseKeys {
				[global::Android.Runtime.Register ("getBaseKeys", "()Ljava/util/ArrayList;", "")]
				get {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getBaseKeys.()Ljava/util/ArrayList;", this, null);
					return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}
		}
	}
}
