/*
 * Wraps a Java configuration object so managed code can create, read, change, copy and validate it
 * over JNI. Each constructor, property accessor and method turns its arguments into JNI values and
 * calls the matching Java member, found by name and descriptor in the static _members table. It
 * then turns the result back into a managed string, number, dictionary or wrapper. JNI references
 * made for a call are deleted in finally blocks, and managed wrappers whose raw handles were
 * passed are kept alive until the call returns. Two nested enum wrappers expose the logging-level
 * and token-frequency constants, each with its own member table.
 */
using System;
using Android.Runtime;

namespace NorteRen.Models {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/BrilevelConfiguration", DoNotGenerateAcw=true)]
	public sealed class BrilevelConfiguration : global::Java.Lang.Object {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/constructor[@name='BrilevelConfiguration' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BrilevelConfiguration () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero, so the handle is zero here unless this
			// wrapper was already bound to a Java object. Returning early in that case stops a
			// second Java instance from being created for the same wrapper.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			// Starts creating the Java object through the no-argument constructor "()V". Passing
			// the runtime type lets the peer machinery decide how to build the instance for this
			// managed type. The returned local reference belongs to this call until SetHandle
			// takes it over.
			global::Java.Interop.JniObjectReference h = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// With TransferLocalRef the wrapper takes ownership of the local reference, so h must
			// not be deleted afterwards. The handle is set before FinishCreateInstance so the
			// wrapper is already bound to its Java object when construction completes.
			base.SetHandle (h.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// Completes construction with no arguments. The descriptor must match the one given to
			// StartCreateInstance, or the two steps would name different Java constructors.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/constructor[@name='BrilevelConfiguration' and count(parameter)=18 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.brilevel.sdk.models.BrilevelConfiguration.HttpLoggingLevel'] and parameter[6][@type='int'] and parameter[7][@type='double'] and parameter[8][@type='double'] and parameter[9][@type='boolean'] and parameter[10][@type='boolean'] and parameter[11][@type='java.lang.Integer'] and parameter[12][@type='java.lang.Integer'] and parameter[13][@type='java.lang.String'] and parameter[14][@type='java.lang.String'] and parameter[15][@type='java.lang.String'] and parameter[16][@type='int'] and parameter[17][@type='java.util.HashMap'] and parameter[18][@type='com.brilevel.sdk.models.BrilevelConfiguration.TokenFrequency']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/util/Map;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;IDDZZLjava/lang/Integer;Ljava/lang/Integer;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ILjava/util/HashMap;Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;)V", "")]
		public unsafe BrilevelConfiguration (string projectToken, global::System.Collections.Generic.IDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>> projectRouteMap, string authorization, string baseURL, global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel httpLoggingLevel, int maxTries, double sessionTimeout, double campaignTTL, bool automaticSessionTracking, bool automaticPushNotification, global::Java.Lang.Integer pushIcon, global::Java.Lang.Integer pushAccentColor, string pushChannelName, string pushChannelDescription, string pushChannelId, int pushNotificationImportance, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> defaultProperties, global::NorteRen.Models.BrilevelConfiguration.TokenFrequency tokenTrackFrequency) : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the parameterless constructor: if a handle is already bound, no Java
			// object is made and none of the arguments below are converted.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			// Six strings and two dictionaries become new JNI local references before the try
			// block, and the finally block deletes each one. Without that, repeated construction
			// would keep filling the thread's local reference table.
			global::System.IntPtr native_projectToken = global::Android.Runtime.JNIEnv.NewString (projectToken);
			// The route map, keyed by EventType with lists of BrilevelProject as values, is turned
			// into a Java map handle for the parameter that the descriptor declares as
			// java.util.Map.
			global::System.IntPtr native_projectRouteMap = global::Android.Runtime.JavaDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>>.ToLocalJniHandle (projectRouteMap);
			global::System.IntPtr native_authorization = global::Android.Runtime.JNIEnv.NewString (authorization);
			global::System.IntPtr native_baseURL = global::Android.Runtime.JNIEnv.NewString (baseURL);
			global::System.IntPtr native_pushChannelName = global::Android.Runtime.JNIEnv.NewString (pushChannelName);
			global::System.IntPtr native_pushChannelDescription = global::Android.Runtime.JNIEnv.NewString (pushChannelDescription);
			global::System.IntPtr native_pushChannelId = global::Android.Runtime.JNIEnv.NewString (pushChannelId);
			// Default properties are converted the same way. The Java parameter in this slot is
			// declared as java.util.HashMap rather than Map, so argument 17 in the descriptor
			// spells out HashMap.
			global::System.IntPtr native_defaultProperties = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (defaultProperties);
			try {
				// Eighteen argument slots on the stack, one per Java parameter, where slot i
				// carries parameter i+1. JNI reads the values by position, not by name, so the
				// order must follow the descriptor exactly.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [18];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_projectToken);
				__args [1] = new global::Java.Interop.JniArgumentValue (native_projectRouteMap);
				__args [2] = new global::Java.Interop.JniArgumentValue (native_authorization);
				__args [3] = new global::Java.Interop.JniArgumentValue (native_baseURL);
				// The enum wrapper is passed by its existing handle instead of a new reference. A
				// null wrapper becomes IntPtr.Zero, which Java receives as null.
				__args [4] = new global::Java.Interop.JniArgumentValue (httpLoggingLevel == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) httpLoggingLevel).Handle);
				// Primitive run "IDDZZ" in the descriptor: parameters 6 to 10 go into __args[5] to
				// __args[9]. That is the int maxTries, the two doubles for session timeout and
				// campaign TTL, then two booleans.
				__args [5] = new global::Java.Interop.JniArgumentValue (maxTries);
				__args [6] = new global::Java.Interop.JniArgumentValue (sessionTimeout);
				__args [7] = new global::Java.Interop.JniArgumentValue (campaignTTL);
				// The two booleans fill the ZZ positions. Swapping automaticSessionTracking and
				// automaticPushNotification would still compile, but each value would land in the
				// other's parameter.
				__args [8] = new global::Java.Interop.JniArgumentValue (automaticSessionTracking);
				__args [9] = new global::Java.Interop.JniArgumentValue (automaticPushNotification);
				// Icon and accent colour are java.lang.Integer objects rather than int, so they
				// can be passed as null. Each is passed by its wrapper's handle, with IntPtr.Zero
				// for null.
				__args [10] = new global::Java.Interop.JniArgumentValue (pushIcon == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) pushIcon).Handle);
				__args [11] = new global::Java.Interop.JniArgumentValue (pushAccentColor == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) pushAccentColor).Handle);
				__args [12] = new global::Java.Interop.JniArgumentValue (native_pushChannelName);
				__args [13] = new global::Java.Interop.JniArgumentValue (native_pushChannelDescription);
				__args [14] = new global::Java.Interop.JniArgumentValue (native_pushChannelId);
				// pushNotificationImportance is the plain "I" that follows the three channel
				// strings, at index 15.
				__args [15] = new global::Java.Interop.JniArgumentValue (pushNotificationImportance);
				__args [16] = new global::Java.Interop.JniArgumentValue (native_defaultProperties);
				__args [17] = new global::Java.Interop.JniArgumentValue (tokenTrackFrequency == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) tokenTrackFrequency).Handle);
				// Creates the Java object with the full 18-parameter descriptor. The descriptor
				// text must be identical in StartCreateInstance and FinishCreateInstance, and its
				// parameter list must match the 18 filled slots.
				global::Java.Interop.JniObjectReference h = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/util/Map;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;IDDZZLjava/lang/Integer;Ljava/lang/Integer;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ILjava/util/HashMap;Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;)V", ((object) this).GetType (), __args);
				// The wrapper takes over h here, which is why h is not among the references
				// deleted in the finally block.
				base.SetHandle (h.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/util/Map;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;IDDZZLjava/lang/Integer;Ljava/lang/Integer;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ILjava/util/HashMap;Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;)V", this, __args);
			} finally {
				// Deletes every local reference made before the try, whether construction
				// succeeded or Java threw. A pending Java exception surfaces as a managed
				// exception after this cleanup runs.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_projectToken);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_projectRouteMap);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_authorization);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_baseURL);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_pushChannelName);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_pushChannelDescription);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_pushChannelId);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_defaultProperties);
				// KeepAlive keeps these managed objects reachable until after the JNI call,
				// because only their raw handles went into __args. Otherwise the collector could
				// finalize a wrapper and release its Java reference while Java was still reading
				// it.
				global::System.GC.KeepAlive (projectRouteMap);
				global::System.GC.KeepAlive (httpLoggingLevel);
				global::System.GC.KeepAlive (pushIcon);
				global::System.GC.KeepAlive (pushAccentColor);
				global::System.GC.KeepAlive (defaultProperties);
				global::System.GC.KeepAlive (tokenTrackFrequency);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getAuthorization' and count(parameter)=0]"
		public unsafe string Authorization {
			[global::Android.Runtime.Register ("getAuthorization", "()Ljava/lang/String;", "")]
			get
			{
				// The key is the Java method name, a dot, then its JNI descriptor. _members
				// resolves the method ID for that key and reuses it on later calls. The call is
				// nonvirtual, so it runs this exact Java class's method.
				const string __id = "getAuthorization.()Ljava/lang/String;";
				// The Java string arrives as a local reference. GetString copies it into a managed
				// string and, because of TransferLocalRef, releases that reference.
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setAuthorization", "(Ljava/lang/String;)V", "")]
			set
			{
				const string __id = "setAuthorization.(Ljava/lang/String;)V";
				// The new value becomes a local reference, deleted in finally even if the Java
				// setter throws.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					// Writes straight into the Java object. The wrapper keeps no managed copy, so
					// the next Authorization read calls the Java getter again.
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getAutomaticPushNotification' and count(parameter)=0]"
		public unsafe bool AutomaticPushNotification {
			[global::Android.Runtime.Register ("getAutomaticPushNotification", "()Z", "")]
			get
			{
				// Descriptor "()Z": no arguments and a boolean result.
				const string __id = "getAutomaticPushNotification.()Z";
				// A boolean result is a primitive, so there is no reference to release, unlike the
				// string getters.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setAutomaticPushNotification", "(Z)V", "")]
			set
			{
				const string __id = "setAutomaticPushNotification.(Z)V";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A bool argument needs no JNI reference and no cleanup, which is why this setter
				// has no try/finally, unlike the string setters.
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getAutomaticSessionTracking' and count(parameter)=0]"
		public unsafe bool AutomaticSessionTracking {
			[global::Android.Runtime.Register ("getAutomaticSessionTracking", "()Z", "")]
			get
			{
				const string __id = "getAutomaticSessionTracking.()Z";
				// The flag is read from Java on every access. Nothing is cached, so a change made
				// on the Java side shows up on the next read.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setAutomaticSessionTracking", "(Z)V", "")]
			set
			{
				const string __id = "setAutomaticSessionTracking.(Z)V";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				// Each assignment is one JNI call. Setting the same value twice calls the Java
				// setter twice.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getBaseURL' and count(parameter)=0]"
		public unsafe string BaseURL {
			[global::Android.Runtime.Register ("getBaseURL", "()Ljava/lang/String;", "")]
			get
			{
				// The base URL is held only by the Java object, so the managed string is rebuilt
				// from Java on each read.
				const string __id = "getBaseURL.()Ljava/lang/String;";
				// The result reference is taken over and released by GetString once the characters
				// are copied.
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setBaseURL", "(Ljava/lang/String;)V", "")]
			set
			{
				const string __id = "setBaseURL.(Ljava/lang/String;)V";
				// New local reference for the URL. The finally block frees it, so a throwing
				// setter still does not leak it.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getCampaignTTL' and count(parameter)=0]"
		public unsafe double CampaignTTL {
			[global::Android.Runtime.Register ("getCampaignTTL", "()D", "")]
			get
			{
				const string __id = "getCampaignTTL.()D";
				// Descriptor "()D": the value comes back as a double. No unit conversion happens
				// on this side.
				return _members.InstanceMethods.InvokeNonvirtualDoubleMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setCampaignTTL", "(D)V", "")]
			set
			{
				const string __id = "setCampaignTTL.(D)V";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The double is passed unchanged. No range check is made here, so any check on the
				// value has to happen in Java.
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getDefaultProperties' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> DefaultProperties {
			[global::Android.Runtime.Register ("getDefaultProperties", "()Ljava/util/HashMap;", "")]
			get
			{
				// Descriptor "()Ljava/util/HashMap;": the Java getter returns a HashMap, not just
				// a Map.
				const string __id = "getDefaultProperties.()Ljava/util/HashMap;";
				// FromJniHandle turns the returned map into a managed IDictionary of string to
				// Java.Lang.Object and takes over the returned local reference.
				return global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setDefaultProperties", "(Ljava/util/HashMap;)V", "")]
			set
			{
				const string __id = "setDefaultProperties.(Ljava/util/HashMap;)V";
				// Converts the managed dictionary into a Java map handle for the HashMap
				// parameter. The try/finally that follows frees that handle even when the Java
				// setter throws.
				IntPtr native_value = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
					// The managed dictionary stays reachable until the call returns, since only
					// its converted handle was passed.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getMainBrilevelProject' and count(parameter)=0]"
		public unsafe global::NorteRen.Models.BrilevelProject MainBrilevelProject {
			[global::Android.Runtime.Register ("getMainBrilevelProject", "()Lcom/brilevel/sdk/models/BrilevelProject;", "")]
			get
			{
				// There is no setter for this value in this wrapper; it can only be read back from
				// the Java object.
				const string __id = "getMainBrilevelProject.()Lcom/brilevel/sdk/models/BrilevelProject;";
				// GetObject wraps the returned reference as a BrilevelProject and takes over the
				// local reference.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelProject> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getMaxTries' and count(parameter)=0]"
		public unsafe int MaxTries {
			[global::Android.Runtime.Register ("getMaxTries", "()I", "")]
			get
			{
				const string __id = "getMaxTries.()I";
				// Descriptor "()I": int result, returned exactly as Java gives it, with no bounds
				// applied here.
				return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
			}
			[global::Android.Runtime.Register ("setMaxTries", "(I)V", "")]
			set
			{
				const string __id = "setMaxTries.(I)V";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				// The int is passed by value. Zero, negative or very large counts go to Java
				// unchecked on this side.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getProjectRouteMap' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>> ProjectRouteMap {
			[global::Android.Runtime.Register ("getProjectRouteMap", "()Ljava/util/Map;", "")]
			get
			{
				const string __id = "getProjectRouteMap.()Ljava/util/Map;";
				// Turns the Java Map into a managed dictionary keyed by EventType with lists of
				// BrilevelProject. Unlike DefaultProperties, this descriptor says Map rather than
				// HashMap.
				return global::Android.Runtime.JavaDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setProjectRouteMap", "(Ljava/util/Map;)V", "")]
			set
			{
				const string __id = "setProjectRouteMap.(Ljava/util/Map;)V";
				// The converted map handle is deleted and the managed dictionary kept alive in
				// finally. A Java exception from the setter therefore leaks neither.
				IntPtr native_value = global::Android.Runtime.JavaDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>>.ToLocalJniHandle (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getProjectToken' and count(parameter)=0]"
		public unsafe string ProjectToken {
			[global::Android.Runtime.Register ("getProjectToken", "()Ljava/lang/String;", "")]
			get
			{
				// Reads the project token from Java through a nonvirtual call; the string is
				// copied out and the local reference released.
				const string __id = "getProjectToken.()Ljava/lang/String;";
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setProjectToken", "(Ljava/lang/String;)V", "")]
			set
			{
				const string __id = "setProjectToken.(Ljava/lang/String;)V";
				// The token is converted into a local reference that lives only for this call and
				// is deleted in the finally block.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getPushAccentColor' and count(parameter)=0]"
		public unsafe global::Java.Lang.Integer PushAccentColor {
			[global::Android.Runtime.Register ("getPushAccentColor", "()Ljava/lang/Integer;", "")]
			get
			{
				const string __id = "getPushAccentColor.()Ljava/lang/Integer;";
				// Returns a java.lang.Integer wrapper rather than int, so callers must allow for
				// the value being absent. GetObject wraps the returned reference.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPushAccentColor", "(Ljava/lang/Integer;)V", "")]
			set
			{
				const string __id = "setPushAccentColor.(Ljava/lang/Integer;)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// No new reference is created: the wrapper's own handle is passed. Null
					// becomes IntPtr.Zero so Java receives null.
					__args [0] = new global::Java.Interop.JniArgumentValue (value == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the Integer wrapper alive through the call, because only its raw
					// handle was passed.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getPushChannelDescription' and count(parameter)=0]"
		public unsafe string PushChannelDescription {
			[global::Android.Runtime.Register ("getPushChannelDescription", "()Ljava/lang/String;", "")]
			get
			{
				// Copied out of Java on every read; the wrapper holds no channel text of its own.
				const string __id = "getPushChannelDescription.()Ljava/lang/String;";
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPushChannelDescription", "(Ljava/lang/String;)V", "")]
			set
			{
				const string __id = "setPushChannelDescription.(Ljava/lang/String;)V";
				// Local reference for the description string, freed in the finally block once the
				// setter returns or throws.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getPushChannelId' and count(parameter)=0]"
		public unsafe string PushChannelId {
			[global::Android.Runtime.Register ("getPushChannelId", "()Ljava/lang/String;", "")]
			get
			{
				// Same string read as the other channel getters, aimed at getPushChannelId.
				const string __id = "getPushChannelId.()Ljava/lang/String;";
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPushChannelId", "(Ljava/lang/String;)V", "")]
			set
			{
				const string __id = "setPushChannelId.(Ljava/lang/String;)V";
				// New local reference for the channel id, freed whether or not the Java setter
				// throws.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getPushChannelName' and count(parameter)=0]"
		public unsafe string PushChannelName {
			[global::Android.Runtime.Register ("getPushChannelName", "()Ljava/lang/String;", "")]
			get
			{
				// Reads the channel name held by the Java object and releases the returned
				// reference after copying.
				const string __id = "getPushChannelName.()Ljava/lang/String;";
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPushChannelName", "(Ljava/lang/String;)V", "")]
			set
			{
				const string __id = "setPushChannelName.(Ljava/lang/String;)V";
				// The name is converted into a local reference for the duration of the call only.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getPushIcon' and count(parameter)=0]"
		public unsafe global::Java.Lang.Integer PushIcon {
			[global::Android.Runtime.Register ("getPushIcon", "()Ljava/lang/Integer;", "")]
			get
			{
				const string __id = "getPushIcon.()Ljava/lang/Integer;";
				// The icon is a java.lang.Integer object, not a primitive int, so it can be
				// absent. GetObject takes over the returned reference.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPushIcon", "(Ljava/lang/Integer;)V", "")]
			set
			{
				const string __id = "setPushIcon.(Ljava/lang/Integer;)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// Passes the wrapper's handle directly, with IntPtr.Zero standing for a Java
					// null icon.
					__args [0] = new global::Java.Interop.JniArgumentValue (value == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					// The wrapper must outlive the JNI call, since Java is reading through its
					// handle.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getPushNotificationImportance' and count(parameter)=0]"
		public unsafe int PushNotificationImportance {
			[global::Android.Runtime.Register ("getPushNotificationImportance", "()I", "")]
			get
			{
				const string __id = "getPushNotificationImportance.()I";
				// Plain int read with no conversion or range mapping on the managed side.
				return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
			}
			[global::Android.Runtime.Register ("setPushNotificationImportance", "(I)V", "")]
			set
			{
				const string __id = "setPushNotificationImportance.(I)V";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The importance value goes to Java unchanged. Any range rule is left to the Java
				// setter.
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getSessionTimeout' and count(parameter)=0]"
		public unsafe double SessionTimeout {
			[global::Android.Runtime.Register ("getSessionTimeout", "()D", "")]
			get
			{
				const string __id = "getSessionTimeout.()D";
				// Double read from Java each time, in whatever unit the Java class keeps.
				return _members.InstanceMethods.InvokeNonvirtualDoubleMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setSessionTimeout", "(D)V", "")]
			set
			{
				const string __id = "setSessionTimeout.(D)V";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The timeout is passed as a raw double; zero or negative values are not rejected
				// here.
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getTokenTrackFrequency' and count(parameter)=0]"
		public unsafe global::NorteRen.Models.BrilevelConfiguration.TokenFrequency TokenTrackFrequency {
			[global::Android.Runtime.Register ("getTokenTrackFrequency", "()Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;", "")]
			get
			{
				// Descriptor "()L...$TokenFrequency;": the result is an object of the nested enum
				// class.
				const string __id = "getTokenTrackFrequency.()Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;";
				// Wraps the returned enum constant in the nested TokenFrequency wrapper and takes
				// over the local reference.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.TokenFrequency> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setTokenTrackFrequency", "(Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;)V", "")]
			set
			{
				const string __id = "setTokenTrackFrequency.(Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// The enum is passed by its wrapper's handle, and null maps to IntPtr.Zero.
					__args [0] = new global::Java.Interop.JniArgumentValue (value == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					// Holds the enum wrapper alive until the setter returns.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string Component1 ()
		{
			// Returns a String, the same type as constructor parameter 1, projectToken. Read by a
			// nonvirtual call and copied out with GetString.
			const string __id = "component1.()Ljava/lang/String;";
			return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component10' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component10", "()Z", "")]
		public unsafe bool Component10 ()
		{
			// Boolean, the same type as constructor parameter 10, automaticPushNotification. A
			// primitive result, so nothing to release.
			const string __id = "component10.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component11' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component11", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component11 ()
		{
			// java.lang.Integer, like constructor parameter 11, pushIcon. It is wrapped by
			// GetObject, which takes over the reference.
			const string __id = "component11.()Ljava/lang/Integer;";
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component12' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component12", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component12 ()
		{
			// java.lang.Integer, like constructor parameter 12, pushAccentColor.
			const string __id = "component12.()Ljava/lang/Integer;";
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component13' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component13", "()Ljava/lang/String;", "")]
		public unsafe string Component13 ()
		{
			// String, like constructor parameter 13, pushChannelName.
			const string __id = "component13.()Ljava/lang/String;";
			return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component14' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component14", "()Ljava/lang/String;", "")]
		public unsafe string Component14 ()
		{
			// String, like constructor parameter 14, pushChannelDescription.
			const string __id = "component14.()Ljava/lang/String;";
			return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component15' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component15", "()Ljava/lang/String;", "")]
		public unsafe string Component15 ()
		{
			// String, like constructor parameter 15, pushChannelId.
			const string __id = "component15.()Ljava/lang/String;";
			return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component16' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component16", "()I", "")]
		public unsafe int Component16 ()
		{
			// int, like constructor parameter 16, pushNotificationImportance.
			const string __id = "component16.()I";
			return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component17' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component17", "()Ljava/util/HashMap;", "")]
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> Component17 ()
		{
			// The HashMap result becomes a managed IDictionary, matching the type of constructor
			// parameter 17, defaultProperties.
			const string __id = "component17.()Ljava/util/HashMap;";
			return global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component18' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component18", "()Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;", "")]
		public unsafe global::NorteRen.Models.BrilevelConfiguration.TokenFrequency Component18 ()
		{
			// The TokenFrequency result, matching the type of constructor parameter 18, comes back
			// as the nested enum wrapper.
			const string __id = "component18.()Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;";
			return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.TokenFrequency> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Ljava/util/Map;", "")]
		public unsafe global::System.Collections.Generic.IDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>> Component2 ()
		{
			// A Map result converted to the same dictionary type as constructor parameter 2,
			// projectRouteMap.
			const string __id = "component2.()Ljava/util/Map;";
			return global::Android.Runtime.JavaDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component3' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component3", "()Ljava/lang/String;", "")]
		public unsafe string Component3 ()
		{
			// String, like constructor parameter 3, authorization.
			const string __id = "component3.()Ljava/lang/String;";
			return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component4' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component4", "()Ljava/lang/String;", "")]
		public unsafe string Component4 ()
		{
			// String, like constructor parameter 4, baseURL.
			const string __id = "component4.()Ljava/lang/String;";
			return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component5' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component5", "()Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;", "")]
		public unsafe global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel Component5 ()
		{
			// HttpLoggingLevel wrapper, matching the type of constructor parameter 5.
			const string __id = "component5.()Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;";
			return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component6' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component6", "()I", "")]
		public unsafe int Component6 ()
		{
			// int, like constructor parameter 6, maxTries.
			const string __id = "component6.()I";
			return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component7' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component7", "()D", "")]
		public unsafe double Component7 ()
		{
			// double, like constructor parameter 7, sessionTimeout.
			const string __id = "component7.()D";
			return _members.InstanceMethods.InvokeNonvirtualDoubleMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component8' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component8", "()D", "")]
		public unsafe double Component8 ()
		{
			// double, like constructor parameter 8, campaignTTL. Component7 and Component8 share a
			// descriptor and differ only by method name.
			const string __id = "component8.()D";
			return _members.InstanceMethods.InvokeNonvirtualDoubleMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='component9' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component9", "()Z", "")]
		public unsafe bool Component9 ()
		{
			// Boolean, like constructor parameter 9, automaticSessionTracking.
			const string __id = "component9.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='copy' and count(parameter)=18 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.brilevel.sdk.models.BrilevelConfiguration.HttpLoggingLevel'] and parameter[6][@type='int'] and parameter[7][@type='double'] and parameter[8][@type='double'] and parameter[9][@type='boolean'] and parameter[10][@type='boolean'] and parameter[11][@type='java.lang.Integer'] and parameter[12][@type='java.lang.Integer'] and parameter[13][@type='java.lang.String'] and parameter[14][@type='java.lang.String'] and parameter[15][@type='java.lang.String'] and parameter[16][@type='int'] and parameter[17][@type='java.util.HashMap'] and parameter[18][@type='com.brilevel.sdk.models.BrilevelConfiguration.TokenFrequency']]"
		[global::Android.Runtime.Register ("copy", "(Ljava/lang/String;Ljava/util/Map;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;IDDZZLjava/lang/Integer;Ljava/lang/Integer;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ILjava/util/HashMap;Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;)Lcom/brilevel/sdk/models/BrilevelConfiguration;", "")]
		public unsafe global::NorteRen.Models.BrilevelConfiguration Copy (string projectToken, global::System.Collections.Generic.IDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>> projectRouteMap, string authorization, string baseURL, global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel httpLoggingLevel, int maxTries, double sessionTimeout, double campaignTTL, bool automaticSessionTracking, bool automaticPushNotification, global::Java.Lang.Integer pushIcon, global::Java.Lang.Integer pushAccentColor, string pushChannelName, string pushChannelDescription, string pushChannelId, int pushNotificationImportance, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> defaultProperties, global::NorteRen.Models.BrilevelConfiguration.TokenFrequency tokenTrackFrequency)
		{
			// Converts the arguments the same way the 18-argument constructor does, but calls copy
			// on this Java object instead of creating one. Every one of the 18 values must be
			// supplied, because this overload has no defaults.
			global::System.IntPtr native_projectToken = global::Android.Runtime.JNIEnv.NewString (projectToken);
			global::System.IntPtr native_projectRouteMap = global::Android.Runtime.JavaDictionary<global::NorteRen.Models.EventType, global::System.Collections.Generic.IList<global::NorteRen.Models.BrilevelProject>>.ToLocalJniHandle (projectRouteMap);
			global::System.IntPtr native_authorization = global::Android.Runtime.JNIEnv.NewString (authorization);
			global::System.IntPtr native_baseURL = global::Android.Runtime.JNIEnv.NewString (baseURL);
			global::System.IntPtr native_pushChannelName = global::Android.Runtime.JNIEnv.NewString (pushChannelName);
			global::System.IntPtr native_pushChannelDescription = global::Android.Runtime.JNIEnv.NewString (pushChannelDescription);
			global::System.IntPtr native_pushChannelId = global::Android.Runtime.JNIEnv.NewString (pushChannelId);
			global::System.IntPtr native_defaultProperties = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (defaultProperties);
			try {
				// Same 18-slot layout as the constructor. For example, slot 17, index 16, holds
				// the default-properties handle, matching "Ljava/util/HashMap;" in the descriptor.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [18];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_projectToken);
				__args [1] = new global::Java.Interop.JniArgumentValue (native_projectRouteMap);
				__args [2] = new global::Java.Interop.JniArgumentValue (native_authorization);
				__args [3] = new global::Java.Interop.JniArgumentValue (native_baseURL);
				__args [4] = new global::Java.Interop.JniArgumentValue (httpLoggingLevel == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) httpLoggingLevel).Handle);
				__args [5] = new global::Java.Interop.JniArgumentValue (maxTries);
				__args [6] = new global::Java.Interop.JniArgumentValue (sessionTimeout);
				__args [7] = new global::Java.Interop.JniArgumentValue (campaignTTL);
				__args [8] = new global::Java.Interop.JniArgumentValue (automaticSessionTracking);
				__args [9] = new global::Java.Interop.JniArgumentValue (automaticPushNotification);
				__args [10] = new global::Java.Interop.JniArgumentValue (pushIcon == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) pushIcon).Handle);
				__args [11] = new global::Java.Interop.JniArgumentValue (pushAccentColor == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) pushAccentColor).Handle);
				__args [12] = new global::Java.Interop.JniArgumentValue (native_pushChannelName);
				__args [13] = new global::Java.Interop.JniArgumentValue (native_pushChannelDescription);
				__args [14] = new global::Java.Interop.JniArgumentValue (native_pushChannelId);
				__args [15] = new global::Java.Interop.JniArgumentValue (pushNotificationImportance);
				__args [16] = new global::Java.Interop.JniArgumentValue (native_defaultProperties);
				__args [17] = new global::Java.Interop.JniArgumentValue (tokenTrackFrequency == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) tokenTrackFrequency).Handle);
				const string __id = "copy.(Ljava/lang/String;Ljava/util/Map;Ljava/lang/String;Ljava/lang/String;Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;IDDZZLjava/lang/Integer;Ljava/lang/Integer;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ILjava/util/HashMap;Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;)Lcom/brilevel/sdk/models/BrilevelConfiguration;";
				try {
					// GetObject wraps the reference that copy returns as a BrilevelConfiguration
					// and takes over the local reference.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			} finally {
				// Runs after the return value has been built, so the argument references are freed
				// only once Java has finished the call.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_projectToken);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_projectRouteMap);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_authorization);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_baseURL);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_pushChannelName);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_pushChannelDescription);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_pushChannelId);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_defaultProperties);
				global::System.GC.KeepAlive (projectRouteMap);
				global::System.GC.KeepAlive (httpLoggingLevel);
				global::System.GC.KeepAlive (pushIcon);
				global::System.GC.KeepAlive (pushAccentColor);
				global::System.GC.KeepAlive (defaultProperties);
				global::System.GC.KeepAlive (tokenTrackFrequency);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='getHttpLoggingLevel' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getHttpLoggingLevel", "()Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;", "")]
		public unsafe global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel GetHttpLoggingLevel ()
		{
			// Logging level is exposed as a Get/Set method pair rather than a property; it reads
			// the Java getter each call.
			const string __id = "getHttpLoggingLevel.()Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;";
			// The enum constant comes back as a local reference that GetObject takes over.
			return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='setHttpLoggingLevel' and count(parameter)=1 and parameter[1][@type='com.brilevel.sdk.models.BrilevelConfiguration.HttpLoggingLevel']]"
		[global::Android.Runtime.Register ("setHttpLoggingLevel", "(Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;)V", "")]
		public unsafe void SetHttpLoggingLevel (global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel value)
		{
			const string __id = "setHttpLoggingLevel.(Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// Passes the enum wrapper's handle directly; null becomes IntPtr.Zero.
				__args [0] = new global::Java.Interop.JniArgumentValue (value == null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// The wrapper stays reachable until the Java setter returns.
				global::System.GC.KeepAlive (value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration']/method[@name='validate' and count(parameter)=0]"
		[global::Android.Runtime.Register ("validate", "()V", "")]
		public unsafe void Validate ()
		{
			// Descriptor "()V": no arguments and no result.
			const string __id = "validate.()V";
			// The outcome of validation is visible here only as whether the call throws. A Java
			// exception raised by validate reaches the caller as a managed exception.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Member table shared by every instance and bound to the Java class name. Every __id
		/// lookup in this class goes through it and reuses the IDs it has resolved.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/BrilevelConfiguration", typeof (BrilevelConfiguration));
		/// <summary>
		/// Hides the base class_ref with new and returns this Java class's reference handle from
		/// _members.
		/// </summary>
		internal static new global::System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hidden from the debugger and from editor completion, since it is plumbing for the base
		/// class rather than API for callers.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Points the Java.Lang.Object base at this class's member table instead of the base
			// class's table.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.IntPtr ThresholdClass {
			// Reports this Java class to the base class for its dispatch decisions.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type recorded in _members, which is this sealed wrapper type.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one. transfer says whether the wrapper
		/// takes over the given reference. This is the path used when results such as those of Copy
		/// or GetObject need a managed wrapper.
		/// </summary>
		internal BrilevelConfiguration (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.HttpLoggingLevel']"
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel", DoNotGenerateAcw=true)]
		public sealed class HttpLoggingLevel : global::Java.Lang.Enum {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.HttpLoggingLevel']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;", "")]
			public static unsafe global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel ValueOf (string value)
			{
				// valueOf looks a constant up by its Java name, such as "BODY".
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;";
				// The name becomes a local reference that the finally block deletes.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					// Static call on the enum class. An unknown name makes Java's enum valueOf
					// throw IllegalArgumentException, which reaches the caller as a managed
					// exception.
					global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					// Wraps the constant and takes over the returned local reference.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel> (__result.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.HttpLoggingLevel']/field[@name='BASIC']"
			[Register ("BASIC")]
			public static global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel Basic {
				get {
					// The key is the field name, a dot, then the field's type descriptor.
					const string __id = "BASIC.Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;";

					// Reads the static field on every access instead of caching the constant in a
					// managed field.
					var __v = _members.StaticFields.GetObjectValue (__id);
					// GetObject wraps the constant and takes over the reference from the field
					// read.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}


			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.HttpLoggingLevel']/field[@name='BODY']"
			[Register ("BODY")]
			public static global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel Body {
				get {
					const string __id = "BODY.Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;";

					// Same static read as Basic, aimed at the BODY constant.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}


			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.HttpLoggingLevel']/field[@name='HEADERS']"
			[Register ("HEADERS")]
			public static global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel Headers {
				get {
					const string __id = "HEADERS.Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;";

					// Fetches the HEADERS constant from the Java enum class each time it is read.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}


			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.HttpLoggingLevel']/field[@name='NONE']"
			[Register ("NONE")]
			public static global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel None {
				get {
					const string __id = "NONE.Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;";

					// Static read of NONE. Like the other constants, no managed copy is cached
					// between reads.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}


			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.HttpLoggingLevel']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;", "")]
			public static unsafe global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel[] Values ()
			{
				// values returns a Java array holding every constant of the enum.
				const string __id = "values.()[Lcom/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel;";
				try {
					// GetArray builds a managed array of HttpLoggingLevel wrappers from the Java
					// array and takes over the array's local reference.
					return (global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel[]) global::Android.Runtime.JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::NorteRen.Models.BrilevelConfiguration.HttpLoggingLevel));
				} finally {
				}
			}

			/// <summary>
			/// Member table for the nested enum class, separate from the outer class's table, so
			/// its static lookups resolve against the enum class.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel", typeof (HttpLoggingLevel));
			/// <summary>
			/// Handle of the enum's Java class reference, hiding the base class_ref with new.
			/// </summary>
			internal static new global::System.IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Hidden from the debugger and editor completion, like the outer class's member
			/// override.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Reports the enum's Java class to the base class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Reports the managed enum wrapper type from its member table.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing enum constant reference, as GetObject does for the static
			/// properties and ValueOf.
			/// </summary>
			internal HttpLoggingLevel (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.TokenFrequency']"
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency", DoNotGenerateAcw=true)]
		public sealed class TokenFrequency : global::Java.Lang.Enum {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.TokenFrequency']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;", "")]
			public static unsafe global::NorteRen.Models.BrilevelConfiguration.TokenFrequency ValueOf (string value)
			{
				// Looks a token-frequency constant up by its Java name, such as "DAILY".
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;";
				// Local reference for the name, deleted in finally whether or not valueOf throws.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					// Static valueOf on the TokenFrequency class. A name with no matching constant
					// makes Java throw IllegalArgumentException, which surfaces in managed code.
					global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					// Wraps the returned constant and takes over its local reference.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.TokenFrequency> (__result.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.TokenFrequency']/field[@name='DAILY']"
			[Register ("DAILY")]
			public static global::NorteRen.Models.BrilevelConfiguration.TokenFrequency Daily {
				get {
					const string __id = "DAILY.Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;";

					// Reads the DAILY static field freshly on each access.
					var __v = _members.StaticFields.GetObjectValue (__id);
					// Wraps the constant, taking over the reference from the field read.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.TokenFrequency> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}


			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.TokenFrequency']/field[@name='EVERY_LAUNCH']"
			[Register ("EVERY_LAUNCH")]
			public static global::NorteRen.Models.BrilevelConfiguration.TokenFrequency EveryLaunch {
				get {
					const string __id = "EVERY_LAUNCH.Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;";

					// Fetches EVERY_LAUNCH from the Java enum class; the managed name drops the
					// underscore.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.TokenFrequency> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}


			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.TokenFrequency']/field[@name='ON_TOKEN_CHANGE']"
			[Register ("ON_TOKEN_CHANGE")]
			public static global::NorteRen.Models.BrilevelConfiguration.TokenFrequency OnTokenChange {
				get {
					const string __id = "ON_TOKEN_CHANGE.Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;";

					// Fetches ON_TOKEN_CHANGE the same way. The Java name differs from the managed
					// property name, and only the Java name in __id is used for the lookup.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.BrilevelConfiguration.TokenFrequency> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}


			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='BrilevelConfiguration.TokenFrequency']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;", "")]
			public static unsafe global::NorteRen.Models.BrilevelConfiguration.TokenFrequency[] Values ()
			{
				// values returns a Java array with every TokenFrequency constant.
				const string __id = "values.()[Lcom/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency;";
				try {
					// Copies the Java array into a managed TokenFrequency array and takes over the
					// array reference.
					return (global::NorteRen.Models.BrilevelConfiguration.TokenFrequency[]) global::Android.Runtime.JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::NorteRen.Models.BrilevelConfiguration.TokenFrequency));
				} finally {
				}
			}

			/// <summary>
			/// Member table bound to the TokenFrequency Java class, used by its static fields and
			/// methods.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency", typeof (TokenFrequency));
			/// <summary>
			/// Handle of the TokenFrequency class reference, hiding the base class_ref.
			/// </summary>
			internal static new global::System.IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Hidden from the debugger and completion, as with the other peer-member overrides.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Reports the TokenFrequency Java class to the base class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Reports the managed TokenFrequency type recorded in its member table.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing TokenFrequency reference, as GetObject does for the constants
			/// above.
			/// </summary>
			internal TokenFrequency (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}		}
	}
}
