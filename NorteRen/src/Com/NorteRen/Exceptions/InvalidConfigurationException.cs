/*
 * Wraps a Java exception class so managed code can create, throw and catch it as a
 * Java.Lang.Exception. A single static member table resolves the Java class, and the class-handle
 * properties, the threshold properties and the public constructor all share it. The public
 * constructor works in three steps: it gets a Java instance, binds that instance's handle to this
 * wrapper, and then runs the Java String constructor. The internal constructor skips these steps
 * and adopts an object that already exists on the Java side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.NorteRen.Exceptions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.exceptions']/class[@name='InvalidConfigurationException']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/exceptions/InvalidConfigurationException", DoNotGenerateAcw=true)]
	public sealed class InvalidConfigurationException : global::Java.Lang.Exception {
		/// <summary>
		/// Raw JNI handle of the Java class. It is read from the shared member table instead of
		/// being looked up on each access.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base-class call helpers this type's member table, so every invocation resolves
		/// against this Java class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// Base Java.Lang.Object code reads this handle to find the Java class that matches this
		/// managed type.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// This is the managed counterpart of ThresholdClass. Both come from the same member table,
		/// so they always describe the same class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor when an existing Java exception reaches managed code.
		/// The wrapper adopts that reference, and transfer says whether ownership of the reference
		/// moves to the wrapper.
		/// </summary>
		internal InvalidConfigurationException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The JNI class name must match the Java class exactly. Every handle lookup and method
		/// lookup in this type goes through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/exceptions/InvalidConfigurationException", typeof (InvalidConfigurationException));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.exceptions']/class[@name='InvalidConfigurationException']/constructor[@name='InvalidConfigurationException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe InvalidConfigurationException (string? message) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the one-String constructor that returns void. It must match the
			// Java constructor, or creation fails.
			const string __id = "(Ljava/lang/String;)V";

			// The base call leaves the handle empty. A nonzero handle therefore means a Java
			// object is already bound, and creating a second one would orphan it.
			if (((global::Java.Lang.Throwable) this).Handle != IntPtr.Zero)
				return;

			// The message becomes a Java string local reference, which the finally block must
			// delete.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				// One stack slot holds the single constructor argument. It lives only for the
				// length of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_message);
				// StartCreateInstance obtains the Java object for the runtime type of this
				// wrapper. The handle is attached next, before FinishCreateInstance runs the
				// String constructor, so the wrapper already holds the reference if that last step
				// throws.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The Java string is needed only during construction. Deleting it in finally keeps
				// it from building up in the current JNI frame, even when creation fails.
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

	}
}
