/*
 * Managed wrapper for the Java companion object that EventFilterConstraint.Companion returns. It
 * declares no callable members of its own. It holds only what the runtime needs to tie instances
 * to their Java class: a static peer-members table, and overrides that report that class and this
 * managed type. Because every value comes from the static table, all instances report the same
 * class.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Interop;

namespace NorteRen.Models.EventFilter
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterConstraint.Companion']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterConstraint$Companion", DoNotGenerateAcw=true)]
	public sealed class EventFilterConstraintCompanion : global::Java.Lang.Object
	{
		/// <summary>
		/// Resolves and caches the Java class for the companion type; class_ref, JniPeerMembers and
		/// ThresholdClass all read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterConstraint$Companion", typeof (EventFilterConstraintCompanion));

		/// <summary>
		/// Handle of the companion's Java class, taken from the static table; it is the same value
		/// ThresholdClass returns.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Used by the runtime to wrap an existing Java object, for example the one returned by
		/// EventFilterConstraint.Companion. The transfer argument says whether this wrapper takes
		/// over the given reference.
		/// </summary>
		internal EventFilterConstraintCompanion (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
		
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Lets the base Java.Lang.Object reach the shared lookup table instead of building one
			// per instance.
			get {
				return _members;
			}
		}
		
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Java.Lang.Object uses ThresholdClass and ThresholdType to know which Java class and
			// managed type this wrapper binds.
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type registered with the table, which is
			// EventFilterConstraintCompanion.
			get {
				return _members.ManagedPeerType;
			}
		}
	}
}
