/*
 * Wraps a Java event-filter object so managed code can do five things with it: build one from an
 * event type string and a list of EventPropertyFilter items, read those values back, copy it with
 * new values, test an EventFilterEvent against it through Passes, and get its string form from
 * Serialize. Every member forwards to the Java object through the JNI member table held in the
 * static _members. Arguments are passed as JNI references, and temporary ones are released in
 * finally blocks. The public constructor must create and attach the Java instance first, because
 * each getter and method calls through that instance handle. The nested Companion type wraps the
 * class's Kotlin companion object in the same way.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace NorteRen.Models.EventFilter
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']"
	[global::Android.Runtime.Register("com/brilevel/sdk/models/eventfilter/EventFilter", DoNotGenerateAcw = true)]
	public sealed partial class EventFilter : global::Java.Lang.Object {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']"
		internal static IntPtr class_ref {
			// Returns the JNI handle of the Java class that _members resolved from the class name,
			// the same value ThresholdClass gives.
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Shared by every instance, this binds the Java class name to this managed type and caches
		/// the class reference and the method lookups that all calls below go through. The key
		/// strings passed to it must match the Java method name and JNI signature exactly, or the
		/// lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilter", typeof (EventFilter));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives the Java.Lang.Object base this class's member table, so its own JNI calls use
			// these bindings.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the bound Java class handle to the base type, taken from the same table as
			// class_ref.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type registered with _members, paired with ThresholdClass above.
			get { return _members.ManagedPeerType; }
		}

		// This empty constructor is used to provide a strongly-typed constructor for base type EventFilter
		internal EventFilter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']/constructor[@name='EventFilter' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.List']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/util/List;)V", "")]
		public unsafe EventFilter (string? eventType, global::System.Collections.Generic.IList<NorteRen.Models.EventFilter.EventPropertyFilter?>? filter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given a zero handle, so a non-zero handle here means a Java
			// instance is already attached to this wrapper. In that case the constructor keeps it
			// instead of creating another.
			if (Handle != IntPtr.Zero)
				return;

			// Both arguments become JNI local references that must be freed in the finally block;
			// the managed list is turned into a java.util.List reference for the Java constructor.
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			IntPtr native_filter = global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventPropertyFilter>.ToLocalJniHandle (filter);
			try {

				// The argument array lives on the stack, and its order must match the JNI
				// signature: the string goes in slot 0 and the list in slot 1.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue (native_filter);
				// StartCreateInstance allocates the Java object, then SetHandle binds it to this
				// wrapper and takes over the local reference. Only after that does
				// FinishCreateInstance run the Java constructor with the arguments. Both calls
				// need the same signature string.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/util/List;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/util/List;)V", this, __args);
			} finally {
				// Runs whether or not construction throws, so the temporary string and list
				// references never outlive the constructor. KeepAlive keeps the managed list
				// reachable until the JNI call has finished with it.
				JNIEnv.DeleteLocalRef (native_eventType);
				JNIEnv.DeleteLocalRef (native_filter);
				global::System.GC.KeepAlive (filter);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']/method[@name='getEventType' and count(parameter)=0]"
		public unsafe string? EventType {
			[global::Android.Runtime.Register ("getEventType", "()Ljava/lang/String;", "")]
			get {
				// Each read calls the Java getter again. GetString turns the returned reference
				// into a managed string and, because of TransferLocalRef, releases that local
				// reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getEventType.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']/method[@name='getFilter' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IList<NorteRen.Models.EventFilter.EventPropertyFilter?>? Filter {
			[global::Android.Runtime.Register ("getFilter", "()Ljava/util/List;", "")]
			get {
				// Wraps the returned java.util.List reference as an IList of EventPropertyFilter
				// and takes ownership of the local reference. Every read makes a new JNI call and
				// builds a new wrapper.
				return global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventPropertyFilter>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getFilter.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// Calls the Java component1 method, the accessor name Kotlin uses when an object is
			// destructured; the string is converted and released as in EventType.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component1.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<NorteRen.Models.EventFilter.EventPropertyFilter?>? Component2 ()
		{
			// Calls the Java component2 method and wraps the list result the same way the Filter
			// getter does.
			return global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventPropertyFilter>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component2.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']/method[@name='copy' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.List']]"
		[global::Android.Runtime.Register ("copy", "(Ljava/lang/String;Ljava/util/List;)Lcom/brilevel/sdk/models/eventfilter/EventFilter;", "")]
		public unsafe global::NorteRen.Models.EventFilter.EventFilter? Copy (string? eventType, global::System.Collections.Generic.IList<NorteRen.Models.EventFilter.EventPropertyFilter?>? filter)
		{
			// The arguments are turned into local references exactly as in the public constructor
			// and released in the finally block below.
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			IntPtr native_filter = global::Android.Runtime.JavaList<global::NorteRen.Models.EventFilter.EventPropertyFilter>.ToLocalJniHandle (filter);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue (native_filter);
				// Calls the Java copy method on this instance. GetObject then wraps the returned
				// reference as an EventFilter, or returns null when the reference is zero.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Ljava/lang/String;Ljava/util/List;)Lcom/brilevel/sdk/models/eventfilter/EventFilter;", this, __args);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Cleanup runs even if copy throws, and KeepAlive holds the managed list until the
				// call is done.
				JNIEnv.DeleteLocalRef (native_eventType);
				JNIEnv.DeleteLocalRef (native_filter);
				global::System.GC.KeepAlive (filter);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']/method[@name='passes' and count(parameter)=1 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterEvent']]"
		[global::Android.Runtime.Register ("passes", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Z", "")]
		public unsafe bool Passes (global::NorteRen.Models.EventFilter.EventFilterEvent? e)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null event is sent as a zero handle, so e = null reaches the Java passes
				// method as a Java null. Otherwise the event's existing JNI handle is passed
				// without making a new reference.
				__args [0] = new JniArgumentValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				// Returns the Java boolean result directly. The KeepAlive in finally keeps the
				// event's wrapper, and so its handle, valid until the call returns.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("passes.(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Z", this, __args);
			} finally {
				global::System.GC.KeepAlive (e);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter']/method[@name='serialize' and count(parameter)=0]"
		[global::Android.Runtime.Register ("serialize", "()Ljava/lang/String;", "")]
		public unsafe string? Serialize ()
		{
			// Returns the string that the Java serialize method produces, converted and released
			// as in EventType.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("serialize.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter.Companion']"
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilter$Companion", DoNotGenerateAcw = true)]
		public sealed partial class Companion : global::Java.Lang.Object {
			// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter.Companion']"
			internal static IntPtr class_ref {
				get {
					// Handle of the companion's Java class, resolved by the Companion's own
					// _members.
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// A separate member table for the nested Java class, so Companion calls never go
			/// through the outer EventFilter bindings.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilter$Companion", typeof (Companion));

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Reports the companion's Java class and managed type to the base, as the outer
				// class does.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			// This empty constructor is used to provide a strongly-typed constructor for base type Companion
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilter.Companion']/constructor[@name='EventFilter.Companion' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
			[global::Android.Runtime.Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker? _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same guard as the outer constructor: an attached handle means the Java instance
				// already exists.
				if (Handle != IntPtr.Zero)
					return;

				try {

					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The marker exists only to select this constructor signature. A null marker
					// is sent as a zero handle; a non-null one passes its existing handle.
					__args [0] = new JniArgumentValue (_constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					// Creation follows the same three steps as the outer constructor, in the same
					// order: allocate, attach the handle, then run the Java constructor.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this.GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// No local references were made here, so the finally block only keeps the
					// marker's wrapper alive through the call.
					global::System.GC.KeepAlive (_constructor_marker);
				}
			}

		}
	}
}
