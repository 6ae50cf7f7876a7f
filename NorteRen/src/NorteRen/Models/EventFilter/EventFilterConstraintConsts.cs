/*
 * An abstract alias of EventFilterConstraint, bound to the same Java class; its Obsolete error
 * flag makes any use of it fail to compile.
 */
using System;


namespace NorteRen.Models.EventFilter
{
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterConstraint", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'EventFilterConstraint' type. This type will be removed in a future release.", true)]
	public abstract class EventFilterConstraintConsts : global::NorteRen.Models.EventFilter.EventFilterConstraint {
		private EventFilterConstraintConsts ()
		{
		}
	}
}
