/*
 * Gives .NET code typed access to a Java event-filter attribute interface. Each member carries a
 * Register attribute that links it to a Java method name and JNI signature. The interface-level
 * Register names IEventFilterAttributeInvoker as the type used for Java objects that have no
 * managed class of their own.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models.EventFilter {
[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterAttribute", "", "NorteRen.Models.EventFilter.IEventFilterAttributeInvoker")]
public partial interface IEventFilterAttribute : IJavaObject, IDisposable, IJavaPeerable {
	/// <summary>
	/// Binds to the no-argument Java getter getType, whose signature returns a Java string, so the
	/// value may be null.
	/// </summary>
	string? Type {
		[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler:NorteRen.Models.EventFilter.IEventFilterAttributeInvoker, NorteRen.Android")]
		get;
	}

	/// <summary>
	/// Takes the event whose value is read, matching the single EventFilterEvent parameter in the
	/// JNI signature; the result may be null.
	/// </summary>
	[global::Android.Runtime.Register ("getValue", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Ljava/lang/String;", "GetGetValue_Lcom_norteren_models_eventfilter_EventFilterEvent_Handler:NorteRen.Models.EventFilter.IEventFilterAttributeInvoker, NorteRen.Android")]
	string? GetValue (global::NorteRen.Models.EventFilter.EventFilterEvent? e);

	/// <summary>
	/// Returns a Java boolean (Z) for the given event.
	/// </summary>
	[global::Android.Runtime.Register ("isSet", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Z", "GetIsSet_Lcom_norteren_models_eventfilter_EventFilterEvent_Handler:NorteRen.Models.EventFilter.IEventFilterAttributeInvoker, NorteRen.Android")]
	bool IsSet (global::NorteRen.Models.EventFilter.EventFilterEvent? e);

}
}
