/*
 * Binds a Java utility class and a set of Java class names so managed Android code can reach a
 * Java library through JNI. __TypeRegistrations gives the runtime's TypeManager three package
 * prefixes with one lookup delegate each. When the runtime needs the managed type for a Java class
 * in one of those packages, the matching delegate builds its name table on first use and resolves
 * the managed type from it. ExtensionsKt routes every wrapper method through one static
 * JniPeerMembers: each method packs its arguments into a stack-allocated JNI argument array, calls
 * the Java static method by its name-and-signature key, converts the result and keeps managed
 * arguments alive until the call returns. SupportedOSPlatformAttribute is declared locally so
 * platform annotations compile.
 */
using System;
using System.Reflection;

using Android.Runtime;
using Android.Views;
using Com.NorteRen.Util;
using Google.Gson;
using Java.Interop;
using Java.Lang;
using Java.Lang.Reflect;
using Kotlin.Jvm.Functions;
using Org.Json;
using Square.OkHttp3;
using Java.Util;

namespace System.Runtime.Versioning {
	/// <summary>
	/// Conditional on a symbol named NEVER makes the compiler drop every use of this attribute
	/// unless NEVER is defined at the use site, so annotated code compiles but nothing reaches the
	/// metadata.
	/// </summary>
	[global::System.Diagnostics.Conditional ("NEVER")]
	[global::System.AttributeUsage (global::System.AttributeTargets.Assembly | global::System.AttributeTargets.Module | global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Event, AllowMultiple = true, Inherited = false)]
	internal sealed class SupportedOSPlatformAttribute : global::System.Attribute {
		/// <summary>
		/// The platform name is accepted and discarded, because nothing stores or reads it.
		/// </summary>
		public SupportedOSPlatformAttribute (string platformName)
		{
		}
	}
}

