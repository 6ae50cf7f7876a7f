/*
 * Exposes a set of Java event-filter classes to .NET. The abstract EventFilterOperator has name,
 * operand-count and passes members that can be implemented on either side of the bridge, and
 * EventFilterOperatorInvoker forwards those abstract members to a Java object.
 * EventFilterOperatorException wraps a Java exception, and EventPropertyFilter pairs an attribute
 * with a constraint, with a nested Companion that builds such filters. Calls from .NET go through
 * each type's static _members, which looks up and caches Java method IDs by the JNI
 * name-and-signature strings. Calls from Java into .NET overrides enter through the static n_
 * callbacks, whose delegates the Get...Handler methods named in the Register attributes create on
 * first request. Each outgoing call turns its arguments into JNI handles, deletes any local
 * references it created and keeps managed arguments alive until the Java call returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models.EventFilter
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterOperator", DoNotGenerateAcw=true)]
	public abstract partial class EventFilterOperator : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']/field[@name='AnyOperandCount']"
		[Register ("ANY_OPERAND_COUNT")]
		public const int AnyOperandCount = (int) -1;

		/// <summary>
		/// Returns the JNI class handle of the bound Java class, resolved through _members, for use
		/// by other bindings in the assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object the shared static _members, so its invocation helpers
		/// resolve method IDs against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the base binding the JNI class handle that marks where this binding sits in the
		/// Java hierarchy; it is paired with ThresholdType below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the managed type registered for the Java class in _members, matched against the
		/// runtime type of the instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object: the handle is adopted rather than created, and transfer
		/// states whether this peer takes over the JNI reference or only borrows it.
		/// </summary>
		protected EventFilterOperator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates a new Java object through the Java no-argument constructor and binds it to this
		/// managed instance.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe EventFilterOperator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already nonzero when this managed object is being built as the peer of a
			// Java object that already exists; returning here avoids creating a second Java
			// instance.
			if (Handle != IntPtr.Zero)
				return;

			// Passes the actual runtime type rather than EventFilterOperator, so a .NET subclass
			// is created through its own Java class and not this abstract one.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// The new reference is bound between the start and finish steps, so the Java object
			// already maps to this managed peer when construction completes; TransferLocalRef lets
			// the peer take ownership of the local reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Holds the delegate that Java calls for getName; it stays null until GetGetNameHandler
		/// first builds it and is then reused.
		/// </summary>
		static Delegate? cb_getName;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Name, so the runtime calls it when it registers
		/// native methods for a .NET subclass; Java calls to getName on that subclass then reach
		/// n_GetName.
		/// </summary>
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName is null)
				cb_getName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetName);
			return cb_getName;
		}

		/// <summary>
		/// Entry point for Java calls to getName: it finds the managed peer of the Java this, reads
		/// Name (the subclass override) and returns a new Java string handle to the caller.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the this reference belongs to the current JNI call frame and
			// must not be freed by the peer lookup.
			var __this = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterOperator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		/// <summary>
		/// Holds the delegate for Java calls to getOperandCount, built on first request by
		/// GetGetOperandCountHandler.
		/// </summary>
		static Delegate? cb_getOperandCount;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on OperandCount; the delegate it returns wraps
		/// n_GetOperandCount for native registration.
		/// </summary>
		static Delegate GetGetOperandCountHandler ()
		{
			if (cb_getOperandCount is null)
				cb_getOperandCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetOperandCount);
			return cb_getOperandCount;
		}

		/// <summary>
		/// Entry point for Java calls to getOperandCount. The int result crosses JNI as a
		/// primitive, so no reference has to be created or freed.
		/// </summary>
		static int n_GetOperandCount (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterOperator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.OperandCount;
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to Java getName. A .NET subclass overrides it and is reached from Java through
		/// GetGetNameHandler, and EventFilterOperatorInvoker implements it by calling the Java
		/// method.
		/// </summary>
		public abstract string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get;
		}

		/// <summary>
		/// Bound to Java getOperandCount; it is overridden and dispatched the same way as Name.
		/// </summary>
		public abstract int OperandCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']/method[@name='getOperandCount' and count(parameter)=0]"
			[Register ("getOperandCount", "()I", "GetGetOperandCountHandler")]
			get;
		}

		/// <summary>
		/// Caches the delegate for Java calls to passes with three arguments. It stays null until
		/// the handler method below builds it once.
		/// </summary>
		static Delegate? cb_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Passes, so a .NET subclass receives Java passes calls
		/// through n_Passes... below.
		/// </summary>
		static Delegate GetPasses_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_Handler ()
		{
			if (cb_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_ is null)
				cb_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_Z) n_Passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_);
			return cb_passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_;
		}

		/// <summary>
		/// Entry point for Java calls to passes. It resolves the managed peer of this, turns the
		/// event and attribute handles into managed objects and the list handle into an IList,
		/// calls the managed Passes and returns its bool as the JNI boolean result.
		/// </summary>
		static bool n_Passes_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e, IntPtr native_attribute, IntPtr native_operands)
		{
			var __this = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterOperator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var e = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterEvent> (native_e, JniHandleOwnership.DoNotTransfer)!;
			// The attribute is looked up as the interface type IEventFilterAttribute, matching the
			// abstract Passes signature.
			var attribute = global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.IEventFilterAttribute> (native_attribute, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming java.util.List as JavaList<EventFilterOperand>, so the managed
			// override receives an IList whose elements are bound operand objects.
			var operands = global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventFilterOperand>.FromJniHandle (native_operands, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.Passes (e, attribute, operands);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']/method[@name='passes' and count(parameter)=3 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterEvent'] and parameter[2][@type='com.brilevel.sdk.models.eventfilter.EventFilterAttribute'] and parameter[3][@type='java.util.List&lt;com.brilevel.sdk.models.eventfilter.EventFilterOperand&gt;']]"
		[Register ("passes", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;Ljava/util/List;)Z", "GetPasses_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_Handler")]
		public abstract bool Passes (global::NorteRen.Models.EventFilter.EventFilterEvent e, global::NorteRen.Models.EventFilter.IEventFilterAttribute attribute, global::System.Collections.Generic.IList<NorteRen.Models.EventFilter.EventFilterOperand> operands);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']/method[@name='validate' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.brilevel.sdk.models.eventfilter.EventFilterOperand&gt;']]"
		[Register ("validate", "(Ljava/util/List;)Z", "")]
		public unsafe bool Validate (global::System.Collections.Generic.IList<NorteRen.Models.EventFilter.EventFilterOperand> operands)
		{
			// Turns the managed list into a local JNI reference to a Java list, which is deleted
			// in the finally block.
			IntPtr native_operands = global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventFilterOperand>.ToLocalJniHandle (operands);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_operands);
				// Nonvirtual call: the Java class's own validate runs even on a .NET subclass,
				// because Validate has no handler for overriding.
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("validate.(Ljava/util/List;)Z", this, __args);
				return __rm;
			} finally {
				// Frees the local reference from ToLocalJniHandle. Being in finally, it also runs
				// when the Java call throws, so repeated calls do not build up local references.
				JNIEnv.DeleteLocalRef (native_operands);
				// Keeps operands reachable until the Java call has returned, so its Java side
				// cannot be released while the list is still in use.
				GC.KeepAlive (operands);
			}
		}

		/// <summary>
		/// One static _members per bound type, shared by all instances. It names the Java class and
		/// the managed type and caches the method IDs used by the Invoke... and CreateInstance
		/// calls above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterOperator", typeof (EventFilterOperator));
		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator$Companion']"
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterOperator$Companion", DoNotGenerateAcw=true)]
		public sealed partial class Companion : global::Java.Lang.Object {
			/// <summary>
			/// Returns the JNI class handle of the Java Companion class, resolved through the
			/// Companion's own _members and not the outer class's.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Points the base helpers at the Companion's own _members, so its method IDs are
			/// looked up on the Companion class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Gives the Companion's JNI class handle as its threshold class, paired with
			/// ThresholdType below.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java Companion object; the runtime uses this when Java hands out a
			/// Companion reference.
			/// </summary>
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator$Companion']/constructor[@name='EventFilterOperator.Companion' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
			[Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker? _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when this object is being built as the peer of an existing Java
				// Companion.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null marker is sent as a null Java reference; any other marker is passed
					// by its Java handle.
					__args [0] = new JniArgumentValue (_constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					// Uses the Kotlin DefaultConstructorMarker signature, so creation needs the
					// Java constructor that takes exactly that one argument.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this.GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Keeps the marker alive until the Java constructor has finished with its
					// handle.
					GC.KeepAlive (_constructor_marker);
				}
			}

			/// <summary>
			/// Method-ID cache for the Java Companion class, separate from the outer operator's
			/// _members.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterOperator$Companion", typeof (EventFilterOperator.Companion));
		}

	}

	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterOperator", DoNotGenerateAcw=true)]
	internal partial class EventFilterOperatorInvoker : EventFilterOperator {
		/// <summary>
		/// The only constructor, so an invoker always wraps a Java object that already exists and
		/// never creates one.
		/// </summary>
		public EventFilterOperatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Returns the invoker's own _members, which names the same Java class as
		/// EventFilterOperator but records the invoker as the managed type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the invoker type from _members as the threshold type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Implements the abstract Name by calling the Java getName on the wrapped object.
		/// </summary>
		public override unsafe string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				// Abstract invocation is a virtual call, so it runs whatever getName the Java
				// object's concrete class provides.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// TransferLocalRef lets GetString free the returned local reference once it has
				// turned it into a .NET string.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Implements OperandCount by calling Java getOperandCount on the wrapped object.
		/// </summary>
		public override unsafe int OperandCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']/method[@name='getOperandCount' and count(parameter)=0]"
			[Register ("getOperandCount", "()I", "GetGetOperandCountHandler")]
			get {
				const string __id = "getOperandCount.()I";
				// The result is a primitive int, so no reference needs freeing afterwards.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperator']/method[@name='passes' and count(parameter)=3 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterEvent'] and parameter[2][@type='com.brilevel.sdk.models.eventfilter.EventFilterAttribute'] and parameter[3][@type='java.util.List&lt;com.brilevel.sdk.models.eventfilter.EventFilterOperand&gt;']]"
		[Register ("passes", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;Ljava/util/List;)Z", "GetPasses_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Ljava_util_List_Handler")]
		public override unsafe bool Passes (global::NorteRen.Models.EventFilter.EventFilterEvent e, global::NorteRen.Models.EventFilter.IEventFilterAttribute attribute, global::System.Collections.Generic.IList<NorteRen.Models.EventFilter.EventFilterOperand> operands)
		{
			// The key joins the Java method name and its JNI signature; _members uses it to find
			// and cache the method ID.
			const string __id = "passes.(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;Ljava/util/List;)Z";
			// Creates a local Java list reference for the operands, deleted in the finally block.
			IntPtr native_operands = global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventFilterOperand>.ToLocalJniHandle (operands);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null event is passed as a null Java reference; otherwise the event's own Java
				// handle is used.
				__args [0] = new JniArgumentValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				// The attribute must be a Java.Lang.Object to supply a handle; an
				// IEventFilterAttribute implementation that is not one makes this cast throw
				// InvalidCastException.
				__args [1] = new JniArgumentValue ((attribute == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attribute).Handle);
				__args [2] = new JniArgumentValue (native_operands);
				// Virtual call, so the wrapped object's own passes implementation decides the
				// result.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Deletes the list reference from 236 even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_operands);
				// Keeps e, attribute and operands reachable until passes returns, since only their
				// raw handles were passed to Java.
				GC.KeepAlive (e);
				GC.KeepAlive (attribute);
				GC.KeepAlive (operands);
			}
		}

		/// <summary>
		/// The same Java class as the abstract type, registered with EventFilterOperatorInvoker as
		/// the managed peer type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterOperator", typeof (EventFilterOperatorInvoker));
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperatorException']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterOperatorException", DoNotGenerateAcw=true)]
	public sealed partial class EventFilterOperatorException : global::Java.Lang.Exception {
		/// <summary>
		/// Returns the JNI class handle of the Java exception class through _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the base Java.Lang.Exception helpers at this exception's _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the exception class handle as its threshold class, paired with ThresholdType
		/// below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java exception object, for example one thrown on the Java side and
		/// surfaced in .NET.
		/// </summary>
		internal EventFilterOperatorException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperatorException']/constructor[@name='EventFilterOperatorException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe EventFilterOperatorException (string? message) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when this object is being built as the peer of a Java exception that
			// already exists.
			if (Handle != IntPtr.Zero)
				return;

			// Turns the message into a Java string, used only as a constructor argument and freed
			// in the finally block.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_message);
				// Uses the Java constructor that takes one String, with the runtime type so that
				// any matching Java class is used.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// Deletes the local string reference once the Java constructor has run, whether or
				// not it succeeded.
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

		/// <summary>
		/// Method-ID cache for the Java exception class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterOperatorException", typeof (EventFilterOperatorException));
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventPropertyFilter", DoNotGenerateAcw=true)]
	public sealed partial class EventPropertyFilter : global::Java.Lang.Object {
		/// <summary>
		/// Returns the JNI class handle of the Java EventPropertyFilter class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the base helpers at this filter's _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the filter's class handle as its threshold class, paired with ThresholdType below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java filter; Property, Timestamp and Copy results are also wrapped
		/// through GetObject rather than this constructor.
		/// </summary>
		internal EventPropertyFilter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter']/constructor[@name='EventPropertyFilter' and count(parameter)=2 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterAttribute'] and parameter[2][@type='com.brilevel.sdk.models.eventfilter.EventFilterConstraint']]"
		[Register (".ctor", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)V", "")]
		public unsafe EventPropertyFilter (global::NorteRen.Models.EventFilter.IEventFilterAttribute attribute, global::NorteRen.Models.EventFilter.IEventFilterConstraint constraint) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when this object is being built as the peer of a Java filter that
			// already exists.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Both interface arguments are cast to Java.Lang.Object to get their handles; an
				// implementation that is not a Java.Lang.Object throws InvalidCastException here.
				__args [0] = new JniArgumentValue ((attribute == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attribute).Handle);
				__args [1] = new JniArgumentValue ((constraint == null) ? IntPtr.Zero : ((global::Java.Lang.Object) constraint).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)V", this, __args);
			} finally {
				// Keeps both arguments alive until the Java constructor has used their handles.
				GC.KeepAlive (attribute);
				GC.KeepAlive (constraint);
			}
		}

		/// <summary>
		/// Reads the attribute from the Java object on each access; nothing is cached on the
		/// managed side.
		/// </summary>
		public unsafe global::NorteRen.Models.EventFilter.IEventFilterAttribute Attribute {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter']/method[@name='getAttribute' and count(parameter)=0]"
			[Register ("getAttribute", "()Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;", "")]
			get {
				const string __id = "getAttribute.()Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;";
				// Nonvirtual call, because the class is sealed and has no handler for overriding.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands the returned reference to GetObject, which releases it
				// after finding or creating the managed peer.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.IEventFilterAttribute> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the constraint from the Java object on each access, the same way as Attribute.
		/// </summary>
		public unsafe global::NorteRen.Models.EventFilter.IEventFilterConstraint Constraint {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter']/method[@name='getConstraint' and count(parameter)=0]"
			[Register ("getConstraint", "()Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;", "")]
			get {
				const string __id = "getConstraint.()Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.IEventFilterConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;", "")]
		public unsafe global::NorteRen.Models.EventFilter.IEventFilterAttribute Component1 ()
		{
			// Calls Java component1, the Kotlin-style positional accessor, and returns its
			// attribute-typed result.
			const string __id = "component1.()Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.IEventFilterAttribute> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;", "")]
		public unsafe global::NorteRen.Models.EventFilter.IEventFilterConstraint Component2 ()
		{
			// Calls Java component2 and returns its constraint-typed result.
			const string __id = "component2.()Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.IEventFilterConstraint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter']/method[@name='copy' and count(parameter)=2 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterAttribute'] and parameter[2][@type='com.brilevel.sdk.models.eventfilter.EventFilterConstraint']]"
		[Register ("copy", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)Lcom/brilevel/sdk/models/eventfilter/EventPropertyFilter;", "")]
		public unsafe global::NorteRen.Models.EventFilter.EventPropertyFilter Copy (global::NorteRen.Models.EventFilter.IEventFilterAttribute attribute, global::NorteRen.Models.EventFilter.IEventFilterConstraint constraint)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Null arguments become null Java references; what copy does with them depends on
				// the Java side.
				__args [0] = new JniArgumentValue ((attribute == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attribute).Handle);
				__args [1] = new JniArgumentValue ((constraint == null) ? IntPtr.Zero : ((global::Java.Lang.Object) constraint).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)Lcom/brilevel/sdk/models/eventfilter/EventPropertyFilter;", this, __args);
				// The returned reference is owned by the wrapper that GetObject finds or creates.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventPropertyFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps both arguments alive until copy returns.
				GC.KeepAlive (attribute);
				GC.KeepAlive (constraint);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter']/method[@name='passes' and count(parameter)=1 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterEvent']]"
		[Register ("passes", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Z", "")]
		public unsafe bool Passes (global::NorteRen.Models.EventFilter.EventFilterEvent e)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null event is passed to Java as a null reference.
				__args [0] = new JniArgumentValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("passes.(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Z", this, __args);
				return __rm;
			} finally {
				// Keeps the event alive until the Java test returns.
				GC.KeepAlive (e);
			}
		}

		/// <summary>
		/// Method-ID cache for the Java EventPropertyFilter class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventPropertyFilter", typeof (EventPropertyFilter));
		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter$Companion']"
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventPropertyFilter$Companion", DoNotGenerateAcw=true)]
		public sealed partial class Companion : global::Java.Lang.Object {
			/// <summary>
			/// Returns the JNI class handle of the Java EventPropertyFilter Companion class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Points the base helpers at the Companion's own _members.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Gives the Companion's class handle as its threshold class, paired with ThresholdType
			/// below.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java Companion object.
			/// </summary>
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter$Companion']/constructor[@name='EventPropertyFilter.Companion' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
			[Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker? _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when this object is being built as the peer of an existing Java
				// Companion.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null marker is passed as a null reference; otherwise its Java handle is
					// used.
					__args [0] = new JniArgumentValue (_constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					// Uses the constructor that takes the Kotlin marker, matching the Register
					// attribute.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this.GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Keeps the marker alive until construction finishes.
					GC.KeepAlive (_constructor_marker);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter$Companion']/method[@name='property' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.brilevel.sdk.models.eventfilter.EventFilterConstraint']]"
			[Register ("property", "(Ljava/lang/String;Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)Lcom/brilevel/sdk/models/eventfilter/EventPropertyFilter;", "")]
			public unsafe global::NorteRen.Models.EventFilter.EventPropertyFilter Property (string name, global::NorteRen.Models.EventFilter.IEventFilterConstraint constraint)
			{
				// Turns the property name into a local Java string for the call, deleted in the
				// finally block.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_name);
					__args [1] = new JniArgumentValue ((constraint == null) ? IntPtr.Zero : ((global::Java.Lang.Object) constraint).Handle);
					// Calls the Java property factory, which builds a filter from a property name
					// and a constraint, and wraps the filter it returns.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("property.(Ljava/lang/String;Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)Lcom/brilevel/sdk/models/eventfilter/EventPropertyFilter;", this, __args);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventPropertyFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the name string and keeps the constraint reachable whether the Java
					// call returns or throws.
					JNIEnv.DeleteLocalRef (native_name);
					GC.KeepAlive (constraint);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventPropertyFilter$Companion']/method[@name='timestamp' and count(parameter)=1 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterConstraint']]"
			[Register ("timestamp", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)Lcom/brilevel/sdk/models/eventfilter/EventPropertyFilter;", "")]
			public unsafe global::NorteRen.Models.EventFilter.EventPropertyFilter Timestamp (global::NorteRen.Models.EventFilter.IEventFilterConstraint constraint)
			{
				// Builds a timestamp filter from one constraint through the Java timestamp method;
				// it allocates no string, so only the constraint needs keeping alive.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((constraint == null) ? IntPtr.Zero : ((global::Java.Lang.Object) constraint).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("timestamp.(Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint;)Lcom/brilevel/sdk/models/eventfilter/EventPropertyFilter;", this, __args);
					// Wraps the returned filter through GetObject, which takes ownership of the
					// local reference.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventPropertyFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (constraint);
				}
			}

			/// <summary>
			/// Method-ID cache for the Java EventPropertyFilter Companion class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventPropertyFilter$Companion", typeof (EventPropertyFilter.Companion));
		}

	}
}
