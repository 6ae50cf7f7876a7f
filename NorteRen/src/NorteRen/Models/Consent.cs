/*
 * Wraps a Java consent object so managed code can build, read and change it. Every member forwards
 * its work over JNI through the shared _members table, which it addresses with "name.signature"
 * keys. Strings are turned into Java strings, dictionaries into Java maps, and wrapped objects are
 * passed by their handle. Each local reference made for a call is deleted in a finally block once
 * the call returns. Object results come back as managed wrappers that take ownership of the
 * returned local reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {
	/// <summary>
	/// Represents Consent object for SDK
	/// </summary>
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/Consent", DoNotGenerateAcw=true)]
	public sealed class Consent : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI handle of the Java class, read from the static peer table, so any code in this
		/// assembly that needs the class reference can have it.
		/// </summary>
		internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		/// <summary>
		/// Returns the static table, so every instance shares one set of class and method lookups
		/// instead of resolving them per object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// which managed type this wrapper stands for.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Ties the JNI class name to this managed type. It serves as the lookup table for every
		/// "name.signature" key used below, such as "getId.()Ljava/lang/String;".
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/Consent", typeof (Consent));

		/// <summary>
		/// Wraps a Java reference that already exists, as happens when GetObject builds the result
		/// of Copy. The transfer flag decides whether the wrapper takes ownership of the reference.
		/// </summary>
		internal Consent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/constructor[@name='Consent' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Consent () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle may already be attached when the Java side created this peer. Returning
			// here keeps the constructor from making a second Java object.
			if (Handle != IntPtr.Zero)
				return;
			// The calls must run in this order: start the instance, bind its handle, then finish.
			// This way the peer is attached to its Java object before the Java constructor
			// completes.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// TransferLocalRef lets the wrapper take over the local reference, so nothing else
			// deletes it.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/constructor[@name='Consent' and count(parameter)=4]"
		[Register (".ctor", "(Ljava/lang/String;ZLcom/brilevel/sdk/models/ConsentSources;Ljava/util/HashMap;)V", "")]
		public unsafe Consent (string id, bool legitimateInterest, global::NorteRen.Models.ConsentSources sources, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>? translations) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creating a Java object when a handle is already attached, just as the
			// parameterless constructor does.
			if (Handle != IntPtr.Zero)
				return;
			// Copies the managed id into a new Java string. The reference it returns is local and
			// is released in the finally block below.
			IntPtr native_id = global::Android.Runtime.JNIEnv.NewString (id);
			// Turns the managed nested dictionary into a Java map reference for the HashMap
			// parameter.
			IntPtr native_translations = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (translations);
			try {
				// The argument slots must follow the signature's order: String, Z (boolean), the
				// sources object, then HashMap. Four slots cover the four parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_id);
				__args [1] = new JniArgumentValue (legitimateInterest);
				// A null sources value is sent as a zero handle, which Java receives as null.
				__args [2] = new JniArgumentValue ((sources == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sources).Handle);
				__args [3] = new JniArgumentValue (native_translations);
				var __o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;ZLcom/brilevel/sdk/models/ConsentSources;Ljava/util/HashMap;)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;ZLcom/brilevel/sdk/models/ConsentSources;Ljava/util/HashMap;)V", this, __args);
			} finally {
				// Both local references were made only for this call. Deleting them frees slots in
				// the JNI local reference table, even if construction throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_id);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_translations);
				// Keeps sources and translations from being collected before the Java call has
				// finished with the handles taken from them.
				global::System.GC.KeepAlive (sources);
				global::System.GC.KeepAlive (translations);
			}
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='getId' and count(parameter)=0]"
		public unsafe string? Id {
			[Register ("getId", "()Ljava/lang/String;", "")]
			get {
				// Calls getId and copies the result into a managed string. TransferLocalRef means
				// the local reference to the Java string is released after the copy.
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setId", "(Ljava/lang/String;)V", "")]
			set {
				// Each set makes a fresh Java string, which is released in the finally block after
				// setId returns.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setId.(Ljava/lang/String;)V", this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='getLegitimateInterest' and count(parameter)=0]"
		public unsafe bool LegitimateInterest {
			[Register ("getLegitimateInterest", "()Z", "")]
			get {
				// Booleans go over JNI as primitives, so the getter needs no reference handling
				// and the setter makes no temporary references.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getLegitimateInterest.()Z", this, null);
			}
			[Register ("setLegitimateInterest", "(Z)V", "")]
			set {
				// One stack slot carries the Z argument of the "(Z)V" signature: a single boolean,
				// with no return value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setLegitimateInterest.(Z)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='getSources' and count(parameter)=0]"
		public unsafe global::NorteRen.Models.ConsentSources Sources {
			[Register ("getSources", "()Lcom/brilevel/sdk/models/ConsentSources;", "")]
			get {
				// Wraps the returned Java object as a ConsentSources and hands it ownership of the
				// local reference.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.ConsentSources> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getSources.()Lcom/brilevel/sdk/models/ConsentSources;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setSources", "(Lcom/brilevel/sdk/models/ConsentSources;)V", "")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Only the handle of the wrapper is sent; a null value becomes a zero handle.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setSources.(Lcom/brilevel/sdk/models/ConsentSources;)V", this, __args);
				} finally {
					// Keeps the managed wrapper, and so its Java handle, alive until setSources
					// has returned.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='getTranslations' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>? Translations {
			[Register ("getTranslations", "()Ljava/util/HashMap;", "")]
			get {
				// Converts the returned Java map into a managed dictionary of dictionaries, taking
				// ownership of the local reference.
				return global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTranslations.()Ljava/util/HashMap;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setTranslations", "(Ljava/util/HashMap;)V", "")]
			set {
				// Builds a Java map from the value on each call. The map's local reference is
				// deleted once setTranslations returns.
				IntPtr native_value = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setTranslations.(Ljava/util/HashMap;)V", this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// Calls the Java component1 method and converts its String result the same way the Id
			// getter does.
			return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component1.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Z", "")]
		public unsafe bool Component2 ()
		{
			// Calls component2, which returns a plain boolean with no reference to release.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("component2.()Z", this, null);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Lcom/brilevel/sdk/models/ConsentSources;", "")]
		public unsafe global::NorteRen.Models.ConsentSources Component3 ()
		{
			// Calls component3 and wraps the returned Java object as ConsentSources.
			return global::Java.Lang.Object.GetObject<global::NorteRen.Models.ConsentSources> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component3.()Lcom/brilevel/sdk/models/ConsentSources;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Ljava/util/HashMap;", "")]
		public unsafe global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>? Component4 ()
		{
			// Calls component4 and turns the returned Java HashMap into a nested managed
			// dictionary.
			return global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component4.()Ljava/util/HashMap;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='Consent']/method[@name='copy' and count(parameter)=4]"
		[Register ("copy", "(Ljava/lang/String;ZLcom/brilevel/sdk/models/ConsentSources;Ljava/util/HashMap;)Lcom/brilevel/sdk/models/Consent;", "")]
		public unsafe global::NorteRen.Models.Consent Copy (string? id, bool legitimateInterest, global::NorteRen.Models.ConsentSources? sources, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>? translations)
		{
			// Builds the four arguments the same way the four-argument constructor does. Copy
			// calls a Java method instead of a constructor, so it has no handle check.
			IntPtr native_id = global::Android.Runtime.JNIEnv.NewString (id);
			IntPtr native_translations = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (translations);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_id);
				__args [1] = new JniArgumentValue (legitimateInterest);
				__args [2] = new JniArgumentValue ((sources == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sources).Handle);
				__args [3] = new JniArgumentValue (native_translations);
				// The Java copy method returns a new Java object; this instance stays unchanged on
				// the managed side.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Ljava/lang/String;ZLcom/brilevel/sdk/models/ConsentSources;Ljava/util/HashMap;)Lcom/brilevel/sdk/models/Consent;", this, __args);
				// Wraps the returned reference as a Consent, using the internal handle
				// constructor.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.Consent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The id string and the map exist only for this call, so their local references
				// are freed whether copy succeeds or throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_id);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_translations);
				global::System.GC.KeepAlive (sources);
				global::System.GC.KeepAlive (translations);
			}
		}

	}
}
