/*
 * Wraps a Java event object built from three things: an event type string, a map of named property
 * values, and an optional boxed timestamp. This is the value that EventFilter.Passes tests. The
 * public constructor converts each argument to a JNI reference, creates the Java instance, and
 * then releases the temporary references. After that, the getters, the component methods and Copy
 * all call through the instance handle using the static _members table. Nothing is stored on the
 * managed side, so every read asks the Java object again.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace NorteRen.Models.EventFilter
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterEvent", DoNotGenerateAcw = true)]
	public sealed partial class EventFilterEvent : global::Java.Lang.Object {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']"
		internal static IntPtr class_ref {
			get {
				// Java class handle looked up by _members; ThresholdClass returns the same value.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// One table for the whole class, created once. It holds the class reference and the cached
		/// method lookups, keyed by method name and JNI signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterEvent", typeof (EventFilterEvent));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Tells the Java.Lang.Object base which Java class this wrapper binds, alongside
			// ThresholdType below.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// This empty constructor is used to provide a strongly-typed constructor for base type EventFilterEvent
		internal EventFilterEvent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']/constructor[@name='EventFilterEvent' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map&lt;java.lang.String, java.lang.Object&gt;'] and parameter[3][@type='java.lang.Double']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/util/Map;Ljava/lang/Double;)V", "")]
		public unsafe EventFilterEvent (string? eventType, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object?>? properties, global::Java.Lang.Double? timestamp) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set at this point means a Java instance is bound to this wrapper,
			// so no new one is made.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_eventType = JNIEnv.NewString (eventType);
			// The dictionary becomes a java.util.Map local reference with string keys and Java
			// object values. It is released in the finally block along with the string.
			IntPtr native_properties = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (properties);
			try {

				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue (native_properties);
				// The timestamp is a Java Double that already has a Java object behind it, so its
				// existing handle is passed. A null timestamp gives a zero handle and therefore a
				// Java null.
				__args [2] = new JniArgumentValue (timestamp == null ? IntPtr.Zero : ((global::Java.Lang.Object) timestamp).Handle);
				// These steps must run in this order: allocate the object, set its handle on the
				// wrapper, and only then run the Java constructor with the three arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/util/Map;Ljava/lang/Double;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/util/Map;Ljava/lang/Double;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
				JNIEnv.DeleteLocalRef (native_properties);
				// The dictionary and the Double are kept reachable until the Java constructor has
				// returned. This happens even if it throws.
				global::System.GC.KeepAlive (properties);
				global::System.GC.KeepAlive (timestamp);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']/method[@name='getEventType' and count(parameter)=0]"
		public unsafe string? EventType {
			[global::Android.Runtime.Register ("getEventType", "()Ljava/lang/String;", "")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getEventType.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']/method[@name='getProperties' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object?>? Properties {
			[global::Android.Runtime.Register ("getProperties", "()Ljava/util/Map;", "")]
			get {
				// Wraps the returned java.util.Map as an IDictionary from string to
				// Java.Lang.Object and takes over the local reference. The values stay typed as
				// Java objects.
				return global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getProperties.()Ljava/util/Map;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']/method[@name='getTimestamp' and count(parameter)=0]"
		public unsafe global::Java.Lang.Double? Timestamp {
			[global::Android.Runtime.Register ("getTimestamp", "()Ljava/lang/Double;", "")]
			get {
				// GetObject wraps the returned Double reference and gives null when Java returns
				// null, so callers must handle a missing timestamp.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTimestamp.()Ljava/lang/Double;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// component1 through component3 call the Java accessors Kotlin uses for destructuring.
			// Their return types match the three constructor parameters in order, and their
			// results are converted like EventType, Properties and Timestamp.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component1.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Ljava/util/Map;", "")]
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object?>? Component2 ()
		{
			// Converted the same way as the Properties getter.
			return global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component2.()Ljava/util/Map;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']/method[@name='component3' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component3", "()Ljava/lang/Double;", "")]
		public unsafe global::Java.Lang.Double? Component3 ()
		{
			// Wrapped the same way as the Timestamp getter, so a Java null comes back as null.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component3.()Ljava/lang/Double;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterEvent']/method[@name='copy' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map&lt;java.lang.String, java.lang.Object&gt;'] and parameter[3][@type='java.lang.Double']]"
		[global::Android.Runtime.Register ("copy", "(Ljava/lang/String;Ljava/util/Map;Ljava/lang/Double;)Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;", "")]
		public unsafe global::NorteRen.Models.EventFilter.EventFilterEvent? Copy (string? eventType, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object?>? properties, global::Java.Lang.Double? timestamp)
		{
			// Arguments are converted as in the constructor: the string and the map become local
			// references, and the Double passes its existing handle.
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			IntPtr native_properties = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (properties);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue (native_properties);
				__args [2] = new JniArgumentValue (timestamp == null ? IntPtr.Zero : ((global::Java.Lang.Object) timestamp).Handle);
				// The Java copy result is wrapped as an EventFilterEvent through GetObject, which
				// returns null for a zero reference.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Ljava/lang/String;Ljava/util/Map;Ljava/lang/Double;)Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;", this, __args);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Cleanup runs even when copy throws. It frees both local references and keeps the
				// managed arguments alive until this point.
				JNIEnv.DeleteLocalRef (native_eventType);
				JNIEnv.DeleteLocalRef (native_properties);
				global::System.GC.KeepAlive (properties);
				global::System.GC.KeepAlive (timestamp);
			}
		}

	}
}