namespace Java.Interop {
	/// <summary>
	/// Holds the Java-to-managed name tables and the delegates that the runtime calls to map a Java
	/// class name to a managed Type.
	/// </summary>
	internal class __TypeRegistrations {
		/// <summary>
		/// Each table stays null until its lookup delegate first runs, and is then reused for every
		/// later lookup in that package.
		/// </summary>
		static string[] package_com_norteren_mappings;
		static string[] package_com_norteren_models_mappings;
		static string[] package_com_norteren_models_eventfilter_mappings;
		/// <summary>
		/// Lookups for these packages reach the converters only after this registration has run.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The prefix array and the converter array are paired by position: the first prefix
			// uses the first converter, and so on. Reordering one array without the other would
			// send lookups to the wrong table.
			TypeManager.RegisterPackages (new string[]{"com/brilevel/sdk", "com/brilevel/sdk/models", "com/brilevel/sdk/models/eventfilter"}, new Converter<string, Type>[]{new Converter<string, Type>(lookup_com_norteren_package), new Converter<string, Type>(lookup_com_norteren_models_package), new Converter<string, Type>(lookup_com_norteren_models_eventfilter_package)});
		}
		/// <summary>
		/// Returns null in two cases: when the Java name has no entry in the table, and when
		/// Type.GetType cannot resolve the managed name found there.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			// Each entry joins a JNI class name and a managed type name with a colon. The whole
			// table and the Java name go to TypeManager.LookupTypeMapping, which yields the
			// managed name for a match or null.
			var p = TypeManager.LookupTypeMapping (mappings, javaType);
			if (p == null) return null;
			// The managed names carry no assembly qualifier, so Type.GetType searches only the
			// calling assembly and the core library. The mapped types therefore have to be defined
			// in this assembly.
			return Type.GetType (p);
		}

		/// <summary>
		/// Resolver for the first registered prefix. Its table covers top-level classes and nested
		/// ones, where a '$' in the Java name corresponds to a '/' in the managed name.
		/// </summary>
		static Type lookup_com_norteren_package (string klass)
		{
			// The table is built on the first lookup, so its strings are allocated only if the
			// runtime ever asks for a class in this package.
			if (package_com_norteren_mappings == null) {
				package_com_norteren_mappings = new string[]{
					"com/brilevel/sdk/BuildConfig:NorteRen.BuildConfig",
					"com/brilevel/sdk/Brilevel:NorteRen.Brilevel",
					"com/brilevel/sdk/Brilevel$WhenMappings:NorteRen.Brilevel/WhenMappings",
					"com/brilevel/sdk/BrilevelExtras:NorteRen.BrilevelExtras",
					"com/brilevel/sdk/BrilevelExtras$Companion:NorteRen.BrilevelExtras/Companion",
				};
			}
			return Lookup (package_com_norteren_mappings, klass);
		}

		/// <summary>
		/// Resolver for the second registered prefix, the models package. It uses the same
		/// on-first-use pattern with a larger table.
		/// </summary>
		static Type lookup_com_norteren_models_package (string klass)
		{
			// A Java class with no entry in this table resolves to null. A new Java model class
			// therefore needs a matching line here to get its managed type.
			if (package_com_norteren_models_mappings == null) {
				package_com_norteren_models_mappings = new string[]{
					"com/brilevel/sdk/models/CampaignData:NorteRen.Models.CampaignData",
					"com/brilevel/sdk/models/CampaignData$CREATOR:NorteRen.Models.CampaignData/CREATOR",
					"com/brilevel/sdk/models/Consent:NorteRen.Models.Consent",
					"com/brilevel/sdk/models/ConsentSources:NorteRen.Models.ConsentSources",
					"com/brilevel/sdk/models/CustomerAttributesRequest:NorteRen.Models.CustomerAttributesRequest",
					"com/brilevel/sdk/models/CustomerIds:NorteRen.Models.CustomerIds",
					"com/brilevel/sdk/models/CustomerIds$Companion:NorteRen.Models.CustomerIds/Companion",
					"com/brilevel/sdk/models/CustomerRecommendation:NorteRen.Models.CustomerRecommendation",
					"com/brilevel/sdk/models/CustomerRecommendationDeserializer:NorteRen.Models.CustomerRecommendationDeserializer",
					"com/brilevel/sdk/models/CustomerRecommendationDeserializer$Companion:NorteRen.Models.CustomerRecommendationDeserializer/Companion",
					"com/brilevel/sdk/models/CustomerRecommendationOptions:NorteRen.Models.CustomerRecommendationOptions",
					"com/brilevel/sdk/models/CustomerRecommendationResponse:NorteRen.Models.CustomerRecommendationResponse",
					"com/brilevel/sdk/models/DateFilter:NorteRen.Models.DateFilter",
					"com/brilevel/sdk/models/Event:NorteRen.Models.Event",
					"com/brilevel/sdk/models/EventType:NorteRen.Models.EventType",
					"com/brilevel/sdk/models/BrilevelConfiguration:NorteRen.Models.BrilevelConfiguration",
					"com/brilevel/sdk/models/BrilevelConfiguration$HttpLoggingLevel:NorteRen.Models.BrilevelConfiguration/HttpLoggingLevel",
					"com/brilevel/sdk/models/BrilevelConfiguration$TokenFrequency:NorteRen.Models.BrilevelConfiguration/TokenFrequency",
					"com/brilevel/sdk/models/BrilevelProject:NorteRen.Models.BrilevelProject",
					"com/brilevel/sdk/models/FetchError:NorteRen.Models.FetchError",
					"com/brilevel/sdk/models/FlushMode:NorteRen.Models.FlushMode",
					"com/brilevel/sdk/models/FlushPeriod:NorteRen.Models.FlushPeriod",
					"com/brilevel/sdk/models/InAppMessage:NorteRen.Models.InAppMessage",
					"com/brilevel/sdk/models/InAppMessage$WhenMappings:NorteRen.Models.InAppMessage/WhenMappings",
					"com/brilevel/sdk/models/InAppMessageButton:NorteRen.Models.InAppMessageButton",
					"com/brilevel/sdk/models/InAppMessageButtonType:NorteRen.Models.InAppMessageButtonType",
					"com/brilevel/sdk/models/InAppMessageDisplayState:NorteRen.Models.InAppMessageDisplayState",
					"com/brilevel/sdk/models/InAppMessageFrequency:NorteRen.Models.InAppMessageFrequency",
					"com/brilevel/sdk/models/InAppMessagePayload:NorteRen.Models.InAppMessagePayload",
					"com/brilevel/sdk/models/InAppMessagePayload$Companion:NorteRen.Models.InAppMessagePayload/Companion",
					"com/brilevel/sdk/models/InAppMessagePayloadButton:NorteRen.Models.InAppMessagePayloadButton",
					"com/brilevel/sdk/models/InAppMessageType:NorteRen.Models.InAppMessageType",
					"com/brilevel/sdk/models/MessagePosition:NorteRen.Models.MessagePosition",
					"com/brilevel/sdk/models/NotificationAction:NorteRen.Models.NotificationAction",
					"com/brilevel/sdk/models/NotificationAction$Companion:NorteRen.Models.NotificationAction/Companion",
					"com/brilevel/sdk/models/NotificationData:NorteRen.Models.NotificationData",
					"com/brilevel/sdk/models/NotificationData$CREATOR:NorteRen.Models.NotificationData/CREATOR",
					"com/brilevel/sdk/models/PropertiesList:NorteRen.Models.PropertiesList",
					"com/brilevel/sdk/models/PurchasedItem:NorteRen.Models.PurchasedItem",
					"com/brilevel/sdk/models/Result:NorteRen.Models.Result",
					"com/brilevel/sdk/models/Route:NorteRen.Models.Route",
					"com/brilevel/sdk/models/TextPosition:NorteRen.Models.TextPosition",
				};
			}
			return Lookup (package_com_norteren_models_mappings, klass);
		}

		/// <summary>
		/// Resolver for the third prefix. Two entries here map a nested Java Companion class to a
		/// top-level managed type whose name ends in Companion, not to a nested type.
		/// </summary>
		static Type lookup_com_norteren_models_eventfilter_package (string klass)
		{
			// Built once, on the first lookup for this package, like the two tables above.
			if (package_com_norteren_models_eventfilter_mappings == null) {
				package_com_norteren_models_eventfilter_mappings = new string[]{
					"com/brilevel/sdk/models/eventfilter/BooleanConstraint:NorteRen.Models.EventFilter.BooleanConstraint",
					"com/brilevel/sdk/models/eventfilter/BooleanConstraint$Companion:NorteRen.Models.EventFilter.BooleanConstraint/Companion",
					"com/brilevel/sdk/models/eventfilter/EventFilter:NorteRen.Models.EventFilter.EventFilter",
					"com/brilevel/sdk/models/eventfilter/EventFilter$Companion:NorteRen.Models.EventFilter.EventFilter/Companion",
					"com/brilevel/sdk/models/eventfilter/EventFilterAttribute$Companion:NorteRen.Models.EventFilter.EventFilterAttributeCompanion",
					"com/brilevel/sdk/models/eventfilter/EventFilterConstraint$Companion:NorteRen.Models.EventFilter.EventFilterConstraintCompanion",
					"com/brilevel/sdk/models/eventfilter/EventFilterEvent:NorteRen.Models.EventFilter.EventFilterEvent",
					"com/brilevel/sdk/models/eventfilter/EventFilterOperand:NorteRen.Models.EventFilter.EventFilterOperand",
					"com/brilevel/sdk/models/eventfilter/EventFilterOperator:NorteRen.Models.EventFilter.EventFilterOperator",
					"com/brilevel/sdk/models/eventfilter/EventFilterOperator$Companion:NorteRen.Models.EventFilter.EventFilterOperator/Companion",
					"com/brilevel/sdk/models/eventfilter/EventFilterOperatorException:NorteRen.Models.EventFilter.EventFilterOperatorException",
					"com/brilevel/sdk/models/eventfilter/EventPropertyFilter:NorteRen.Models.EventFilter.EventPropertyFilter",
					"com/brilevel/sdk/models/eventfilter/EventPropertyFilter$Companion:NorteRen.Models.EventFilter.EventPropertyFilter/Companion",
					"com/brilevel/sdk/models/eventfilter/NumberConstraint:NorteRen.Models.EventFilter.NumberConstraint",
					"com/brilevel/sdk/models/eventfilter/NumberConstraint$Companion:NorteRen.Models.EventFilter.NumberConstraint/Companion",
					"com/brilevel/sdk/models/eventfilter/PropertyAttribute:NorteRen.Models.EventFilter.PropertyAttribute",
					"com/brilevel/sdk/models/eventfilter/StringConstraint:NorteRen.Models.EventFilter.StringConstraint",
					"com/brilevel/sdk/models/eventfilter/StringConstraint$Companion:NorteRen.Models.EventFilter.StringConstraint/Companion",
					"com/brilevel/sdk/models/eventfilter/TimestampAttribute:NorteRen.Models.EventFilter.TimestampAttribute",
				};
			}
			return Lookup (package_com_norteren_models_eventfilter_mappings, klass);
		}
	}
}

