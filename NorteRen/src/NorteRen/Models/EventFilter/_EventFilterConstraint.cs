/*
 * Managed peer for an abstract Java class that exposes only its static Companion field. The field
 * is read through the shared peer-members table, and the handle it returns is wrapped as an
 * EventFilterConstraintCompanion.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Interop;

namespace NorteRen.Models.EventFilter
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterConstraint']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterConstraint", DoNotGenerateAcw=true)]
	public abstract class EventFilterConstraint : global::Java.Lang.Object
	{
		/// <summary>
		/// Holds the JNI class and member lookups for the bound Java class; Companion reads its
		/// static field through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterConstraint", typeof (EventFilterConstraint));

		/// <summary>
		/// Internal, so no type outside this assembly can derive from the class.
		/// </summary>
		internal EventFilterConstraint ()
		{
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterConstraint']/field[@name='Companion']"
		[Register ("Companion")]
		public static global::NorteRen.Models.EventFilter.EventFilterConstraintCompanion Companion {
			get {
				// The id is the field name, a dot, then the field's JNI type signature; together
				// they select which static field is read.
				const string __id = "Companion.Lcom/brilevel/sdk/models/eventfilter/EventFilterConstraint$Companion;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands the local reference to the wrapper, so the caller must
				// not delete it afterwards.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterConstraintCompanion> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
