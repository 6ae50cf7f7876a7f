using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Java.Interop;
using Java.Lang;
using Com.NorteRen.Util;
using Kotlin.Jvm.Functions;
using Android.App;

using JObject = Java.Lang.Object;
using JString = Java.Lang.String;

namespace NorteRen
{
	/// <summary>
	/// Represents the Java class <c>Exponea</c>. Wrapped to be used in the Xamarin.Android application.
	/// </summary>
	/// Java package: <see langword="com.exponea.sdk"/>\n
	/// Java full name: <see langword="com.exponea.sdk.Exponea"/>
	[Register("com/exponea/sdk/Exponea", DoNotGenerateAcw = true)]
	public sealed class Exponea
		: JObject
	{
		/// <summary>
		/// Force data flush and send all stored events now.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.flushData"/>\n
		/// Java declaration:<code><![CDATA[\npublic final void flushData();\n]]></code>
		public void FlushData()
		{
			// Delegates with a null completion callback.
			FlushData(null);
		}

		/// <summary>
		/// Resets all user identification data in NorteRen. After this function, the SDK functions like a new instance is launched. Ensures user privacy and compliance with regulations.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.anonymize"/>\n
		/// Java declaration:<code><![CDATA[\npublic final void anonymize();\n]]></code>
		public void Anonymize()
		{
			// Passing null for both arguments anonymizes without switching the project or the
			// project route map.
			Anonymize(null, null);
		}

		/// <summary>
		/// Resets all user identification data in NorteRen. After this function, the SDK functions like a new instance is launched. Ensures user privacy and compliance with regulations. Switches project.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.anonymize"/>\n
		/// Java declaration:<code><![CDATA[\npublic final void anonymize(com.exponea.sdk.models.ExponeaProject project);\n]]></code>
		public void Anonymize(global::NorteRen.Models.ExponeaProject project)
		{
			// Switches only the default project; the route map is passed as null.
			Anonymize(project, null);
		}

		/// <summary>
		/// Resets all user identification data in NorteRen. After this function, the SDK functions like a new instance is launched. Ensures user privacy and compliance with regulations. Switches project map.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.anonymize"/>\n
		/// Java declaration:<code><![CDATA[\npublic final void anonymize(java.util.Map projectRouteMap);\n]]></code>
		public void Anonymize(IDictionary<global::NorteRen.Models.EventType, IList<global::NorteRen.Models.ExponeaProject>> projectRouteMap)
		{
			// Switches only the project route map; the project is passed as null.
			Anonymize(null, projectRouteMap);
		}

		/// <summary>
		/// Singleton instance of NorteRen.
		/// </summary>
		[Register("INSTANCE")]
		public static global::NorteRen.Exponea Instance
		{
			get {
				// Reads the Kotlin object's static INSTANCE field, so every access returns a
				// wrapper for the same Java singleton.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Exponea>(_members.StaticFields.GetObjectValue("INSTANCE.Lcom/exponea/sdk/Exponea;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The universal Java object wrapper for peer-managed type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The default instance creation threshold for <see cref = "T:NorteRen.Exponea" />.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The static Java type wrapper for <see cref = "T:NorteRen.Exponea" />.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Constructor used by the runtime to properly initialize the object from a known existing peer reference (<c>javaReference</c>).
		/// </summary>
		///
		/// <param name="javaReference">The peer reference of the managed object to construct.</param>
		/// <param name="transfer">The <see cref="T:global::Android.Runtime.JniHandleOwnership" /> mode of the peer reference.</param>
		internal Exponea (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		/// Java method: <see langword="boolean com.exponea.sdk.Exponea.isAutoPushNotification"/>\n
		/// Java declaration:<code><![CDATA[\npublic boolean isAutoPushNotification();
/// public void setAutoPushNotification(boolean);\n]]></code>
		public unsafe bool AutoPushNotification {
			[Register ("isAutoPushNotification", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("isAutoPushNotification.()Z", this, null);
			}
			[Register ("setAutoPushNotification", "(Z)V", "")]
			set {
				// Primitive boolean arguments are copied straight into the argument buffer, so no
				// reference cleanup is required.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setAutoPushNotification.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// SDK runs track session start and end events automatically in various applications states. Default value is true
		/// </summary>
		/// Java method: <see langword="boolean com.exponea.sdk.Exponea.isAutomaticSessionTracking"/>\n
		/// Java declaration:<code><![CDATA[\npublic boolean isAutomaticSessionTracking();
/// public void setAutomaticSessionTracking(boolean);\n]]></code>
		public unsafe bool AutomaticSessionTracking {
			[Register ("isAutomaticSessionTracking", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("isAutomaticSessionTracking.()Z", this, null);
			}
			[Register ("setAutomaticSessionTracking", "(Z)V", "")]
			set {
				// The setter forwards a primitive boolean; no JNI references are created.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setAutomaticSessionTracking.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// Assign data for marketing campaign tracking.
		/// </summary>
		/// Java method: <see langword="double com.exponea.sdk.Exponea.getCampaignTTL"/>\n
		/// Java declaration:<code><![CDATA[\npublic double getCampaignTTL();
/// public void setCampaignTTL(double);\n]]></code>
		public unsafe double CampaignTTL {
			[Register ("getCampaignTTL", "()D", "")]
			get {
				return _members.InstanceMethods.InvokeNonvirtualDoubleMethod ("getCampaignTTL.()D", this, null);
			}
			[Register ("setCampaignTTL", "(D)V", "")]
			set {
				// The TTL is passed as a primitive double.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setCampaignTTL.(D)V", this, __args);
			}
		}

		/// <summary>
		/// Assign for enable or disable check push setup.
		/// </summary>
		/// Java method: <see langword="boolean com.exponea.sdk.Exponea.getCheckPushSetup"/>\n
		/// Java declaration:<code><![CDATA[\npublic boolean getCheckPushSetup();
/// public void setCheckPushSetup(boolean);\n]]></code>
		public unsafe bool CheckPushSetup {
			[Register ("getCheckPushSetup", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getCheckPushSetup.()Z", this, null);
			}
			[Register ("setCheckPushSetup", "(Z)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setCheckPushSetup.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// Cookie uuid loaded from disk manager. Value might be null if sdk was not initialized yet.
		/// </summary>
		/// Java method: <see langword="java.lang.String com.exponea.sdk.Exponea.getCustomerCookie"/>\n
		/// Java declaration:<code><![CDATA[\npublic java.lang.String getCustomerCookie();\n]]></code>
		public unsafe string CustomerCookie {
			[Register ("getCustomerCookie", "()Ljava/lang/String;", "")]
			get {
				// The returned Java string is converted to a managed string and its local
				// reference released; per the summary above the result can be null before
				// initialization.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getCustomerCookie.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Event properties optionally added automatically to every event.
		/// </summary>
		/// Java method: <see langword="java.util.HashMap com.exponea.sdk.Exponea.getDefaultProperties"/>\n
		/// Java declaration:<code><![CDATA[\npublic java.util.HashMap getDefaultProperties();
/// public void setDefaultProperties(java.util.Map);\n]]></code>
		public unsafe IDictionary<string, global::Java.Lang.Object> DefaultProperties {
			[Register ("getDefaultProperties", "()Ljava/util/HashMap;", "")]
			get {
				// The getter returns a managed wrapper over the Java map returned by the SDK,
				// taking ownership of its local reference.
				return Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getDefaultProperties.()Ljava/util/HashMap;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setDefaultProperties", "(Ljava/util/Map;)V", "")]
			set {
				// The managed dictionary is copied into a Java HashMap for the setter; the local
				// reference is freed and the dictionary kept alive until the call completes.
				IntPtr native_value = Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setDefaultProperties.(Ljava/util/Map;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// SDK by default update flush mode in interval mode, but this could ben overwritten by setting up new configuration.Default is SDK's configuration.
		/// </summary>
		/// Java method: <see langword="com.exponea.sdk.models.FlushMode com.exponea.sdk.Exponea.getFlushMode"/>\n
		/// Java declaration:<code><![CDATA[\npublic com.exponea.sdk.models.FlushMode getFlushMode();
/// public void setFlushMode(com.exponea.sdk.models.FlushMode);\n]]></code>
		public unsafe global::NorteRen.Models.FlushMode FlushMode {
			[Register ("getFlushMode", "()Lcom/exponea/sdk/models/FlushMode;", "")]
			get {
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.FlushMode> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getFlushMode.()Lcom/exponea/sdk/models/FlushMode;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setFlushMode", "(Lcom/exponea/sdk/models/FlushMode;)V", "")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null mode is passed to Java as a null reference; GC.KeepAlive keeps the
					// wrapper alive until the call returns so its handle stays valid.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setFlushMode.(Lcom/exponea/sdk/models/FlushMode;)V", this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// SDK by default update flush period, but this could ben overwritten by setting up new configuration.Default is SDK's configuration.
		/// </summary>
		/// Java method: <see langword="com.exponea.sdk.models.FlushPeriod com.exponea.sdk.Exponea.getFlushPeriod"/>\n
		/// Java declaration:<code><![CDATA[\npublic com.exponea.sdk.models.FlushPeriod getFlushPeriod();
/// public void setFlushPeriod(com.exponea.sdk.models.FlushPeriod);\n]]></code>
		public unsafe global::NorteRen.Models.FlushPeriod FlushPeriod {
			[Register ("getFlushPeriod", "()Lcom/exponea/sdk/models/FlushPeriod;", "")]
			get {
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.FlushPeriod> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getFlushPeriod.()Lcom/exponea/sdk/models/FlushPeriod;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setFlushPeriod", "(Lcom/exponea/sdk/models/FlushPeriod;)V", "")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null period is sent as a null Java reference.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : value.Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setFlushPeriod.(Lcom/exponea/sdk/models/FlushPeriod;)V", this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Set this call back if you want to receive all In-App Message events after every user action. Calling it is optional, you'll just have an information about performed actions - by default, performed actions are handled internally.
		/// </summary>
		/// Java method: <see langword="com.exponea.sdk.models.InAppMessageCallback com.exponea.sdk.Exponea.getInAppMessageActionCallback"/>\n
		/// Java declaration:<code><![CDATA[\npublic com.exponea.sdk.models.InAppMessageCallback getInAppMessageActionCallback();
/// public void setInAppMessageActionCallback(com.exponea.sdk.models.InAppMessageCallback);\n]]></code>
		public unsafe global::NorteRen.Models.IInAppMessageCallback InAppMessageActionCallback {
			[Register ("getInAppMessageActionCallback", "()Lcom/exponea/sdk/models/InAppMessageCallback;", "")]
			get {
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.IInAppMessageCallback> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getInAppMessageActionCallback.()Lcom/exponea/sdk/models/InAppMessageCallback;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setInAppMessageActionCallback", "(Lcom/exponea/sdk/models/InAppMessageCallback;)V", "")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Setting null passes a null callback to the SDK.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setInAppMessageActionCallback.(Lcom/exponea/sdk/models/InAppMessageCallback;)V", this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Assign for check if is exponea initialized.
		/// </summary>
		/// Java method: <see langword="boolean com.exponea.sdk.Exponea.isInitialized"/>\n
		/// Java declaration:<code><![CDATA[\npublic final boolean isInitialized();\n]]></code>
		public unsafe bool IsInitialized {
			[Register ("isInitialized", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("isInitialized.()Z", this, null);
			}
		}

		/// <summary>
		/// The log level is set the minimum log level Exponea logs internally.
		/// </summary>
		/// Java method: <see langword="com.exponea.sdk.util.Logger.Level com.exponea.sdk.Exponea.getLoggerLevel"/>\n
		/// Java declaration:<code><![CDATA[\npublic com.exponea.sdk.util.Logger.Level getLoggerLevel();
/// public void setLoggerLevel(com.exponea.sdk.util.Logger.Level);\n]]></code>
		public unsafe global::Com.NorteRen.Util.Logger.Level LoggerLevel {
			[Register ("getLoggerLevel", "()Lcom/exponea/sdk/util/Logger$Level;", "")]
			get {
				return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getLoggerLevel.()Lcom/exponea/sdk/util/Logger$Level;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setLoggerLevel", "(Lcom/exponea/sdk/util/Logger$Level;)V", "")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setLoggerLevel.(Lcom/exponea/sdk/util/Logger$Level;)V", this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Setup push data notification.
		/// </summary>
		/// Java method: <see langword="kotlin.jvm.functions.Function1 com.exponea.sdk.Exponea.getNotificationDataCallback"/>\n
		/// Java declaration:<code><![CDATA[\npublic kotlin.jvm.functions.Function1 getNotificationDataCallback();
/// public void setNotificationDataCallback(kotlin.jvm.functions.Function1);\n]]></code>
		public unsafe global::Kotlin.Jvm.Functions.IFunction1 NotificationDataCallback {
			[Register ("getNotificationDataCallback", "()Lkotlin/jvm/functions/Function1;", "")]
			get {
				return global::Java.Lang.Object.GetObject<global::Kotlin.Jvm.Functions.IFunction1> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getNotificationDataCallback.()Lkotlin/jvm/functions/Function1;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setNotificationDataCallback", "(Lkotlin/jvm/functions/Function1;)V", "")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is passed through as a null Kotlin function.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setNotificationDataCallback.(Lkotlin/jvm/functions/Function1;)V", this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Assign session timeout in seconds.
		/// </summary>
		/// Java method: <see langword="double com.exponea.sdk.Exponea.getSessionTimeout"/>\n
		/// Java declaration:<code><![CDATA[\npublic double getSessionTimeout();
/// public void setSessionTimeout(double);\n]]></code>
		public unsafe double SessionTimeout {
			[Register ("getSessionTimeout", "()D", "")]
			get {
				return _members.InstanceMethods.InvokeNonvirtualDoubleMethod ("getSessionTimeout.()D", this, null);
			}
			[Register ("setSessionTimeout", "(D)V", "")]
			set {
				// The timeout, in seconds per the summary, is passed as a primitive double.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setSessionTimeout.(D)V", this, __args);
			}
		}

		/// <summary>
		/// Frequency for tracking new tokens.
		/// </summary>
		/// Java method: <see langword="com.exponea.sdk.models.ExponeaConfiguration$TokenFrequency com.exponea.sdk.Exponea.getTokenTrackFrequency"/>\n
		/// Java declaration:<code><![CDATA[\npublic com.exponea.sdk.models.ExponeaConfiguration.TokenFrequency getTokenTrackFrequency();\n]]></code>
		public unsafe global::NorteRen.Models.ExponeaConfiguration.TokenFrequency TokenTrackFrequency {
			[Register ("getTokenTrackFrequency", "()Lcom/exponea/sdk/models/ExponeaConfiguration$TokenFrequency;", "")]
			get {
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.ExponeaConfiguration.TokenFrequency> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTokenTrackFrequency.()Lcom/exponea/sdk/models/ExponeaConfiguration$TokenFrequency;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Resets all user identification data in NorteRen. After this function, the SDK functions like a new instance is launched. Ensures user privacy and compliance with regulations. Switches project and project map.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.anonymize"/>\n
		/// <java-name>
		/// anonymize
		/// </java-name>
		/// <jni-signature>
		/// (Lcom/exponea/sdk/models/ExponeaProject;Ljava/util/Map;)V
		/// </jni-signature>
		[Register ("anonymize", "(Lcom/exponea/sdk/models/ExponeaProject;Ljava/util/Map;)V", "")]
		public unsafe void Anonymize (global::NorteRen.Models.ExponeaProject exponeaProject, IDictionary<global::NorteRen.Models.EventType, IList<global::NorteRen.Models.ExponeaProject>> projectRouteMap)
		{
			const string __id = "anonymize.(Lcom/exponea/sdk/models/ExponeaProject;Ljava/util/Map;)V";
			// The dictionary is copied into a new Java map before the call; the local reference is
			// released in the finally block so repeated calls do not exhaust the JNI local
			// reference table. A null dictionary is passed through as a null map.
			IntPtr native_projectRouteMap = Android.Runtime.JavaDictionary<global::NorteRen.Models.EventType, IList<global::NorteRen.Models.ExponeaProject>>.ToLocalJniHandle (projectRouteMap);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null project becomes a null Java reference, which is how the one- and
				// zero-argument Anonymize overloads ask for "no project switch".
				__args [0] = new JniArgumentValue ((exponeaProject == null) ? IntPtr.Zero : ((global::Java.Lang.Object) exponeaProject).Handle);
				__args [1] = new JniArgumentValue (native_projectRouteMap);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// The local reference is deleted even if the Java call throws; the managed
				// arguments are kept alive until here so their Java peers cannot be collected
				// while the call is still using their handles.
				JNIEnv.DeleteLocalRef (native_projectRouteMap);
				GC.KeepAlive (exponeaProject);
				GC.KeepAlive (projectRouteMap);
			}
		}

		/// <summary>
		/// Fetch recommendation to get personalised items from recommendation engine configured in Exponea.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.fetchRecommendation"/>\n
		/// <java-name>
		/// fetchRecommendation
		/// </java-name>
		/// <jni-signature>
		/// (Lcom/exponea/sdk/models/CustomerRecommendationOptions;Lkotlin/jvm/functions/Function1;Lkotlin/jvm/functions/Function1;)V
		/// </jni-signature>
		[Register ("fetchRecommendation", "(Lcom/exponea/sdk/models/CustomerRecommendationOptions;Lkotlin/jvm/functions/Function1;Lkotlin/jvm/functions/Function1;)V", "")]
		public unsafe void FetchRecommendation (global::NorteRen.Models.CustomerRecommendationOptions recommendationOptions, global::Kotlin.Jvm.Functions.IFunction1 onSuccess, global::Kotlin.Jvm.Functions.IFunction1 onFailure)
		{
			const string __id = "fetchRecommendation.(Lcom/exponea/sdk/models/CustomerRecommendationOptions;Lkotlin/jvm/functions/Function1;Lkotlin/jvm/functions/Function1;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((recommendationOptions == null) ? IntPtr.Zero : recommendationOptions.Handle);
				// The Kotlin callbacks are passed by handle; they are kept alive only for the
				// duration of this call, so the caller must keep them referenced if the result
				// arrives later.
				__args [1] = new JniArgumentValue ((onSuccess == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onSuccess).Handle);
				__args [2] = new JniArgumentValue ((onFailure == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onFailure).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (recommendationOptions);
				GC.KeepAlive (onSuccess);
				GC.KeepAlive (onFailure);
			}
		}

		/// <summary>
		/// Force data flush and send all stored events now.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.flushData"/>\n
		/// <java-name>
		/// flushData
		/// </java-name>
		/// <jni-signature>
		/// (Lkotlin/jvm/functions/Function1;)V
		/// </jni-signature>
		[Register ("flushData", "(Lkotlin/jvm/functions/Function1;)V", "")]
		public unsafe void FlushData (global::Kotlin.Jvm.Functions.IFunction1 onFlushFinished)
		{
			const string __id = "flushData.(Lkotlin/jvm/functions/Function1;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null callback is allowed and is what the parameterless FlushData overload
				// passes.
				__args [0] = new JniArgumentValue ((onFlushFinished == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onFlushFinished).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (onFlushFinished);
			}
		}

		/// <summary>
		/// Obtain consents from Exponea.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.getConsents"/>\n
		/// <java-name>
		/// getConsents
		/// </java-name>
		/// <jni-signature>
		/// (Lkotlin/jvm/functions/Function1;Lkotlin/jvm/functions/Function1;)V
		/// </jni-signature>
		[Register ("getConsents", "(Lkotlin/jvm/functions/Function1;Lkotlin/jvm/functions/Function1;)V", "")]
		public unsafe void GetConsents (global::Kotlin.Jvm.Functions.IFunction1 onSuccess, global::Kotlin.Jvm.Functions.IFunction1 onFailure)
		{
			const string __id = "getConsents.(Lkotlin/jvm/functions/Function1;Lkotlin/jvm/functions/Function1;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Both callbacks are optional at this layer; null becomes a null Java reference.
				__args [0] = new JniArgumentValue ((onSuccess == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onSuccess).Handle);
				__args [1] = new JniArgumentValue ((onFailure == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onFailure).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (onSuccess);
				GC.KeepAlive (onFailure);
			}
		}

		/// <summary>
		/// Method to handle deeplink for campaign click.
		/// </summary>
		/// Java method: <see langword="boolean com.exponea.sdk.Exponea.handleCampaignIntent"/>\n
		/// <java-name>
		/// handleCampaignIntent
		/// </java-name>
		/// <jni-signature>
		/// (Landroid/content/Intent;Landroid/content/Context;)Z
		/// </jni-signature>
		[Register ("handleCampaignIntent", "(Landroid/content/Intent;Landroid/content/Context;)Z", "")]
		public unsafe bool HandleCampaignIntent (global::Android.Content.Intent intent, global::Android.Content.Context appContext)
		{
			const string __id = "handleCampaignIntent.(Landroid/content/Intent;Landroid/content/Context;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((intent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) intent).Handle);
				__args [1] = new JniArgumentValue ((appContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) appContext).Handle);
				// The result is returned from inside the try, so the finally block still runs and
				// keeps both arguments alive until the call has completed.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (intent);
				GC.KeepAlive (appContext);
			}
		}

		/// <summary>
		/// method for process new huawei token.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.handleNewHmsToken"/>\n
		/// <java-name>
		/// handleNewHmsToken
		/// </java-name>
		/// <jni-signature>
		/// (Landroid/content/Context;Ljava/lang/String;)V
		/// </jni-signature>
		[Register ("handleNewHmsToken", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe void HandleNewHmsToken (global::Android.Content.Context context, string token)
		{
			const string __id = "handleNewHmsToken.(Landroid/content/Context;Ljava/lang/String;)V";
			// A new Java string is created for the token and freed in the finally block; a null
			// token is passed as a null Java string.
			IntPtr native_token = JNIEnv.NewString (token);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_token);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_token);
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// method for process new firebase cloud messaging token.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.handleNewToken"/>\n
		/// <java-name>
		/// handleNewToken
		/// </java-name>
		/// <jni-signature>
		/// (Landroid/content/Context;Ljava/lang/String;)V
		/// </jni-signature>
		[Register ("handleNewToken", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe void HandleNewToken (global::Android.Content.Context context, string token)
		{
			const string __id = "handleNewToken.(Landroid/content/Context;Ljava/lang/String;)V";
			// The token string is allocated as a JNI local reference and must be deleted after the
			// call, which the finally block always does.
			IntPtr native_token = JNIEnv.NewString (token);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_token);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_token);
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Handle push notification.
		/// </summary>
		/// Java method: <see langword="boolean com.exponea.sdk.Exponea.handleRemoteMessage"/>\n
		/// <java-name>
		/// handleRemoteMessage
		/// </java-name>
		/// <jni-signature>
		/// (Landroid/content/Context;Ljava/util/Map;Landroid/app/NotificationManager;Z)Z
		/// </jni-signature>
		[Register ("handleRemoteMessage", "(Landroid/content/Context;Ljava/util/Map;Landroid/app/NotificationManager;Z)Z", "")]
		public unsafe bool HandleRemoteMessage (global::Android.Content.Context applicationContext, IDictionary<string, string> messageData, global::Android.App.NotificationManager manager, bool showNotification)
		{
			const string __id = "handleRemoteMessage.(Landroid/content/Context;Ljava/util/Map;Landroid/app/NotificationManager;Z)Z";
			// The message payload is copied into a Java map for the duration of this call only;
			// the local reference is freed in the finally block whether the call returns or
			// throws.
			IntPtr native_messageData = Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (messageData);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((applicationContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) applicationContext).Handle);
				__args [1] = new JniArgumentValue (native_messageData);
				__args [2] = new JniArgumentValue ((manager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) manager).Handle);
				// The flag is passed as a primitive boolean in the fourth position, matching the
				// trailing "Z" before the return type in the signature.
				__args [3] = new JniArgumentValue (showNotification);
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_messageData);
				GC.KeepAlive (applicationContext);
				GC.KeepAlive (messageData);
				GC.KeepAlive (manager);
			}
		}

		/// <summary>
		/// Identify the customer by its ids and update its properties.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.identifyCustomer"/>\n
		/// <java-name>
		/// identifyCustomer
		/// </java-name>
		/// <jni-signature>
		/// (Lcom/exponea/sdk/models/CustomerIds;Lcom/exponea/sdk/models/PropertiesList;)V
		/// </jni-signature>
		[Register ("identifyCustomer", "(Lcom/exponea/sdk/models/CustomerIds;Lcom/exponea/sdk/models/PropertiesList;)V", "")]
		public unsafe void IdentifyCustomer (global::NorteRen.Models.CustomerIds customerIds, global::NorteRen.Models.PropertiesList properties)
		{
			const string __id = "identifyCustomer.(Lcom/exponea/sdk/models/CustomerIds;Lcom/exponea/sdk/models/PropertiesList;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((customerIds == null) ? IntPtr.Zero : customerIds.Handle);
				__args [1] = new JniArgumentValue ((properties == null) ? IntPtr.Zero : properties.Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (customerIds);
				GC.KeepAlive (properties);
			}
		}

		/// <summary>
		/// Initialize sdk from project settings file.
		/// </summary>
		/// Java method: <see langword="boolean com.exponea.sdk.Exponea.init"/>\n
		/// <java-name>
		/// init
		/// </java-name>
		/// <jni-signature>
		/// (Landroid/content/Context;)Z
		/// </jni-signature>
		[Obsolete ("deprecated")]
		[Register ("init", "(Landroid/content/Context;)Z", "")]
		public unsafe bool Init (global::Android.Content.Context context)
		{
			const string __id = "init.(Landroid/content/Context;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// The boolean result is returned after the finally block has kept the context
				// alive.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Init the SDK from code with set configuration.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.init"/>\n
		/// <java-name>
		/// init
		/// </java-name>
		/// <jni-signature>
		/// (Landroid/content/Context;Lcom/exponea/sdk/models/ExponeaConfiguration;)V
		/// </jni-signature>
		[Register ("init", "(Landroid/content/Context;Lcom/exponea/sdk/models/ExponeaConfiguration;)V", "")]
		public unsafe void Init (global::Android.Content.Context context, global::NorteRen.Models.ExponeaConfiguration configuration)
		{
			const string __id = "init.(Landroid/content/Context;Lcom/exponea/sdk/models/ExponeaConfiguration;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((configuration == null) ? IntPtr.Zero : configuration.Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (context);
				GC.KeepAlive (configuration);
			}
		}

		/// <summary>
		/// Initialize sdk from project settings file.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.initFromFile"/>\n
		/// <java-name>
		/// initFromFile
		/// </java-name>
		/// <jni-signature>
		/// (Landroid/content/Context;)V
		/// </jni-signature>
		[Obsolete ("deprecated")]
		[Register ("initFromFile", "(Landroid/content/Context;)V", "")]
		public unsafe void InitFromFile (global::Android.Content.Context context)
		{
			const string __id = "initFromFile.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Check if push payload should be handled by SDK.
		/// </summary>
		/// Java method: <see langword="boolean com.exponea.sdk.Exponea.isExponeaPushNotification"/>\n
		/// <java-name>
		/// isExponeaPushNotification
		/// </java-name>
		/// <jni-signature>
		/// (Ljava/util/Map;)Z
		/// </jni-signature>
		[Register ("isExponeaPushNotification", "(Ljava/util/Map;)Z", "")]
		public unsafe bool IsExponeaPushNotification (IDictionary<string, string> messageData)
		{
			const string __id = "isExponeaPushNotification.(Ljava/util/Map;)Z";
			// Same copy-and-release pattern as HandleRemoteMessage: a temporary Java map is built
			// from the dictionary and its local reference is dropped after the check.
			IntPtr native_messageData = Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (messageData);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_messageData);
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_messageData);
				GC.KeepAlive (messageData);
			}
		}

		/// <summary>
		/// Track Clicked Push notification.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackClickedPush"/>\n
		/// <java-name>
		/// trackClickedPush
		/// </java-name>
		/// <jni-signature>
		/// (Lcom/exponea/sdk/models/NotificationData;Lcom/exponea/sdk/models/NotificationAction;Ljava/lang/Double;)V
		/// </jni-signature>
		[Register ("trackClickedPush", "(Lcom/exponea/sdk/models/NotificationData;Lcom/exponea/sdk/models/NotificationAction;Ljava/lang/Double;)V", "")]
		public unsafe void TrackClickedPush (global::NorteRen.Models.NotificationData data, global::NorteRen.Models.NotificationAction actionData, double timestamp)
		{
			const string __id = "trackClickedPush.(Lcom/exponea/sdk/models/NotificationData;Lcom/exponea/sdk/models/NotificationAction;Ljava/lang/Double;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((data == null) ? IntPtr.Zero : data.Handle);
				__args [1] = new JniArgumentValue ((actionData == null) ? IntPtr.Zero : actionData.Handle);
				// As in TrackEvent, the Java parameter is a boxed java.lang.Double, so the
				// timestamp goes through the Java.Lang.Object conversion rather than being passed
				// as a primitive like in TrackDeliveredPush.
				__args [2] = new JniArgumentValue (((global::Java.Lang.Object) timestamp).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (data);
				GC.KeepAlive (actionData);
			}
		}

		/// <summary>
		/// Track Delivered Push notification.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackDeliveredPush"/>\n
		/// <java-name>
		/// trackDeliveredPush
		/// </java-name>
		/// <jni-signature>
		/// (Lcom/exponea/sdk/models/NotificationData;D)V
		/// </jni-signature>
		[Register ("trackDeliveredPush", "(Lcom/exponea/sdk/models/NotificationData;D)V", "")]
		public unsafe void TrackDeliveredPush (global::NorteRen.Models.NotificationData data, double timestamp)
		{
			const string __id = "trackDeliveredPush.(Lcom/exponea/sdk/models/NotificationData;D)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((data == null) ? IntPtr.Zero : data.Handle);
				// Here the Java signature declares a primitive double, so the value is passed
				// directly with no boxing.
				__args [1] = new JniArgumentValue (timestamp);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (data);
			}
		}

		/// <summary>
		/// Track newly tracked event with set properties.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackEvent"/>\n
		/// <java-name>
		/// trackEvent
		/// </java-name>
		/// <jni-signature>
		/// (Lcom/exponea/sdk/models/PropertiesList;Ljava/lang/Double;Ljava/lang/String;)V
		/// </jni-signature>
		[Register ("trackEvent", "(Lcom/exponea/sdk/models/PropertiesList;Ljava/lang/Double;Ljava/lang/String;)V", "")]
		public unsafe void TrackEvent (global::NorteRen.Models.PropertiesList properties, double timestamp, string eventType)
		{
			const string __id = "trackEvent.(Lcom/exponea/sdk/models/PropertiesList;Ljava/lang/Double;Ljava/lang/String;)V";
			// The event type string is allocated as a local reference before the try and released
			// afterwards.
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((properties == null) ? IntPtr.Zero : properties.Handle);
				// The Java signature takes a boxed java.lang.Double rather than a primitive
				// double, so the timestamp is converted to a Java object and its handle is passed
				// instead of the raw value.
				__args [1] = new JniArgumentValue (((global::Java.Lang.Object) timestamp).Handle);
				__args [2] = new JniArgumentValue (native_eventType);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
				GC.KeepAlive (properties);
			}
		}

		/// <summary>
		/// Track Hms push token.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackHmsPushToken"/>\n
		/// <java-name>
		/// trackHmsPushToken
		/// </java-name>
		/// <jni-signature>
		/// (Ljava/lang/String;)V
		/// </jni-signature>
		[Register ("trackHmsPushToken", "(Ljava/lang/String;)V", "")]
		public unsafe void TrackHmsPushToken (string token)
		{
			const string __id = "trackHmsPushToken.(Ljava/lang/String;)V";
			// The token becomes a temporary Java string that the finally block releases; there is
			// no managed object to keep alive here.
			IntPtr native_token = JNIEnv.NewString (token);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_token);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_token);
			}
		}

		/// <summary>
		/// Track In-App message click event.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackInAppMessageClick"/>\n
		/// <java-name>
		/// trackInAppMessageClick
		/// </java-name>
		/// <jni-signature>
		/// (Lcom/exponea/sdk/models/InAppMessage;Ljava/lang/String;Ljava/lang/String;)V
		/// </jni-signature>
		[Register ("trackInAppMessageClick", "(Lcom/exponea/sdk/models/InAppMessage;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe void TrackInAppMessageClick (global::NorteRen.Models.InAppMessage message, string buttonText, string buttonLink)
		{
			const string __id = "trackInAppMessageClick.(Lcom/exponea/sdk/models/InAppMessage;Ljava/lang/String;Ljava/lang/String;)V";
			// Both strings are created before the try block, so each is deleted in the finally
			// block regardless of which one the Java side reads.
			IntPtr native_buttonText = JNIEnv.NewString (buttonText);
			IntPtr native_buttonLink = JNIEnv.NewString (buttonLink);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((message == null) ? IntPtr.Zero : message.Handle);
				__args [1] = new JniArgumentValue (native_buttonText);
				__args [2] = new JniArgumentValue (native_buttonLink);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_buttonText);
				JNIEnv.DeleteLocalRef (native_buttonLink);
				GC.KeepAlive (message);
			}
		}

		/// <summary>
		/// Track In-App message close event.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackInAppMessageClose"/>\n
		/// <java-name>
		/// trackInAppMessageClose
		/// </java-name>
		/// <jni-signature>
		/// (Lcom/exponea/sdk/models/InAppMessage;)V
		/// </jni-signature>
		[Register ("trackInAppMessageClose", "(Lcom/exponea/sdk/models/InAppMessage;)V", "")]
		public unsafe void TrackInAppMessageClose (global::NorteRen.Models.InAppMessage message)
		{
			const string __id = "trackInAppMessageClose.(Lcom/exponea/sdk/models/InAppMessage;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((message == null) ? IntPtr.Zero : message.Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (message);
			}
		}

		/// <summary>
		/// Track purchase event.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackPaymentEvent"/>\n
		/// <java-name>
		/// trackPaymentEvent
		/// </java-name>
		/// <jni-signature>
		/// (DLcom/exponea/sdk/models/PurchasedItem;)V
		/// </jni-signature>
		[Register ("trackPaymentEvent", "(DLcom/exponea/sdk/models/PurchasedItem;)V", "")]
		public unsafe void TrackPaymentEvent (double timestamp, global::NorteRen.Models.PurchasedItem purchasedItem)
		{
			const string __id = "trackPaymentEvent.(DLcom/exponea/sdk/models/PurchasedItem;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The timestamp comes first and is a primitive double, matching the "(DL...)"
				// signature; the argument order must follow the Java declaration, not the C#
				// parameter names.
				__args [0] = new JniArgumentValue (timestamp);
				__args [1] = new JniArgumentValue ((purchasedItem == null) ? IntPtr.Zero : purchasedItem.Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (purchasedItem);
			}
		}

		/// <summary>
		/// Track push token with current push settings.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackPushToken"/>\n
		/// <java-name>
		/// trackPushToken
		/// </java-name>
		/// <jni-signature>
		/// (Ljava/lang/String;)V
		/// </jni-signature>
		[Register ("trackPushToken", "(Ljava/lang/String;)V", "")]
		public unsafe void TrackPushToken (string token)
		{
			const string __id = "trackPushToken.(Ljava/lang/String;)V";
			// Same pattern as TrackHmsPushToken: allocate a Java string for the token, call, then
			// always delete the local reference.
			IntPtr native_token = JNIEnv.NewString (token);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_token);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_token);
			}
		}

		/// <summary>
		/// Track session end event.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackSessionEnd"/>\n
		/// <java-name>
		/// trackSessionEnd
		/// </java-name>
		/// <jni-signature>
		/// (D)V
		/// </jni-signature>
		[Register ("trackSessionEnd", "(D)V", "")]
		public unsafe void TrackSessionEnd (double timestamp)
		{
			const string __id = "trackSessionEnd.(D)V";
			// No try/finally is needed because the only argument is a primitive double with no
			// Java reference to free or managed object to keep alive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (timestamp);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Track manually session start event. This method do not work when automatic session tracking is enabled.
		/// </summary>
		/// Java method: <see langword="void com.exponea.sdk.Exponea.trackSessionStart"/>\n
		/// <java-name>
		/// trackSessionStart
		/// </java-name>
		/// <jni-signature>
		/// (D)V
		/// </jni-signature>
		[Register ("trackSessionStart", "(D)V", "")]
		public unsafe void TrackSessionStart (double timestamp)
		{
			const string __id = "trackSessionStart.(D)V";
			// As in TrackSessionEnd, a primitive argument needs no cleanup.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (timestamp);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Each method resolves its Java method by the "name.signature" string; the name and JNI
		/// signature must match the Java class exactly or the lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/exponea/sdk/Exponea", typeof (global::NorteRen.Exponea));

		/// <summary>
		/// A class represetning the Java class <c>Exponea.WhenMappings</c>. Wrapped to be used in the Xamarin.Android application.
		/// </summary>
		/// Java package: <see langword="com.exponea.sdk"/>\n
		/// Java full name: <see langword="com.exponea.sdk.Exponea$WhenMappings"/>
		[Register ("com/exponea/sdk/Exponea$WhenMappings", DoNotGenerateAcw = true)]
		public sealed class WhenMappings
			: JObject
		{
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// The universal Java object wrapper for peer-managed type.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// The default instance creation threshold for <see cref = "T:NorteRen.Exponea.WhenMappings" />.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// The static Java type wrapper for <see cref = "T:NorteRen.Exponea.WhenMappings" />.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Constructor used by the runtime to properly initialize the object from a known existing peer reference (<c>javaReference</c>).
			/// </summary>
			///
			/// <param name="javaReference">The peer reference of the managed object to construct.</param>
			/// <param name="transfer">The <see cref="T:global::Android.Runtime.JniHandleOwnership" /> mode of the peer reference.</param>
			internal WhenMappings (IntPtr javaReference, JniHandleOwnership transfer)
				: base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Binds the nested Kotlin class by its "$WhenMappings" JNI name.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/exponea/sdk/Exponea$WhenMappings", typeof (global::NorteRen.Exponea.WhenMappings));
		}
	}
}
