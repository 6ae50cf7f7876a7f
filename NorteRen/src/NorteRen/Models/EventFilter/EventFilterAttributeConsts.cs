/*
 * An abstract alias of EventFilterAttribute, bound to the same Java class; its Obsolete error flag
 * makes any use of it fail to compile.
 */
using System;


namespace NorteRen.Models.EventFilter
{
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterAttribute", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'EventFilterAttribute' type. This type will be removed in a future release.", true)]
	public abstract class EventFilterAttributeConsts : global::NorteRen.Models.EventFilter.EventFilterAttribute {
		private EventFilterAttributeConsts ()
		{
		}
	}
}
