/*
 * Wraps a Java PurchasedItem object so managed code can create one, read and change its value,
 * currency, payment system, product id, product title and receipt, copy it, and get it as a map.
 * Every member forwards to the Java object through the shared static _members table, which finds
 * Java methods by name plus JNI signature, so each signature string must match the Java class
 * exactly. Strings go to Java as JNI local references that are created with NewString and deleted
 * in a finally block. Results come back as local references that the managed wrapper takes over
 * with TransferLocalRef. The class has no instance fields of its own; all data lives in the Java
 * object.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace NorteRen.Models {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/PurchasedItem", DoNotGenerateAcw=true)]
	public sealed class PurchasedItem : global::Java.Lang.Object {

		/// <summary>
		/// Five-argument constructor: passes null for receipt and runs the six-argument constructor
		/// below, so the receipt is handed to Java as null.
		/// </summary>
		public PurchasedItem (double value, string? currency, string? paymentSystem, string? productId, string? productTitle) : this (value, currency, paymentSystem, productId, productTitle, null)
		{
		}

		/// <summary>
		/// One static table for the class finds the Java class and its methods; every property and
		/// method below goes through it, keyed by the JNI class name, which must match the Java
		/// type or every lookup fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/PurchasedItem", typeof (PurchasedItem));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the shared table; `new` hides the base class
		/// member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the shared table to base Java.Lang.Object code so it resolves members against this
		/// Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both threshold members report this class, the Java class handle from the table here and
		/// the managed type below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a new object, as happens when a
		/// PurchasedItem comes back from Java, for example from Copy; transfer says whether this
		/// wrapper takes over that reference.
		/// </summary>
		internal PurchasedItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe PurchasedItem (double value, string? currency, string? paymentSystem, string? productId, string? productTitle, string? receipt) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call starts with no handle; if one is already present, this wrapper is
			// being bound to an existing Java object, so no second Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			// Each string becomes a JNI local reference, and a null string becomes a null
			// reference that Java receives as null.
			global::System.IntPtr native_currency = global::Android.Runtime.JNIEnv.NewString (currency);
			global::System.IntPtr native_paymentSystem = global::Android.Runtime.JNIEnv.NewString (paymentSystem);
			global::System.IntPtr native_productId = global::Android.Runtime.JNIEnv.NewString (productId);
			global::System.IntPtr native_productTitle = global::Android.Runtime.JNIEnv.NewString (productTitle);
			global::System.IntPtr native_receipt = global::Android.Runtime.JNIEnv.NewString (receipt);
			try {
				// Slots follow the signature order, with the double in slot 0 and the five strings
				// after it; changing this order without changing the signature would pass values
				// to the wrong Java parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (value);
				__args [1] = new JniArgumentValue (native_currency);
				__args [2] = new JniArgumentValue (native_paymentSystem);
				__args [3] = new JniArgumentValue (native_productId);
				__args [4] = new JniArgumentValue (native_productTitle);
				__args [5] = new JniArgumentValue (native_receipt);
				// StartCreateInstance returns the new Java object for GetType(), SetHandle binds
				// it to this wrapper and takes over that local reference, and FinishCreateInstance
				// completes construction; Finish works on the handle just set, so the order
				// matters.
				var __r = _members.InstanceMethods.StartCreateInstance ("(DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// Deletes the string references whether or not creation throws; the Java object
				// keeps its own references to any strings it stores, and skipping this would leak
				// entries from the limited local-reference table on every construction.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_currency);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_paymentSystem);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productId);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productTitle);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_receipt);
			}
		}

		/// <summary>
		/// The getter calls getCurrency and turns the returned local reference into a managed
		/// string, releasing the reference; a null Java string comes back as null.
		/// </summary>
		public unsafe string? Currency {
			[Register ("getCurrency", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getCurrency.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setCurrency", "(Ljava/lang/String;)V", "")]
			set {
				// The setter converts the value to a local reference, calls setCurrency, and
				// deletes the reference even when the call throws.
				global::System.IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setCurrency.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same get and set pattern as Currency, using getPaymentSystem and setPaymentSystem.
		/// </summary>
		public unsafe string? PaymentSystem {
			[Register ("getPaymentSystem", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getPaymentSystem.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setPaymentSystem", "(Ljava/lang/String;)V", "")]
			set {
				global::System.IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setPaymentSystem.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same get and set pattern as Currency, using getProductId and setProductId.
		/// </summary>
		public unsafe string? ProductId {
			[Register ("getProductId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getProductId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setProductId", "(Ljava/lang/String;)V", "")]
			set {
				global::System.IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setProductId.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same get and set pattern as Currency, using getProductTitle and setProductTitle.
		/// </summary>
		public unsafe string? ProductTitle {
			[Register ("getProductTitle", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getProductTitle.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setProductTitle", "(Ljava/lang/String;)V", "")]
			set {
				global::System.IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setProductTitle.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same get and set pattern as Currency, using getReceipt and setReceipt.
		/// </summary>
		public unsafe string? Receipt {
			[Register ("getReceipt", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getReceipt.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setReceipt", "(Ljava/lang/String;)V", "")]
			set {
				global::System.IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setReceipt.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// A double crosses JNI by value, so unlike the string properties there are no references
		/// to create or delete.
		/// </summary>
		public unsafe double Value {
			[Register ("getValue", "()D", "")]
			get {
				const string __id = "getValue.()D";
				var __rm = _members.InstanceMethods.InvokeNonvirtualDoubleMethod (__id, this, null);
				return __rm;
			}
			[Register ("setValue", "(D)V", "")]
			set {
				// One slot holds the double argument for setValue's (D)V signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				const string __id = "setValue.(D)V";
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()D", "")]
		public unsafe double Component1 ()
		{
			// Calls component1 on the Java object and returns its double directly, with no
			// reference cleanup.
			const string __id = "component1.()D";
			var __rm = _members.InstanceMethods.InvokeNonvirtualDoubleMethod (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Ljava/lang/String;", "")]
		public unsafe string? Component2 ()
		{
			// Component2 through Component6 share one pattern: call the Java method, then convert
			// the string result and release its local reference.
			const string __id = "component2.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Ljava/lang/String;", "")]
		public unsafe string? Component3 ()
		{
			const string __id = "component3.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Ljava/lang/String;", "")]
		public unsafe string? Component4 ()
		{
			const string __id = "component4.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']/method[@name='component5' and count(parameter)=0]"
		[Register ("component5", "()Ljava/lang/String;", "")]
		public unsafe string? Component5 ()
		{
			const string __id = "component5.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']/method[@name='component6' and count(parameter)=0]"
		[Register ("component6", "()Ljava/lang/String;", "")]
		public unsafe string? Component6 ()
		{
			const string __id = "component6.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']/method[@name='copy' and count(parameter)=6 and parameter[1][@type='double'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String']]"
		[Register ("copy", "(DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/brilevel/sdk/models/PurchasedItem;", "")]
		public unsafe global::NorteRen.Models.PurchasedItem? Copy (double value, string? currency, string? paymentSystem, string? productId, string? productTitle, string? receipt)
		{
			// Asks the Java object for a new PurchasedItem built from the six arguments; the
			// arguments are converted, placed in slots and released just as in the six-argument
			// constructor.
			const string __id = "copy.(DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/brilevel/sdk/models/PurchasedItem;";
			global::System.IntPtr native_currency = global::Android.Runtime.JNIEnv.NewString (currency);
			global::System.IntPtr native_paymentSystem = global::Android.Runtime.JNIEnv.NewString (paymentSystem);
			global::System.IntPtr native_productId = global::Android.Runtime.JNIEnv.NewString (productId);
			global::System.IntPtr native_productTitle = global::Android.Runtime.JNIEnv.NewString (productTitle);
			global::System.IntPtr native_receipt = global::Android.Runtime.JNIEnv.NewString (receipt);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (value);
				__args [1] = new JniArgumentValue (native_currency);
				__args [2] = new JniArgumentValue (native_paymentSystem);
				__args [3] = new JniArgumentValue (native_productId);
				__args [4] = new JniArgumentValue (native_productTitle);
				__args [5] = new JniArgumentValue (native_receipt);
				// The result is a local reference to a separate Java object, not to this one.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// GetObject returns a managed wrapper for the returned reference and takes over
				// the local reference.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.PurchasedItem> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs after the return value is built, so the string references are freed on both
				// the normal and the throwing path.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_currency);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_paymentSystem);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productId);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productTitle);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_receipt);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='PurchasedItem']/method[@name='toHashMap' and count(parameter)=0]"
		[Register ("toHashMap", "()Ljava/util/HashMap;", "")]
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object>? ToHashMap ()
		{
			// Calls toHashMap and wraps the returned Java HashMap as a managed dictionary with
			// string keys.
			const string __id = "toHashMap.()Ljava/util/HashMap;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			// FromJniHandle takes over the local reference; the `!` is only a compile-time
			// nullability assertion and performs no check at run time.
			return global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object?>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}
}
