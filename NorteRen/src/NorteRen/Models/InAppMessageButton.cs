/*
 * Wraps a Java button object that holds a text string and a url string. The public constructor
 * creates the Java object from both strings. Text and Url read and write the Java values through
 * JNI on each access and keep no managed copy, so every read asks the Java object again. Each call
 * goes through the shared _members table by a "name.signature" key.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {
	/// <summary>
	/// Register binds the JNI class name; DoNotGenerateAcw means the Java class must already exist.
	/// </summary>
	[Register ("com/brilevel/sdk/models/InAppMessageButton", DoNotGenerateAcw=true)]
	public sealed class InAppMessageButton : Java.Lang.Object {
		/// <summary>
		/// Reads the JNI class handle from _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Used when an existing Java reference is wrapped; transfer decides ownership.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		internal InAppMessageButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// The table through which every member below finds its Java counterpart.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/brilevel/sdk/models/InAppMessageButton", typeof (InAppMessageButton));

		/// <summary>
		/// Exposes the shared table to the base type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the bound JNI class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports InAppMessageButton as the managed type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessageButton']/constructor[@name='InAppMessageButton' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe InAppMessageButton (string? text, string? url)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means the peer is already attached to a Java object, so no second
			// one is created.
			if (Handle != IntPtr.Zero)
				return;

			// Both strings become local references that are released in the finally block.
			IntPtr native_text = Android.Runtime.JNIEnv.NewString (text);
			IntPtr native_url = Android.Runtime.JNIEnv.NewString (url);
			try {
				// Text goes in the first slot and url in the second; swapping them would swap the
				// Java values.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_text);
				__args [1] = new JniArgumentValue (native_url);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;)V", this.GetType (), __args);
				// The peer takes ownership of the new object's local reference before the Java
				// constructor runs.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with both strings.
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// Only strings were passed, so deleting their local references is the only cleanup
				// and no KeepAlive is needed.
				Android.Runtime.JNIEnv.DeleteLocalRef (native_text);
				Android.Runtime.JNIEnv.DeleteLocalRef (native_url);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessageButton']/method[@name='getText' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe string? Text {
			[Register ("getText", "()Ljava/lang/String;", "")] get {
				// Reads the current text from Java on each access.
				const string __id = "getText.()Ljava/lang/String;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Copies the string and releases the local reference; a Java null becomes
					// null.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// The new value is copied into a Java string local reference for the duration of the
			// call.
			[Register ("setText", "(Ljava/lang/String;)V", "")] set {
				const string __id = "setText.(Ljava/lang/String;)V";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					// The void call changes the Java object directly; the next read of Text asks
					// Java again.
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					// Released even if the Java setter throws.
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessageButton']/method[@name='getUrl' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use ArgumentNullException throw helper", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1303:Do not pass literals as localized parameters", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "This is generated code and this is the standard template for Xamarin.Android bindings.")]
		public unsafe string? Url {
			[Register ("getUrl", "()Ljava/lang/String;", "")] get {
				// Reads the current url from Java on each access.
				const string __id = "getUrl.()Ljava/lang/String;";
				try {
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Copies the string and releases the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Same pattern as the Text setter, with the url key.
			[Register ("setUrl", "(Ljava/lang/String;)V", "")] set {
				const string __id = "setUrl.(Ljava/lang/String;)V";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					// Releases the temporary string reference after the Java call.
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
	}
}
