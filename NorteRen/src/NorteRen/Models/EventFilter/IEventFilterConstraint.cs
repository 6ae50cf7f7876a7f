/*
 * Gives .NET code typed access to a Java event-filter constraint interface. A constraint reports
 * its operator and type string. Passes is called with both an event and an IEventFilterAttribute,
 * so the constraint can test the value that attribute takes for that event. Each member is tied to
 * a Java method through its JNI signature, and IEventFilterConstraintInvoker handles Java objects
 * that have no managed class.
 */
using System;
using Android.Runtime;

namespace NorteRen.Models.EventFilter {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/interface[@name='EventFilterConstraint']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterConstraint", "", "NorteRen.Models.EventFilter.IEventFilterConstraintInvoker")]
	public partial interface IEventFilterConstraint : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// The operator comes back as an EventFilterOperator Java object, per the getOperator
		/// signature, and may be null.
		/// </summary>
		global::NorteRen.Models.EventFilter.EventFilterOperator? Operator {
			[global::Android.Runtime.Register ("getOperator", "()Lcom/brilevel/sdk/models/eventfilter/EventFilterOperator;", "GetGetOperatorHandler:NorteRen.Models.EventFilter.IEventFilterConstraintInvoker, NorteRen.Android")]
			get;
		}

		string? Type {
			[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler:NorteRen.Models.EventFilter.IEventFilterConstraintInvoker, NorteRen.Android")]
			get;
		}

		/// <summary>
		/// The event comes first and the attribute second, in the same order as the two parameters
		/// of the JNI signature, which must match for the Java method to be found; the result is a
		/// Java boolean (Z).
		/// </summary>
		[global::Android.Runtime.Register ("passes", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute;)Z", "GetPasses_Lcom_norteren_models_eventfilter_EventFilterEvent_Lcom_norteren_models_eventfilter_EventFilterAttribute_Handler:NorteRen.Models.EventFilter.IEventFilterConstraintInvoker, NorteRen.Android")]
		bool Passes (global::NorteRen.Models.EventFilter.EventFilterEvent? e, global::NorteRen.Models.EventFilter.IEventFilterAttribute? attribute);

	}
}
