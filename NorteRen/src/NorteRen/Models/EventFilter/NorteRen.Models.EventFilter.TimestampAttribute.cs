/*
 * Wraps a Java timestamp attribute object for .NET through JNI. A parameterless constructor
 * creates the Java object. Its members then read the attribute's type, the string value it reports
 * for a given event, and whether that event has it set. All calls go through one static
 * JniPeerMembers table for the Java class, pass event wrappers as JNI references and keep them
 * alive with GC.KeepAlive until the native call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models.EventFilter {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='TimestampAttribute']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/TimestampAttribute", DoNotGenerateAcw=true)]
	public sealed class TimestampAttribute : global::Java.Lang.Object, global::NorteRen.Models.EventFilter.IEventFilterAttribute {
		/// <summary>
		/// JNI class handle taken from the shared member table, for calls that need the class
		/// rather than an instance.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1968:DoNotCallOverridableMethodsInConstructors", Justification = "It's okay, trust me.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object returned over JNI; transfer decides
		/// who owns javaReference.
		/// </summary>
		internal TimestampAttribute (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Member table keyed by the Java class name; every method and field lookup in this class
		/// resolves through it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/brilevel/sdk/models/eventfilter/TimestampAttribute", typeof (TimestampAttribute));

		/// <summary>
		/// Reads the static Companion field described by the field info below through this class's
		/// table, fetching it again on each access and handing the local reference to the wrapper.
		/// </summary>
		public static class InterfaceConsts {
			// Field.Info: @JvmField public static final com.brilevel.sdk.models.eventfilter.EventFilterAttribute.Companion Companion
			[global::Android.Runtime.Register ("Companion")]
			public static global::NorteRen.Models.EventFilter.EventFilterAttributeCompanion Companion {
				get {
					var __id = _members.StaticFields.GetObjectValue ("Companion.Lcom/brilevel/sdk/models/eventfilter/EventFilterAttribute$Companion;");
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterAttributeCompanion> (__id.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='TimestampAttribute']/constructor[@name='TimestampAttribute' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe TimestampAttribute () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the peer is already bound to a Java object.
			if (Handle != IntPtr.Zero)
				return;

			// With no arguments, StartCreateInstance makes the Java object and SetHandle binds it
			// and takes over the local reference. FinishCreateInstance then runs the no-argument
			// Java constructor on the bound peer.
			SetHandle (
					_members.InstanceMethods.StartCreateInstance ("()V", GetType (), null).Handle,
					JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		public unsafe string? Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='TimestampAttribute']/method[@name='getType' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "")]
			get {
				// Abstract dispatch on the runtime Java class; GetString copies the string and
				// frees the local reference.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getType.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='TimestampAttribute']/method[@name='getValue' and count(parameter)=1 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterEvent']]"
		[global::Android.Runtime.Register ("getValue", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Ljava/lang/String;", "")]
		public unsafe string? GetValue (global::NorteRen.Models.EventFilter.EventFilterEvent? e)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (e);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getValue.(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Ljava/lang/String;", this, __args);
				// The return is nullable and no ! is applied, so a null value from Java stays null
				// for the caller.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (e);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='TimestampAttribute']/method[@name='isSet' and count(parameter)=1 and parameter[1][@type='com.brilevel.sdk.models.eventfilter.EventFilterEvent']]"
		[global::Android.Runtime.Register ("isSet", "(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Z", "")]
		public unsafe bool IsSet (global::NorteRen.Models.EventFilter.EventFilterEvent? e)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (e);
				// The Java boolean is returned unchanged; finally keeps the event alive until the
				// call has returned.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("isSet.(Lcom/brilevel/sdk/models/eventfilter/EventFilterEvent;)Z", this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (e);
			}
		}

	}
}
