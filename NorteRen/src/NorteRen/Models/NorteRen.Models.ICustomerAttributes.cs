/*
 * Declares the .NET side of a Java interface with one string getter. An invoker calls that getter
 * on Java objects that have no managed class of their own. The Register attribute names the
 * invoker, and the connector string on Type names the static handler that builds the callback
 * delegate when a managed class implements the interface for Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='CustomerAttributes']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerAttributes", "", "NorteRen.Models.ICustomerAttributesInvoker")]
	public interface ICustomerAttributes : IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {
		string? Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='CustomerAttributes']/method[@name='getType' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler:NorteRen.Models.ICustomerAttributesInvoker, NorteRen.Android")]
			get;
		}
	}
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/CustomerAttributes", DoNotGenerateAcw=true)]
	internal class ICustomerAttributesInvoker : global::Java.Lang.Object, ICustomerAttributes {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/CustomerAttributes", typeof (ICustomerAttributesInvoker));

		IntPtr class_ref;

		public static ICustomerAttributes? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ICustomerAttributes> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle; a Java object that is not an
		/// instance of the interface throws InvalidCastException naming its actual class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, _members.JniPeerType.PeerReference.Handle))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.brilevel.sdk.models.CustomerAttributes"));
			return handle;
		}

		/// <summary>
		/// Frees the global class reference and zeroes it, so a second Dispose does not delete it
		/// again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ICustomerAttributesInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The object's runtime class is kept as a global reference because the local one is
			// only valid in the current JNI frame; the method ID below is resolved against it.
			IntPtr local_ref =  JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_getType;
#pragma warning disable 0169
		static Delegate GetGetTypeHandler ()
		{
			// The delegate is built on first request and cached in the static field, so later
			// lookups reuse it.
			if (cb_getType is null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetType);
			return cb_getType;
		}

		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			// Entry point for calls from Java into a managed implementation. The handle is looked
			// up without taking ownership, since it belongs to the caller, and the string goes
			// back to Java as a new local reference.
			global::NorteRen.Models.ICustomerAttributes __this = global::Java.Lang.Object.GetObject<global::NorteRen.Models.ICustomerAttributes> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Type);
		}
#pragma warning restore 0169

		IntPtr id_getType;
		public unsafe string? Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/interface[@name='CustomerAttributes']/method[@name='getType' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler:NorteRen.Models.ICustomerAttributesInvoker, NorteRen.Android")]
			get {
				// The method ID is resolved once per invoker and cached; the Java string result is
				// copied and its local reference released.
				if (id_getType == IntPtr.Zero)
					id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getType), JniHandleOwnership.TransferLocalRef)!;
			}
		}

	}

}