namespace Com.NorteRen.Util {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='ExtensionsKt']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/util/ExtensionsKt", DoNotGenerateAcw=true)]
	public sealed class ExtensionsKt : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI class handle, read from the shared _members so every use sees the same class
		/// reference.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the single static member table, so instances and the static wrappers below
		/// resolve Java members through the same object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle this binding was registered for, taken from _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the managed type paired with that Java class in _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Lets the runtime wrap an existing Java reference. The transfer argument tells the base
		/// class how to treat ownership of the passed handle.
		/// </summary>
		internal ExtensionsKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Binds this managed type to the JNI class name. As a static field initializer, it runs
		/// before any wrapper first reads _members.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/util/ExtensionsKt", typeof (global::Com.NorteRen.Util.ExtensionsKt));
		/// <summary>
		/// Register links the wrapper to the Java static method by name and JNI signature. This
		/// signature takes a Context and two Function0 objects and returns void. The name, a dot
		/// and the same signature form the key passed to InvokeVoidMethod.
		/// </summary>
		[global::Android.Runtime.Register ("addAppStateCallbacks", "(Landroid/content/Context;Lkotlin/jvm/functions/Function0;Lkotlin/jvm/functions/Function0;)V", "")]
		public static unsafe void AddAppStateCallbacks (global::Android.Content.Context? obj, global::Kotlin.Jvm.Functions.IFunction0? onOpen, global::Kotlin.Jvm.Functions.IFunction0? onClosed)
		{
			// The try/finally ensures the KeepAlive calls run whether the Java call returns
			// normally or throws.
			try {
				// stackalloc places the argument array on the stack for this call only. Its length
				// must equal the parameter count in the JNI signature, here 3.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null managed argument becomes IntPtr.Zero, which Java receives as null.
				// Otherwise the wrapper's Java handle is passed.
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue ((onOpen == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onOpen).Handle);
				__args [2] = new JniArgumentValue ((onClosed == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onClosed).Handle);
				// The key must match the Java method's name and signature exactly, or no static
				// method is found to call.
				_members.StaticMethods.InvokeVoidMethod ("addAppStateCallbacks.(Landroid/content/Context;Lkotlin/jvm/functions/Function0;Lkotlin/jvm/functions/Function0;)V", __args);
			} finally {
				// KeepAlive holds each managed wrapper until the Java call has returned. Without
				// it, the collector could finalize a wrapper and release its Java reference while
				// the call still uses the handle.
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (onOpen);
				global::System.GC.KeepAlive (onClosed);
			}
		}

		[global::Android.Runtime.Register ("adjustUrl", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string? AdjustUrl (string? obj)
		{
			// The Java string is created as a JNI local reference before the try, so the finally
			// can always delete it.
			IntPtr native_obj = JNIEnv.NewString (obj);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_obj);
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("adjustUrl.(Ljava/lang/String;)Ljava/lang/String;", __args);
				// TransferLocalRef hands the returned local reference to GetString, which copies
				// the Java string into a managed string and frees the reference.
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the string created above needs releasing here, because there is no managed
				// wrapper argument to keep alive.
				JNIEnv.DeleteLocalRef (native_obj);
			}
		}

		/// <summary>
		/// Takes two Function2 callback objects for the response and failure paths. The wrapper
		/// only forwards their handles, and the Java side decides when and on which thread they
		/// run.
		/// </summary>
		[global::Android.Runtime.Register ("enqueue", "(Lokhttp3/Call;Lkotlin/jvm/functions/Function2;Lkotlin/jvm/functions/Function2;)V", "")]
		public static unsafe void Enqueue (global::Square.OkHttp3.ICall? obj, global::Kotlin.Jvm.Functions.IFunction2? onResponse, global::Kotlin.Jvm.Functions.IFunction2? onFailure)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue ((onResponse == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onResponse).Handle);
				__args [2] = new JniArgumentValue ((onFailure == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onFailure).Handle);
				_members.StaticMethods.InvokeVoidMethod ("enqueue.(Lokhttp3/Call;Lkotlin/jvm/functions/Function2;Lkotlin/jvm/functions/Function2;)V", __args);
			} finally {
				// These KeepAlive calls last only until this method returns, not until a callback
				// fires.
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (onResponse);
				global::System.GC.KeepAlive (onFailure);
			}
		}

		/// <summary>
		/// Takes two Context arguments, converted the same way, and returns a Java string converted
		/// to a managed string.
		/// </summary>
		[global::Android.Runtime.Register ("getAppVersion", "(Landroid/content/Context;Landroid/content/Context;)Ljava/lang/String;", "")]
		public static unsafe string? GetAppVersion (global::Android.Content.Context? obj, global::Android.Content.Context? context)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("getAppVersion.(Landroid/content/Context;Landroid/content/Context;)Ljava/lang/String;", __args);
				// The returned local reference is consumed by GetString, so nothing else must
				// release it.
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Sends a Gson JsonElement to Java and returns the resulting Java string as a managed
		/// string.
		/// </summary>
		[global::Android.Runtime.Register ("getAsOptionalString", "(Lcom/google/gson/JsonElement;)Ljava/lang/String;", "")]
		public static unsafe string? GetAsOptionalString (global::Google.Gson.JsonElement? obj)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("getAsOptionalString.(Lcom/google/gson/JsonElement;)Ljava/lang/String;", __args);
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Returns the Java boolean directly. A primitive result needs no conversion and leaves no
		/// reference to release.
		/// </summary>
		[global::Android.Runtime.Register ("isCapacitorSDK", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool IsCapacitorSDK (global::Android.Content.Context? obj)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				return _members.StaticMethods.InvokeBooleanMethod ("isCapacitorSDK.(Landroid/content/Context;)Z", __args);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Same single-Context shape as the boolean check above, and a null context is likewise
		/// forwarded to Java as null.
		/// </summary>
		[global::Android.Runtime.Register ("isFlutterSDK", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool IsFlutterSDK (global::Android.Content.Context? obj)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				return _members.StaticMethods.InvokeBooleanMethod ("isFlutterSDK.(Landroid/content/Context;)Z", __args);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Same single-Context boolean pattern; only the method key differs.
		/// </summary>
		[global::Android.Runtime.Register ("isReactNativeSDK", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool IsReactNativeSDK (global::Android.Content.Context? obj)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				return _members.StaticMethods.InvokeBooleanMethod ("isReactNativeSDK.(Landroid/content/Context;)Z", __args);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Same single-Context boolean pattern, with the result passed back unchanged from
		/// InvokeBooleanMethod.
		/// </summary>
		[global::Android.Runtime.Register ("isResumedActivity", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool IsResumedActivity (global::Android.Content.Context? obj)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				return _members.StaticMethods.InvokeBooleanMethod ("isResumedActivity.(Landroid/content/Context;)Z", __args);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Mixes both argument kinds: an Intent wrapper, which is kept alive, and a string, which
		/// is converted and then deleted.
		/// </summary>
		[global::Android.Runtime.Register ("isViewUrlIntent", "(Landroid/content/Intent;Ljava/lang/String;)Z", "")]
		public static unsafe bool IsViewUrlIntent (global::Android.Content.Intent? obj, string? schemePrefix)
		{
			// The scheme prefix is converted before the try and deleted in the finally. The
			// Intent's reference belongs to its wrapper and is not created here, so it is only
			// kept alive.
			IntPtr native_schemePrefix = JNIEnv.NewString (schemePrefix);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (native_schemePrefix);
				return _members.StaticMethods.InvokeBooleanMethod ("isViewUrlIntent.(Landroid/content/Intent;Ljava/lang/String;)Z", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_schemePrefix);
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Same single-Context boolean pattern as the checks above.
		/// </summary>
		[global::Android.Runtime.Register ("isXamarinSDK", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool IsXamarinSDK (global::Android.Content.Context? obj)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				return _members.StaticMethods.InvokeBooleanMethod ("isXamarinSDK.(Landroid/content/Context;)Z", __args);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Accepts any Java object and returns nothing. The only managed work is passing the handle
		/// and keeping the wrapper alive.
		/// </summary>
		[global::Android.Runtime.Register ("logOnException", "(Ljava/lang/Object;)V", "")]
		public static unsafe void LogOnException (global::Java.Lang.Object? obj)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				_members.StaticMethods.InvokeVoidMethod ("logOnException.(Ljava/lang/Object;)V", __args);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Takes a value and a Function1 mapping object and returns a Java object.
		/// </summary>
		[global::Android.Runtime.Register ("returnOnException", "(Ljava/lang/Object;Lkotlin/jvm/functions/Function1;)Ljava/lang/Object;", "")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
		public static unsafe global::Java.Lang.Object? ReturnOnException (global::Java.Lang.Object? obj, global::Kotlin.Jvm.Functions.IFunction1? mapThrowable)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue ((mapThrowable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mapThrowable).Handle);
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("returnOnException.(Ljava/lang/Object;Lkotlin/jvm/functions/Function1;)Ljava/lang/Object;", __args);
				// GetObject takes over the returned local reference and yields a managed wrapper,
				// or null for a null handle. Callers cast the result to the type they expect.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (mapThrowable);
			}
		}

		/// <summary>
		/// Takes a View and two int values, backgroundId and color.
		/// </summary>
		[global::Android.Runtime.Register ("setBackgroundColor", "(Landroid/view/View;II)V", "")]
		public static unsafe void SetBackgroundColor (global::Android.Views.View? obj, int backgroundId, int color)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				// The two ints are JNI primitives copied into the argument array, so only the View
				// needs to be kept alive.
				__args [1] = new JniArgumentValue (backgroundId);
				__args [2] = new JniArgumentValue (color);
				_members.StaticMethods.InvokeVoidMethod ("setBackgroundColor.(Landroid/view/View;II)V", __args);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		/// <summary>
		/// Converts a double into a Java Date through the Java static method.
		/// </summary>
		[global::Android.Runtime.Register ("toDate", "(D)Ljava/util/Date;", "")]
		public static unsafe global::Java.Util.Date? ToDate (double obj)
		{
			// No try/finally is needed here: the only argument is a double passed by value, so
			// there is no local reference to delete and no wrapper to keep alive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (obj);
			global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("toDate.(D)Ljava/util/Date;", __args);
			// The result is wrapped as a Java.Util.Date, which takes ownership of the returned
			// local reference.
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__result.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
