/*
 * Wraps a Java in-app message object so .NET code can create it, read its values and run its three
 * filter checks. Every member follows one path. .NET arguments become JNI values: strings as
 * short-lived local references, wrapper objects as their existing handles, numbers as primitives.
 * The Java member is then invoked non-virtually through the shared _members table by a
 * "name.signature" key, and the result is turned back into a .NET string, primitive or wrapper.
 * Construction must finish before any other member is used, since each call needs the Java handle
 * this peer holds. The nested WhenMappings type carries only peer plumbing for a second Java
 * class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {
	/// <summary>
	/// Register ties this type to the Java class by its JNI name, and DoNotGenerateAcw stops the
	/// build from emitting a Java callable wrapper, so the Java class has to be present in the
	/// bound library at run time.
	/// </summary>
	[Register ("com/brilevel/sdk/models/InAppMessage", DoNotGenerateAcw=true)]
	public sealed class InAppMessage : Java.Lang.Object {
		/// <summary>
		/// Reads the JNI class handle held by _members; C# runs the static field initialiser before
		/// any static member is first used, so the handle is available on first access.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Used by the runtime when an existing Java reference is wrapped instead of created here;
		/// transfer says whether this peer takes over the given reference or leaves it to the
		/// caller.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		internal InAppMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// This single table binds the JNI class name to this managed type, and every constructor,
		/// method and property below looks up its Java member through it by a "name.signature"
		/// string. A key that does not match the Java class exactly fails when the call is made,
		/// not when the code is built.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/brilevel/sdk/models/InAppMessage", typeof (InAppMessage));

		/// <summary>
		/// Returning the shared table lets the base Java.Lang.Object machinery resolve members
		/// against this class rather than a base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType below, reports to the base type which JNI class this binding
		/// stands for.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type recorded in _members is InAppMessage itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/constructor[@name='InAppMessage' and count(parameter)=12 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.brilevel.sdk.models.InAppMessagePayload'] and parameter[6][@type='int'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='com.brilevel.sdk.models.eventfilter.EventFilter'] and parameter[9][@type='com.brilevel.sdk.models.DateFilter'] and parameter[10][@type='java.lang.Integer'] and parameter[11][@type='java.lang.Long'] and parameter[12][@type='java.lang.Long']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/InAppMessagePayload;ILjava/lang/String;Lcom/brilevel/sdk/models/eventfilter/EventFilter;Lcom/brilevel/sdk/models/DateFilter;Ljava/lang/Integer;Ljava/lang/Long;Ljava/lang/Long;)V", "")]
		public unsafe InAppMessage (string? id, string? name, string? rawMessageType, string? rawFrequency, global::NorteRen.Models.InAppMessagePayload? payload, int variantId, string? variantName, global::NorteRen.Models.EventFilter.EventFilter? trigger, global::NorteRen.Models.DateFilter? dateFilter, global::Java.Lang.Integer? priority, global::Java.Lang.Long? delay, global::Java.Lang.Long? timeout)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes a zero handle without ownership, so normally no Java object
			// exists when the body starts. A nonzero Handle means the peer is already attached to
			// a Java instance, and the body returns so that a second Java object is not created.
			if (Handle != IntPtr.Zero)
				return;

			// Each of the five string arguments becomes a new Java string held as a JNI local
			// reference. This constructor owns these references and releases them in the finally
			// block, whether or not construction succeeds.
			IntPtr native_id = Android.Runtime.JNIEnv.NewString (id);
			IntPtr native_name = Android.Runtime.JNIEnv.NewString (name);
			IntPtr native_rawMessageType = Android.Runtime.JNIEnv.NewString (rawMessageType);
			IntPtr native_rawFrequency = Android.Runtime.JNIEnv.NewString (rawFrequency);
			IntPtr native_variantName = Android.Runtime.JNIEnv.NewString (variantName);
			try {
				// Twelve slots on the stack are filled in the exact order of the JNI signature:
				// four strings, payload, int, string, trigger, date filter, Integer, Long, Long.
				// Reordering either the slots or the signature sends values into the wrong Java
				// parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue [12];
				__args [0] = new JniArgumentValue (native_id);
				__args [1] = new JniArgumentValue (native_name);
				__args [2] = new JniArgumentValue (native_rawMessageType);
				__args [3] = new JniArgumentValue (native_rawFrequency);
				// A null wrapper is sent as a zero handle, which JNI reads as a Java null.
				// Otherwise the wrapper's own handle is borrowed, and no new reference is created
				// that would need cleanup.
				__args [4] = new JniArgumentValue (payload == null ? IntPtr.Zero : ((global::Java.Lang.Object) payload).Handle);
				__args [5] = new JniArgumentValue (variantId);
				__args [6] = new JniArgumentValue (native_variantName);
				__args [7] = new JniArgumentValue (trigger == null ? IntPtr.Zero : ((global::Java.Lang.Object) trigger).Handle);
				__args [8] = new JniArgumentValue (dateFilter == null ? IntPtr.Zero : ((global::Java.Lang.Object) dateFilter).Handle);
				// priority, delay and timeout are boxed Java Integer and Long objects, so unlike
				// variantId each of them may be null.
				__args [9] = new JniArgumentValue (priority == null ? IntPtr.Zero : ((global::Java.Lang.Object) priority).Handle);
				__args [10] = new JniArgumentValue (delay == null ? IntPtr.Zero : ((global::Java.Lang.Object) delay).Handle);
				__args [11] = new JniArgumentValue (timeout == null ? IntPtr.Zero : ((global::Java.Lang.Object) timeout).Handle);
				// Begins creation from the signature and this.GetType(); the class is sealed, so
				// that type is always InAppMessage.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/InAppMessagePayload;ILjava/lang/String;Lcom/brilevel/sdk/models/eventfilter/EventFilter;Lcom/brilevel/sdk/models/DateFilter;Ljava/lang/Integer;Ljava/lang/Long;Ljava/lang/Long;)V", this.GetType (), __args);
				// The returned local reference is handed over with TransferLocalRef, so the peer
				// owns it and nothing here deletes it. Handle is set before FinishCreateInstance,
				// so it is already in place when the Java constructor runs.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same signature and argument array; if it
				// throws, the finally block still releases the strings.
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/InAppMessagePayload;ILjava/lang/String;Lcom/brilevel/sdk/models/eventfilter/EventFilter;Lcom/brilevel/sdk/models/DateFilter;Ljava/lang/Integer;Ljava/lang/Long;Ljava/lang/Long;)V", this, __args);
			} finally {
				// Deleting the string local references stops the JNI local reference table from
				// growing when many messages are built in one native frame. Under JNI rules this
				// does not free a string the Java object has stored elsewhere.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_id);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_rawMessageType);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_rawFrequency);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_variantName);
				// The six wrapper arguments were passed as raw handles, which the garbage
				// collector cannot see. KeepAlive holds each wrapper, and with it its Java
				// reference, until the Java call has returned. The strings need no such step
				// because the local references above own their Java copies.
				GC.KeepAlive (payload);
				GC.KeepAlive (trigger);
				GC.KeepAlive (dateFilter);
				GC.KeepAlive (priority);
				GC.KeepAlive (delay);
				GC.KeepAlive (timeout);
			}
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='applyDateFilter' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("applyDateFilter", "(J)Z", "")]
		public unsafe bool ApplyDateFilter (long currentTimeSeconds)
		{
			// The key joins the Java name and signature and must match the Register attribute: J
			// is the JNI code for long and Z for boolean. The Java result is returned unchanged.
			const string __id = "applyDateFilter.(J)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The value crosses as a 64-bit primitive with no unit conversion, so a
				// millisecond timestamp would reach Java as a count 1,000 times too large. No
				// reference is created, which is why the finally block is empty.
				__args [0] = new JniArgumentValue (currentTimeSeconds);
				// A non-virtual call runs the implementation declared on this Java class directly.
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='applyEventFilter' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='java.lang.Double']]"
		[Register ("applyEventFilter", "(Ljava/lang/String;Ljava/util/Map;Ljava/lang/Double;)Z", "")]
		public unsafe bool ApplyEventFilter (string? eventType, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object?>? properties, global::Java.Lang.Double? timestamp)
		{
			// Takes three reference arguments, event type, property map and timestamp, and returns
			// the Java boolean.
			const string __id = "applyEventFilter.(Ljava/lang/String;Ljava/util/Map;Ljava/lang/Double;)Z";
			// eventType is copied into a new Java string held as a local reference; it is released
			// in the finally block.
			IntPtr native_eventType = Android.Runtime.JNIEnv.NewString (eventType);
			// The .NET dictionary is turned into a local reference to a Java Map, which Java then
			// reads; this reference is also released in the finally block.
			IntPtr native_properties = Android.Runtime.JavaDictionary<string, global::Java.Lang.Object?>.ToLocalJniHandle (properties);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue (native_properties);
				// timestamp is a boxed Java Double, so a null timestamp reaches Java as null, not
				// as zero.
				__args [2] = new JniArgumentValue (timestamp == null ? IntPtr.Zero : ((global::Java.Lang.Object) timestamp).Handle);
				// Both the string and the map are only borrowed for this call; the method hands
				// back the boolean and keeps nothing.
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Both local references created above are deleted even when the Java method
				// throws.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_eventType);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_properties);
				// properties and timestamp stay reachable until the call has returned, so their
				// Java references cannot be released in the middle of it.
				GC.KeepAlive (properties);
				GC.KeepAlive (timestamp);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='applyFrequencyFilter' and count(parameter)=2 and parameter[1][@type='com.brilevel.sdk.models.InAppMessageDisplayState'] and parameter[2][@type='java.util.Date']]"
		[Register ("applyFrequencyFilter", "(Lcom/brilevel/sdk/models/InAppMessageDisplayState;Ljava/util/Date;)Z", "")]
		public unsafe bool ApplyFrequencyFilter (global::NorteRen.Models.InAppMessageDisplayState? displayState, global::Java.Util.Date? sessionStartDate)
		{
			// Both arguments are existing wrappers, so only their handles are borrowed and no
			// local references are made.
			const string __id = "applyFrequencyFilter.(Lcom/brilevel/sdk/models/InAppMessageDisplayState;Ljava/util/Date;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null displayState or sessionStartDate is sent as a Java null.
				__args [0] = new JniArgumentValue (displayState == null ? IntPtr.Zero : ((global::Java.Lang.Object) displayState).Handle);
				__args [1] = new JniArgumentValue (sessionStartDate == null ? IntPtr.Zero : ((global::Java.Lang.Object) sessionStartDate).Handle);
				// Returns the Java boolean unchanged; how frequency is judged is decided on the
				// Java side.
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// With no local references to delete, the finally block only keeps the two
				// wrappers alive across the call.
				GC.KeepAlive (displayState);
				GC.KeepAlive (sessionStartDate);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getDateFilter' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe global::NorteRen.Models.DateFilter? DateFilter {
			[Register ("getDateFilter", "()Lcom/brilevel/sdk/models/DateFilter;", "")] get {
				// Each read makes a fresh JNI call; nothing is cached on the managed side.
				const string __id = "getDateFilter.()Lcom/brilevel/sdk/models/DateFilter;";
				try {
				// The object result comes back as a JNI local reference owned by this getter until
				// it is handed on.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// GetObject with TransferLocalRef takes ownership of that local reference and
					// returns a DateFilter wrapper, so it must not also be deleted here. A Java
					// null yields null.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.DateFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getDelay' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe global::Java.Lang.Long? Delay {
			[Register ("getDelay", "()Ljava/lang/Long;", "")] get {
				// The value is a boxed Java Long and is null when Java returns null.
				const string __id = "getDelay.()Ljava/lang/Long;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The wrapper takes over the local reference, as in DateFilter.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getFrequency' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe global::NorteRen.Models.InAppMessageFrequency Frequency {
			[Register ("getFrequency", "()Lcom/brilevel/sdk/models/InAppMessageFrequency;", "")] get {
				// Reads the typed frequency object, while RawFrequency below reads a string; each
				// is a separate call into Java.
				const string __id = "getFrequency.()Lcom/brilevel/sdk/models/InAppMessageFrequency;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The local reference is transferred to the returned InAppMessageFrequency
					// wrapper.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.InAppMessageFrequency> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getId' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe string? Id {
			[Register ("getId", "()Ljava/lang/String;", "")] get {
				// Each read calls into Java again.
				const string __id = "getId.()Ljava/lang/String;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// GetString copies the Java string into a .NET string and, because of
					// TransferLocalRef, releases the local reference. A Java null becomes null.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getMessageType' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe global::NorteRen.Models.InAppMessageType MessageType {
			[Register ("getMessageType", "()Lcom/brilevel/sdk/models/InAppMessageType;", "")] get {
				// Reads the typed message-type object, while RawMessageType below reads a string;
				// each is a separate call into Java.
				const string __id = "getMessageType.()Lcom/brilevel/sdk/models/InAppMessageType;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The local reference is transferred to the returned InAppMessageType wrapper.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.InAppMessageType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getName' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe string? Name {
			[Register ("getName", "()Ljava/lang/String;", "")] get {
				// Same string path as Id, under a different key.
				const string __id = "getName.()Ljava/lang/String;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Copies the string and releases the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getPayload' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe global::NorteRen.Models.InAppMessagePayload? Payload {
			[Register ("getPayload", "()Lcom/brilevel/sdk/models/InAppMessagePayload;", "")] get {
				// The payload comes back as a wrapper over the Java object.
				const string __id = "getPayload.()Lcom/brilevel/sdk/models/InAppMessagePayload;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// A Java null yields null; otherwise the wrapper owns the local reference.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.InAppMessagePayload> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getPriority' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe global::Java.Lang.Integer? Priority {
			[Register ("getPriority", "()Ljava/lang/Integer;", "")] get {
				// A boxed Java Integer, null when Java returns null, unlike the primitive
				// VariantId.
				const string __id = "getPriority.()Ljava/lang/Integer;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The wrapper takes over the local reference.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getRawFrequency' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe string RawFrequency {
			[Register ("getRawFrequency", "()Ljava/lang/String;", "")] get {
				// The string is read from Java on every access.
				const string __id = "getRawFrequency.()Ljava/lang/String;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Copies the string and releases the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getRawMessageType' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe string RawMessageType {
			[Register ("getRawMessageType", "()Ljava/lang/String;", "")] get {
				// Read on every access, like RawFrequency.
				const string __id = "getRawMessageType.()Ljava/lang/String;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Copies the string and releases the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getTimeout' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe global::Java.Lang.Long? Timeout {
			[Register ("getTimeout", "()Ljava/lang/Long;", "")] get {
				// A boxed Java Long, handled the same way as Delay.
				const string __id = "getTimeout.()Ljava/lang/Long;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The wrapper takes over the local reference.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getTrigger' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe global::NorteRen.Models.EventFilter.EventFilter? Trigger {
			[Register ("getTrigger", "()Lcom/brilevel/sdk/models/eventfilter/EventFilter;", "")] get {
				// The trigger is an EventFilter wrapper over the Java object.
				const string __id = "getTrigger.()Lcom/brilevel/sdk/models/eventfilter/EventFilter;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// A Java null yields null; otherwise the wrapper owns the local reference.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getVariantId' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe int VariantId {
			[Register ("getVariantId", "()I", "")] get {
				// The result is a primitive int, so no reference is returned and nothing has to be
				// transferred or released.
				const string __id = "getVariantId.()I";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='getVariantName' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe string? VariantName {
			[Register ("getVariantName", "()Ljava/lang/String;", "")] get {
				const string __id = "getVariantName.()Ljava/lang/String;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// Each ComponentN method calls the Java member of the same name. Its return type
			// matches the Nth constructor parameter, here the first string.
			const string __id = "component1.()Ljava/lang/String;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Copies the string and releases the local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component10' and count(parameter)=0]"
		[Register ("component10", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer? Component10 ()
		{
			// The Integer return type matches the tenth constructor parameter, the same type as
			// Priority.
			const string __id = "component10.()Ljava/lang/Integer;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The wrapper takes over the local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component11' and count(parameter)=0]"
		[Register ("component11", "()Ljava/lang/Long;", "")]
		public unsafe global::Java.Lang.Long? Component11 ()
		{
			// Returns a Long, the type of the eleventh constructor parameter.
			const string __id = "component11.()Ljava/lang/Long;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component12' and count(parameter)=0]"
		[Register ("component12", "()Ljava/lang/Long;", "")]
		public unsafe global::Java.Lang.Long? Component12 ()
		{
			// Component11 and Component12 share the Long type, so only the index tells them apart.
			const string __id = "component12.()Ljava/lang/Long;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Ljava/lang/String;", "")]
		public unsafe string? Component2 ()
		{
			// Returns a string, the type of the second constructor parameter.
			const string __id = "component2.()Ljava/lang/String;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Ljava/lang/String;", "")]
		public unsafe string? Component3 ()
		{
			// Returns a string, the type of the third constructor parameter.
			const string __id = "component3.()Ljava/lang/String;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Ljava/lang/String;", "")]
		public unsafe string? Component4 ()
		{
			// Returns a string, the type of the fourth constructor parameter.
			const string __id = "component4.()Ljava/lang/String;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component5' and count(parameter)=0]"
		[Register ("component5", "()Lcom/brilevel/sdk/models/InAppMessagePayload;", "")]
		public unsafe global::NorteRen.Models.InAppMessagePayload? Component5 ()
		{
			// Returns a payload wrapper, the type of the fifth constructor parameter.
			const string __id = "component5.()Lcom/brilevel/sdk/models/InAppMessagePayload;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.InAppMessagePayload> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component6' and count(parameter)=0]"
		[Register ("component6", "()I", "")]
		public unsafe int Component6 ()
		{
			// The primitive int matches the sixth constructor parameter and is read with the Int32
			// helper, so no reference is involved.
			const string __id = "component6.()I";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component7' and count(parameter)=0]"
		[Register ("component7", "()Ljava/lang/String;", "")]
		public unsafe string? Component7 ()
		{
			// Returns a string, the type of the seventh constructor parameter.
			const string __id = "component7.()Ljava/lang/String;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component8' and count(parameter)=0]"
		[Register ("component8", "()Lcom/brilevel/sdk/models/eventfilter/EventFilter;", "")]
		public unsafe global::NorteRen.Models.EventFilter.EventFilter? Component8 ()
		{
			// Returns an EventFilter, the type of the eighth constructor parameter.
			const string __id = "component8.()Lcom/brilevel/sdk/models/eventfilter/EventFilter;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='component9' and count(parameter)=0]"
		[Register ("component9", "()Lcom/brilevel/sdk/models/DateFilter;", "")]
		public unsafe global::NorteRen.Models.DateFilter? Component9 ()
		{
			// Returns a DateFilter, the type of the ninth constructor parameter.
			const string __id = "component9.()Lcom/brilevel/sdk/models/DateFilter;";
			try {
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.DateFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessage']/method[@name='copy' and count(parameter)=12 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.brilevel.sdk.models.InAppMessagePayload'] and parameter[6][@type='int'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='com.brilevel.sdk.models.eventfilter.EventFilter'] and parameter[9][@type='com.brilevel.sdk.models.DateFilter'] and parameter[10][@type='java.lang.Integer'] and parameter[11][@type='java.lang.Long'] and parameter[12][@type='java.lang.Long']]"
		[Register ("copy", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/InAppMessagePayload;ILjava/lang/String;Lcom/brilevel/sdk/models/eventfilter/EventFilter;Lcom/brilevel/sdk/models/DateFilter;Ljava/lang/Integer;Ljava/lang/Long;Ljava/lang/Long;)Lcom/brilevel/sdk/models/InAppMessage;", "")]
		public unsafe global::NorteRen.Models.InAppMessage? Copy (string? id, string? name, string? rawMessageType, string? rawFrequency, global::NorteRen.Models.InAppMessagePayload? payload, int variantId, string? variantName, global::NorteRen.Models.EventFilter.EventFilter? trigger, global::NorteRen.Models.DateFilter? dateFilter, global::Java.Lang.Integer? priority, global::Java.Lang.Long? delay, global::Java.Lang.Long? timeout)
		{
			// Takes the same twelve arguments in the same order as the constructor, but calls a
			// Java instance method on this object and returns an InAppMessage. Every argument has
			// to be given: a null string or wrapper is sent to Java as null, not skipped.
			const string __id = "copy.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/InAppMessagePayload;ILjava/lang/String;Lcom/brilevel/sdk/models/eventfilter/EventFilter;Lcom/brilevel/sdk/models/DateFilter;Ljava/lang/Integer;Ljava/lang/Long;Ljava/lang/Long;)Lcom/brilevel/sdk/models/InAppMessage;";
			// The five string arguments become local references that this method owns until the
			// finally block.
			IntPtr native_id = Android.Runtime.JNIEnv.NewString (id);
			IntPtr native_name = Android.Runtime.JNIEnv.NewString (name);
			IntPtr native_rawMessageType = Android.Runtime.JNIEnv.NewString (rawMessageType);
			IntPtr native_rawFrequency = Android.Runtime.JNIEnv.NewString (rawFrequency);
			IntPtr native_variantName = Android.Runtime.JNIEnv.NewString (variantName);
			try {
				// The slot order must match both the signature in the key and the constructor's
				// order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [12];
				__args [0] = new JniArgumentValue (native_id);
				__args [1] = new JniArgumentValue (native_name);
				__args [2] = new JniArgumentValue (native_rawMessageType);
				__args [3] = new JniArgumentValue (native_rawFrequency);
				__args [4] = new JniArgumentValue (payload == null ? IntPtr.Zero : ((global::Java.Lang.Object) payload).Handle);
				__args [5] = new JniArgumentValue (variantId);
				__args [6] = new JniArgumentValue (native_variantName);
				__args [7] = new JniArgumentValue (trigger == null ? IntPtr.Zero : ((global::Java.Lang.Object) trigger).Handle);
				__args [8] = new JniArgumentValue (dateFilter == null ? IntPtr.Zero : ((global::Java.Lang.Object) dateFilter).Handle);
				__args [9] = new JniArgumentValue (priority == null ? IntPtr.Zero : ((global::Java.Lang.Object) priority).Handle);
				__args [10] = new JniArgumentValue (delay == null ? IntPtr.Zero : ((global::Java.Lang.Object) delay).Handle);
				__args [11] = new JniArgumentValue (timeout == null ? IntPtr.Zero : ((global::Java.Lang.Object) timeout).Handle);
				// A non-virtual object call; its result is a local reference to the InAppMessage
				// that Java returns.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// GetObject wraps that reference and takes ownership of it; a Java null becomes
				// null.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.InAppMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the string references exactly as the constructor does, including when
				// the Java call throws.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_id);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_rawMessageType);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_rawFrequency);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_variantName);
				// Keeps the six borrowed wrappers alive until the Java call has returned.
				GC.KeepAlive (payload);
				GC.KeepAlive (trigger);
				GC.KeepAlive (dateFilter);
				GC.KeepAlive (priority);
				GC.KeepAlive (delay);
				GC.KeepAlive (timeout);
			}
		}

		/// <summary>
		/// The JNI name uses $ to name a class nested inside the outer Java class; this binding
		/// again relies on the Java class already existing.
		/// </summary>
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/InAppMessage$WhenMappings", DoNotGenerateAcw=true)]
		public sealed class WhenMappings : global::Java.Lang.Object {
			/// <summary>
			/// Within this nested class, _members refers to its own field, which hides the outer
			/// one, so class_ref returns the nested Java class's handle and not InAppMessage's.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// This is the only constructor, and it wraps an existing reference, so .NET code
			/// cannot create instances of this class itself.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
			internal WhenMappings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// This is a separate table from the outer class's, bound to the nested JNI name.
			/// </summary>
			static readonly JniPeerMembers _members =  new XAPeerMembers ("com/brilevel/sdk/models/InAppMessage$WhenMappings", typeof (InAppMessage.WhenMappings));

			/// <summary>
			/// Gives the base machinery this class's own table.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Reports the nested class's JNI handle.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Reports WhenMappings as the managed type.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}
		}

	}
}
