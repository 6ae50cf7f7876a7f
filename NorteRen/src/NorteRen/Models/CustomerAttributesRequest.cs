/*
 * Wraps an abstract Java request type that holds a map of customer ids and a list of customer
 * attributes. The public constructor turns both managed collections into Java collections and
 * builds the Java object. The getters turn the Java collections back into managed ones. Because
 * the managed class is abstract, a separate concrete invoker class exists so that a Java reference
 * can be wrapped as this type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {
	/// <summary>
	/// Represents CustomerAttributesRequest object for SDK
	/// </summary>
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerAttributesRequest", DoNotGenerateAcw=true)]
	public abstract class CustomerAttributesRequest : global::Java.Lang.Object {
		/// <summary>
		/// JNI handle of the Java class for this abstract type.
		/// </summary>
		internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Static peer table for the abstract type. The collection getters below are resolved
		/// through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/CustomerAttributesRequest", typeof (CustomerAttributesRequest));

		/// <summary>
		/// Protected, so only subclasses such as the invoker can wrap an existing Java reference.
		/// </summary>
		protected CustomerAttributesRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='CustomerAttributesRequest']/constructor[@name='CustomerAttributesRequest' and count(parameter)=2]"
		[Register (".ctor", "(Ljava/util/Map;Ljava/util/List;)V", "")]
		public unsafe CustomerAttributesRequest (global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> customerIds, global::System.Collections.Generic.IList<global::NorteRen.Models.ICustomerAttributes> attributes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a handle is already attached, no new Java object is created.
			if (Handle != IntPtr.Zero)
				return;
			// Turns the managed id dictionary into a Java Map reference; its values stay Java
			// objects.
			IntPtr native_customerIds = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (customerIds);
			// Turns the managed attribute list into a Java List reference for the second
			// parameter.
			IntPtr native_attributes = global::Android.Runtime.JavaList<global::NorteRen.Models.ICustomerAttributes>.ToLocalJniHandle (attributes);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_customerIds);
				__args [1] = new JniArgumentValue (native_attributes);
				// The start call, the handle binding and the finish call must stay in this order,
				// so the peer owns its Java object before construction completes.
				var __o = _members.InstanceMethods.StartCreateInstance ("(Ljava/util/Map;Ljava/util/List;)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/Map;Ljava/util/List;)V", this, __args);
			} finally {
				// Frees both temporary collection references after the Java constructor has run,
				// even if it throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_customerIds);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_attributes);
				// Keeps the managed collections alive until the JNI call has finished with the
				// handles taken from them.
				global::System.GC.KeepAlive (customerIds);
				global::System.GC.KeepAlive (attributes);
			}
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='CustomerAttributesRequest']/method[@name='getAttributes' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IList<global::NorteRen.Models.ICustomerAttributes> Attributes {
			[Register ("getAttributes", "()Ljava/util/List;", "")]
			get {
				// Each read calls getAttributes and wraps the returned Java List as a managed
				// list, taking ownership of the local reference.
				return global::Android.Runtime.JavaList<global::NorteRen.Models.ICustomerAttributes>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getAttributes.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='CustomerAttributesRequest']/method[@name='getCustomerIds' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> CustomerIds {
			[Register ("getCustomerIds", "()Ljava/util/Map;", "")]
			get {
				// Each read calls getCustomerIds and returns a managed view over the Java Map.
				return global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getCustomerIds.()Ljava/util/Map;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}

	/// <summary>
	/// A concrete subclass registered under the same Java class name, so a Java object of this type
	/// can be wrapped even though CustomerAttributesRequest cannot be instantiated.
	/// </summary>
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerAttributesRequest", DoNotGenerateAcw=true)]
	internal class CustomerAttributesRequestInvoker : CustomerAttributesRequest {
		public CustomerAttributesRequestInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// The invoker keeps its own peer table, tied to the invoker type, separate from the one in
		/// the base class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/CustomerAttributesRequest", typeof (CustomerAttributesRequestInvoker));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the invoker type as the managed peer type, taken from the invoker's own
			// table.
			get { return _members.ManagedPeerType; }
		}
	}
}
