/*
 * Wraps the Java model class com/brilevel/sdk/models/CustomerRecommendation so C# code can use its
 * constructor, getters, componentN accessors and copy method through JNI. Four strings and an
 * optional map from string to Gson JsonElement go in. Each one becomes a JNI local reference, is
 * placed in a stackalloc'd argument array and is released in a finally block, whether or not Java
 * throws. Every getter calls its Java method with no arguments and turns the returned local
 * reference into a C# string or dictionary, taking ownership of it. All member lookups go through
 * the static _members table keyed by the Java class name.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models
{
	/// <summary>
	/// DoNotGenerateAcw applies because the Java class already exists; this type only binds to it.
	/// </summary>
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerRecommendation", DoNotGenerateAcw=true)]
	public sealed class CustomerRecommendation : global::Java.Lang.Object
	{
		/// <summary>
		/// Handle of the Java class object resolved through _members; `new` hides the base member
		/// of the same name.
		/// </summary>
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this type's lookup table so inherited calls resolve
		/// against CustomerRecommendation.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// This and ThresholdType tell the base class which Java class and managed type mark this
		/// binding, for use in dispatch.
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
		/// Used by the runtime to wrap a Java object that already exists, for example one returned
		/// from Copy.
		/// </summary>
		internal CustomerRecommendation (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Shared by every instance and every member below; the signature strings passed to it must
		/// match the Java declarations exactly or the lookup fails.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/CustomerRecommendation", typeof (CustomerRecommendation));
		/// <summary>
		/// The five arguments map in order onto the Java constructor signature; data may be null.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V", "")]
		unsafe public CustomerRecommendation (string engineName, string itemId, string recommendationId, string recommendationVariantId, global::System.Collections.Generic.IDictionary<string, global::Google.Gson.JsonElement>? data) : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound to this peer, no second one is created.
			if (Handle != global::System.IntPtr.Zero)
				return;

			IntPtr native_engineName = JNIEnv.NewString (engineName);
			IntPtr native_itemId = JNIEnv.NewString (itemId);
			IntPtr native_recommendationId = JNIEnv.NewString (recommendationId);
			IntPtr native_recommendationVariantId = JNIEnv.NewString (recommendationVariantId);
			// The dictionary becomes a Java map local reference that this method owns until the
			// finally block.
			IntPtr native_data = global::Android.Runtime.JavaDictionary<string, global::Google.Gson.JsonElement>.ToLocalJniHandle (data);

			try {
				// The array order must match the signature string: four strings, then the map.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_engineName);
				__args [1] = new JniArgumentValue (native_itemId);
				__args [2] = new JniArgumentValue (native_recommendationId);
				__args [3] = new JniArgumentValue (native_recommendationVariantId);
				__args [4] = new JniArgumentValue (native_data);
				// Start, SetHandle and finish must stay in this order so the managed peer holds
				// its handle before construction completes.
				global::Java.Interop.JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V", GetType (), __args);
				SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V", this, __args);
			} finally {
				// All five local references are released even if construction throws, so many
				// constructions in a row do not fill the JNI local reference table.
				JNIEnv.DeleteLocalRef (native_engineName);
				JNIEnv.DeleteLocalRef (native_itemId);
				JNIEnv.DeleteLocalRef (native_recommendationId);
				JNIEnv.DeleteLocalRef (native_recommendationVariantId);
				JNIEnv.DeleteLocalRef (native_data);
				// The strings were passed as new Java strings, so only the dictionary is kept
				// reachable until the call returns.
				global::System.GC.KeepAlive (data);
			}
		}

		/// <summary>
		/// Each read calls Java's getData and converts the returned map to a C# dictionary. The `!`
		/// only silences nullability warnings and does not ensure a non-null result.
		/// </summary>
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Google.Gson.JsonElement> Data {
			[global::Android.Runtime.Register ("getData", "()Ljava/util/Map;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getData.()Ljava/util/Map;", this, null);
				return global::Android.Runtime.JavaDictionary<string, global::Google.Gson.JsonElement>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Each read crosses JNI and builds a new C# string from the Java result.
		/// </summary>
		public unsafe string EngineName {
			[global::Android.Runtime.Register ("getEngineName", "()Ljava/lang/String;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getEngineName.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		public unsafe string ItemId {
			[global::Android.Runtime.Register ("getItemId", "()Ljava/lang/String;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getItemId.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		public unsafe string RecommendationId {
			[global::Android.Runtime.Register ("getRecommendationId", "()Ljava/lang/String;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getRecommendationId.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Unlike the other string getters, this one has a nullable type and no null-forgiving
		/// operator.
		/// </summary>
		public unsafe string? RecommendationVariantId {
			[global::Android.Runtime.Register ("getRecommendationVariantId", "()Ljava/lang/String;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getRecommendationVariantId.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Kotlin's componentN naming lines these five accessors up with the five constructor
		/// parameters in order, so Component1 reads the same value as EngineName through a separate
		/// Java method.
		/// </summary>
		[global::Android.Runtime.Register ("component1", "()Ljava/lang/String;", "")]
		unsafe public string Component1 ()
		{
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("component1.()Ljava/lang/String;", this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		[global::Android.Runtime.Register ("component2", "()Ljava/lang/String;", "")]
		unsafe public string Component2 ()
		{
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("component2.()Ljava/lang/String;", this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		[global::Android.Runtime.Register ("component3", "()Ljava/lang/String;", "")]
		unsafe public string Component3 ()
		{
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("component3.()Ljava/lang/String;", this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		/// <summary>
		/// Nullable, matching RecommendationVariantId.
		/// </summary>
		[global::Android.Runtime.Register ("component4", "()Ljava/lang/String;", "")]
		unsafe public string? Component4 ()
		{
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("component4.()Ljava/lang/String;", this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Has a nullable return type, unlike Data, yet keeps the `!` on the conversion.
		/// </summary>
		[global::Android.Runtime.Register ("component5", "()Ljava/util/Map;", "")]
		unsafe public global::System.Collections.Generic.IDictionary<string, global::Google.Gson.JsonElement>? Component5 ()
		{
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("component5.()Ljava/util/Map;", this, null);
			return global::Android.Runtime.JavaDictionary<string, global::Google.Gson.JsonElement>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		/// <summary>
		/// Sends all five values to Java's copy, which builds the result. For example, to change
		/// only itemId, pass the other four values read from this object's getters.
		/// </summary>
		[global::Android.Runtime.Register ("copy", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)Lcom/brilevel/sdk/models/CustomerRecommendation;", "")]
		unsafe public global::NorteRen.Models.CustomerRecommendation Copy (string engineName, string itemId, string recommendationId, string? recommendationVariantId, global::System.Collections.Generic.IDictionary<string, global::Google.Gson.JsonElement>? data)
		{
			IntPtr native_engineName = JNIEnv.NewString (engineName);
			IntPtr native_itemId = JNIEnv.NewString (itemId);
			IntPtr native_recommendationId = JNIEnv.NewString (recommendationId);
			IntPtr native_recommendationVariantId = JNIEnv.NewString (recommendationVariantId);
			IntPtr native_data = global::Android.Runtime.JavaDictionary<string, global::Google.Gson.JsonElement>.ToLocalJniHandle (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_engineName);
				__args [1] = new JniArgumentValue (native_itemId);
				__args [2] = new JniArgumentValue (native_recommendationId);
				__args [3] = new JniArgumentValue (native_recommendationVariantId);
				__args [4] = new JniArgumentValue (native_data);
				// Nonvirtual call against this Java class, which fits the sealed managed type.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)Lcom/brilevel/sdk/models/CustomerRecommendation;", this, __args);
				// GetObject takes over the returned local reference and may hand back an existing
				// peer for the same Java object.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.CustomerRecommendation> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_engineName);
				JNIEnv.DeleteLocalRef (native_itemId);
				JNIEnv.DeleteLocalRef (native_recommendationId);
				JNIEnv.DeleteLocalRef (native_recommendationVariantId);
				JNIEnv.DeleteLocalRef (native_data);
				// Keeps the caller's dictionary reachable until copy has returned, since only a
				// converted handle was passed.
				global::System.GC.KeepAlive (data);
			}
		}

	}
}
