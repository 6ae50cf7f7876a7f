/*
 * Wraps a Java operand object that is built from one string value and exposes that value, plus a
 * type string read back from Java. The public constructor creates and binds the Java instance. The
 * getters, Component1 and Copy then call through that handle using the method table in the static
 * _members. Type has no constructor or Copy parameter here, so its value comes from the Java
 * object alone.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace NorteRen.Models.EventFilter
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperand']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/eventfilter/EventFilterOperand", DoNotGenerateAcw = true)]
	public sealed partial class EventFilterOperand : global::Java.Lang.Object {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperand']"
		internal static IntPtr class_ref {
			get {
				// Handle of the bound Java class, taken from _members like ThresholdClass.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Class-wide table that resolves the Java class once and caches each method lookup used
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/eventfilter/EventFilterOperand", typeof (EventFilterOperand));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the bound Java class handle to the base type, alongside ThresholdType below.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// This empty constructor is used to provide a strongly-typed constructor for base type EventFilterOperand
		internal EventFilterOperand (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperand']/constructor[@name='EventFilterOperand' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe EventFilterOperand (string? value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java instance is already attached to this wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// The string is the only argument and its local reference is freed in finally. No
			// KeepAlive is needed, since no managed wrapper is passed by its handle.
			IntPtr native_value = JNIEnv.NewString (value);
			try {

				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				// Allocates the Java object, binds it to this wrapper, then runs the one-string
				// Java constructor, in that order.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperand']/method[@name='getType' and count(parameter)=0]"
		public unsafe string? Type {
			[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "")]
			get {
				// Reads the type string from Java on each access; this wrapper never passes it in.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getType.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperand']/method[@name='getValue' and count(parameter)=0]"
		public unsafe string? Value {
			[global::Android.Runtime.Register ("getValue", "()Ljava/lang/String;", "")]
			get {
				// Returns the operand value as the Java object holds it, read again on each
				// access.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getValue.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperand']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// Only component1 is bound, and its string result matches the single constructor
			// parameter.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("component1.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models.eventfilter']/class[@name='EventFilterOperand']/method[@name='copy' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("copy", "(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/EventFilterOperand;", "")]
		public unsafe global::NorteRen.Models.EventFilter.EventFilterOperand? Copy (string? value)
		{
			// Copy takes just the value. The returned Java object is wrapped through GetObject,
			// which gives null for a zero reference, and the local string reference is freed in
			// finally.
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Ljava/lang/String;)Lcom/brilevel/sdk/models/eventfilter/EventFilterOperand;", this, __args);
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.EventFilter.EventFilterOperand> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

	}
}
