/*
 * Wraps a Java string-constraint object for .NET through JNI, so managed code can build
 * constraints and test them against events. Every member goes through a static JniPeerMembers
 * table keyed by the Java class name. The nested Companion has its own table for the Java
 * companion class, and its factory methods return new wrapped constraints. Arguments become JNI
 * references and are handed to the Java method by its name-and-signature string. Local references
 * the wrapper creates are freed in finally blocks, GC.KeepAlive holds managed arguments until the
 * native call returns, and results come back as local references that the returned wrapper takes
 * over.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models.EventFilter {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/StringConstraint", DoNotGenerateAcw=true)]
	public sealed class StringConstraint : global::Java.Lang.Object, global::NorteRen.Models.EventFilter.IEventFilterConstraint {
		/// <summary>
		/// Raw JNI class handle for the Java class, read from the shared _members table; it is
		/// internal, for JNI calls that need the class rather than an instance.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this type's member table in place of its own, so members
		/// inherited from it resolve against this Java class and not against java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this wrapper is
		/// bound to; the runtime compares them with the actual type to tell a direct instance from
		/// a managed subclass when dispatching calls.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// This is the managed type recorded when _members was created, which is StringConstraint
		/// itself.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object: transfer says whether the wrapper takes over
		/// javaReference and frees it, or must make its own reference first. The runtime activates
		/// peers through this constructor when a JNI call returns a StringConstraint, as in the
		/// GetObject calls below.
		/// </summary>
		internal StringConstraint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Member table for the Java class named by this JNI type string. Method IDs are looked up
		/// through it by name and signature, so the string must match the Java class exactly or no
		/// call can resolve.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/eventfilter/StringConstraint", typeof (StringConstraint));

		/// <summary>
		/// Exposes the static Companion field described by the field info below. It is read through
		/// the outer class's _members, because this static class has no table of its own.
		/// </summary>
		public static class InterfaceConsts {
			// Field.Info: @JvmField public static final com.brilevel.sdk.models.eventfilter.EventFilterConstraint.Companion Companion
			[global::Android.Runtime.Register ("Companion")]
			public static global::NorteRen.Models.EventFilter.EventFilterConstraintCompanion Companion {
				get {
					// The field is fetched again on every access. The key joins the field name and
					// its JNI type descriptor, and TransferLocalRef hands the returned local
					// reference to the wrapper so it is released there.
					var __id = _members.StaticFields.GetObjectValue ("Companion.Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint$Companion;");
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterConstraintCompanion> (__id.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']"
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/StringConstraint$Companion", DoNotGenerateAcw=true)]
		public sealed class Companion : global::Java.Lang.Object {
			/// <summary>
			/// Inside Companion, _members names the Companion's own table and hides the outer one,
			/// so this handle and every call below target the Java companion class, not
			/// StringConstraint.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Same wrapping constructor as the outer class; it is used when a Java companion
			/// instance comes back through JNI.
			/// </summary>
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Companion's own member table; the $Companion suffix is how JNI names the nested Java
			/// class.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/eventfilter/StringConstraint$Companion", typeof (Companion));

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/constructor[@name='StringConstraint.Companion' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
			[global::Android.Runtime.Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero Handle means this peer is already bound to a Java object, so no second
				// Java instance is created for it.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// One JNI argument slot on the stack, valid only within this call; it carries
					// the marker's handle.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (_constructor_marker);
					// Creation happens in two steps. StartCreateInstance yields the new Java
					// object, and SetHandle binds it to this wrapper and takes over the local
					// reference. Only then does FinishCreateInstance run the Java constructor with
					// the same signature and arguments, so the peer is already bound when that
					// constructor runs.
					SetHandle (
							_members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", GetType (), __args).Handle,
							JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Keeps the managed marker from being collected while the native call still
					// uses its handle.
					global::System.GC.KeepAlive (_constructor_marker);
				}
			}

			/// <summary>
			/// Each read makes a fresh nonvirtual call to the Java getter on this companion
			/// instance; nothing is cached on the managed side.
			/// </summary>
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint HasNoValue {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='getHasNoValue' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getHasNoValue", "()Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
				get {
					// Nonvirtual call: the method is found on the companion class and invoked
					// directly, with null meaning no arguments.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getHasNoValue.()Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, null);
					// TransferLocalRef lets the wrapper own and release the returned reference.
					// The ! only silences the nullable warning, so a null from Java would still
					// come back as null.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Counterpart of HasNoValue, backed by the getHasValue getter and read the same way.
			/// </summary>
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint HasValue {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='getHasValue' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getHasValue", "()Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
				get {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getHasValue.()Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, null);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='contains' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("contains", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? Contains (string? substring)
			{
				// Copies the .NET string into a new Java string local reference. The finally block
				// deletes it even when the call throws, so repeated calls do not pile up local
				// references.
				var native_substring = JNIEnv.NewString (substring);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_substring);
					// The lookup key is the Java method name and its JNI signature joined by a
					// dot; changing either one without the Java side makes the method
					// unresolvable.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("contains.(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					// Unlike the getters above, no ! is applied: the return type is nullable, so a
					// null from Java reaches the caller as null.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_substring);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='doesNotContain' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("doesNotContain", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? DoesNotContain (string? substring)
			{
				// Marshalled like Contains: one string local reference is created per call and
				// deleted in finally; only the Java method differs.
				var native_substring = JNIEnv.NewString (substring);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_substring);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("doesNotContain.(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_substring);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='doesNotEqual' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("doesNotEqual", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? DoesNotEqual (string? other)
			{
				// The parameter is passed through unchanged as the single Java string argument of
				// doesNotEqual.
				var native_other = JNIEnv.NewString (other);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_other);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("doesNotEqual.(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_other);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='endsWith' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("endsWith", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? EndsWith (string? suffix)
			{
				// The suffix follows the same string marshalling, sent to the Java endsWith
				// method.
				var native_suffix = JNIEnv.NewString (suffix);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_suffix);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("endsWith.(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_suffix);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='equals' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("equals", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? Equals (string? other)
			{
				// This overloads object.Equals. A call whose argument is typed string binds here
				// and returns a constraint wrapper rather than a bool, while an object-typed
				// argument still reaches the inherited Equals.
				var native_other = JNIEnv.NewString (other);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_other);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("equals.(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_other);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='isIn' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]"
			[global::Android.Runtime.Register ("isIn", "(Ljava/util/List;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? IsIn (global::System.Collections.Generic.IList<string?>? list)
			{
				// Builds a Java list local reference from the managed list for the call; finally
				// deletes it, and GC.KeepAlive keeps the managed list reachable until the Java
				// method has returned.
				var native_list = global::Android.Runtime.JavaList<string?>.ToLocalJniHandle (list);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_list);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("isIn.(Ljava/util/List;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_list);
					GC.KeepAlive (list);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='isNotSet' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isNotSet", "()Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint IsNotSet ()
			{
				// No-argument factory: the argument pointer is null and the result carries the
				// same non-null assertion as the Companion getters.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("isNotSet.()Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, null);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='isSet' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isSet", "()Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint IsSet ()
			{
				// Counterpart of IsNotSet for the isSet Java method, with no arguments.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("isSet.()Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, null);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='notIn' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]"
			[global::Android.Runtime.Register ("notIn", "(Ljava/util/List;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? NotIn (global::System.Collections.Generic.IList<string?>? list)
			{
				// Same list marshalling as IsIn, sent to the notIn Java method; the local list
				// reference is deleted in finally.
				var native_list = global::Android.Runtime.JavaList<string?>.ToLocalJniHandle (list);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_list);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("notIn.(Ljava/util/List;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_list);
					GC.KeepAlive (list);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='regex' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("regex", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? Regex (string? regex)
			{
				// The pattern travels as an ordinary Java string; nothing on this side checks or
				// compiles it.
				var native_regex = JNIEnv.NewString (regex);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_regex);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("regex.(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_regex);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint.Companion']/method[@name='startsWith' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("startsWith", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
			public unsafe global::NorteRen.Models.EventFilter.StringConstraint? StartsWith (string? prefix)
			{
				// The prefix is marshalled like the other single-string factories, and its local
				// reference is deleted in finally.
				var native_prefix = JNIEnv.NewString (prefix);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_prefix);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("startsWith.(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_prefix);
				}
			}

		}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']/constructor[@name='StringConstraint' and count(parameter)=2 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterOperator'] and parameter[2][@type='java.util.List&lt;com.brilevel.sdk.models.eventfilter.EventFilterOperand&gt;']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;Ljava/util/List;)V", "")]
		public unsafe StringConstraint (global::NorteRen.Models.EventFilter.EventFilterOperator @operator, global::System.Collections.Generic.IList<global::NorteRen.Models.EventFilter.EventFilterOperand?>? operands) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the Companion constructor: a peer that already has a Java
			// object is not given a second one.
			if (Handle != IntPtr.Zero)
				return;

			// The managed operands are turned into a Java list local reference before creation;
			// finally releases it after the constructor has run.
			var native_operands = global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventFilterOperand>.ToLocalJniHandle (operands);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The operator wrapper goes in as its existing JNI reference with no conversion.
				// The same buffer is reused by FinishCreateInstance below.
				__args [0] = new JniArgumentValue (@operator);
				__args [1] = new JniArgumentValue (native_operands);
				SetHandle (
					_members.InstanceMethods.StartCreateInstance ("(Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;Ljava/util/List;)V", GetType (), __args).Handle,
					JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance takes the same signature and argument buffer as
				// StartCreateInstance, so the Java constructor receives the same operator and
				// operands.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;Ljava/util/List;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_operands);
				// Both managed arguments stay reachable until the Java constructor has returned,
				// so their handles remain valid during the call.
				GC.KeepAlive (@operator);
				GC.KeepAlive (operands);
			}
		}

		/// <summary>
		/// Each read calls the Java getter and wraps the returned java.util.List as a managed IList
		/// backed by that Java object; FromJniHandle takes over the local reference.
		/// </summary>
		public unsafe global::System.Collections.Generic.IList<global::NorteRen.Models.EventFilter.EventFilterOperand?>? Operands {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']/method[@name='getOperands' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getOperands", "()Ljava/util/List;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getOperands.()Ljava/util/List;", this, null);
				return global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventFilterOperand?>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Operator and Type use InvokeAbstractObjectMethod, which dispatches on the object's
		/// runtime Java class. Operands, the componentN calls, Copy and the factories are called
		/// nonvirtually.
		/// </summary>
		public unsafe global::NorteRen.Models.EventFilter.EventFilterOperator Operator {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']/method[@name='getOperator' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getOperator", "()Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getOperator.()Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;", this, null);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterOperator> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// GetString copies the Java string into a .NET string and releases the local reference.
		/// </summary>
		public unsafe string? Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']/method[@name='getType' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getType.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;", "")]
		public unsafe global::NorteRen.Models.EventFilter.EventFilterOperator Component1 ()
		{
			// Component1 and Component2 call the Kotlin componentN accessors nonvirtually; by
			// their return types they yield the operator and the operand list. Component2, unlike
			// Operands, applies no ! to its result.
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("component1.()Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;", this, null);
			return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterOperator> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::NorteRen.Models.EventFilter.EventFilterOperand?>? Component2 ()
		{
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("component2.()Ljava/util/List;", this, null);
			return global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventFilterOperand?>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']/method[@name='copy' and count(parameter)=2 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterOperator'] and parameter[2][@type='java.util.List&lt;com.brilevel.sdk.models.eventfilter.EventFilterOperand&gt;']]"
		[global::Android.Runtime.Register ("copy", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;Ljava/util/List;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", "")]
		public unsafe global::NorteRen.Models.EventFilter.StringConstraint Copy (global::NorteRen.Models.EventFilter.EventFilterOperator @operator, global::System.Collections.Generic.IList<global::NorteRen.Models.EventFilter.EventFilterOperand?>? operands)
		{
			// Copy marshals its arguments like the constructor, then makes an ordinary method call
			// on this instance and wraps the StringConstraint it returns.
			var native_operands = global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventFilterOperand>.ToLocalJniHandle (operands);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new JniArgumentValue (@operator);
				__args [1] = new JniArgumentValue (native_operands);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;Ljava/util/List;)Lcom/brilevel/sdk/models/eventfilter/StringConstraint;", this, __args);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.StringConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_operands);
				GC.KeepAlive (@operator);
				GC.KeepAlive (operands);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='StringConstraint']/method[@name='passes' and count(parameter)=2 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterEvent'] and parameter[2][@type='com.brilevel.sdk.models.eventfilter.EventFilterAttribute']]"
		[global::Android.Runtime.Register ("passes", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;)Z", "")]
		public unsafe bool Passes (global::NorteRen.Models.EventFilter.EventFilterEvent? e, global::NorteRen.Models.EventFilter.IEventFilterAttribute? attribute)
		{
			// The event and attribute wrappers go in as their JNI references, and both are kept
			// alive in finally until the call ends. The Java signature expects an
			// EventFilterAttribute, while the managed parameter is typed IEventFilterAttribute.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (e);
				__args [1] = new JniArgumentValue (attribute);
				// Abstract dispatch, so the passes method of the object's runtime Java class runs;
				// its boolean comes back unchanged.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("passes.(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;)Z", this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (e);
				GC.KeepAlive (attribute);
			}
		}

	}
}
