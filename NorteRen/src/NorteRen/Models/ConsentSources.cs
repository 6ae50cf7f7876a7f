/*
 * Wraps a Java object that holds six boolean flags. Each flag can be set in the six-argument
 * constructor, read and written through a property, or replaced in a new object through Copy.
 * Every member forwards to a Java method through the static _members table, using "name.signature"
 * keys. All the values are primitive booleans, so the calls create no local references and have
 * nothing to release. The Component methods and Copy call the Java methods of the same names, and
 * the Java side decides which flag each one returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {
	/// <summary>
	/// Represents ConsentSources object for SDK
	/// </summary>
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/ConsentSources", DoNotGenerateAcw=true)]
	public sealed class ConsentSources : global::Java.Lang.Object {
		/// <summary>
		/// JNI handle of the Java class, taken from the same static table that all members use.
		/// </summary>
		internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		/// <summary>
		/// Exposes the shared static table, so each instance reuses one set of method lookups.
		/// </summary>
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
		/// Links the JNI class name to this type. The method keys below, such as "getImported.()Z",
		/// are resolved through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/ConsentSources", typeof (ConsentSources));

		/// <summary>
		/// Wraps an existing Java reference, for example the object returned by Sources, Component3
		/// or Copy.
		/// </summary>
		internal ConsentSources (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/constructor[@name='ConsentSources' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ConsentSources () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already attached, so only one Java instance
			// backs this peer.
			if (Handle != IntPtr.Zero)
				return;
			// The start call creates the Java object. Its handle is bound to this peer before
			// FinishCreateInstance completes construction.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/constructor[@name='ConsentSources' and count(parameter)=6]"
		[Register (".ctor", "(ZZZZZZ)V", "")]
		public unsafe ConsentSources (bool createdFromCRM, bool imported, bool fromConsentPage, bool privateAPI, bool publicAPI, bool trackedFromScenario) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips construction when a handle is already present, as the parameterless
			// constructor does.
			if (Handle != IntPtr.Zero)
				return;
			// The six slots must follow the signature "(ZZZZZZ)V" in order: createdFromCRM,
			// imported, fromConsentPage, privateAPI, publicAPI, trackedFromScenario. Swapping two
			// slots would silently set the wrong flags, because all six have the same type.
			JniArgumentValue* __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue (createdFromCRM);
			__args [1] = new JniArgumentValue (imported);
			__args [2] = new JniArgumentValue (fromConsentPage);
			__args [3] = new JniArgumentValue (privateAPI);
			__args [4] = new JniArgumentValue (publicAPI);
			__args [5] = new JniArgumentValue (trackedFromScenario);
			// Both the start and finish calls get the same signature and argument block, so the
			// Java constructor receives the values written above.
			var __o = _members.InstanceMethods.StartCreateInstance ("(ZZZZZZ)V", GetType (), __args);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(ZZZZZZ)V", this, __args);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='getCreatedFromCRM' and count(parameter)=0]"
		public unsafe bool CreatedFromCRM {
			[Register ("getCreatedFromCRM", "()Z", "")]
			get {
				// Reads the flag by calling getCreatedFromCRM. It returns a primitive, so no
				// reference is created or freed.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getCreatedFromCRM.()Z", this, null);
			}
			[Register ("setCreatedFromCRM", "(Z)V", "")]
			set {
				// One stack slot carries the single boolean of "(Z)V", and no temporary handle
				// needs cleanup.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setCreatedFromCRM.(Z)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='getFromConsentPage' and count(parameter)=0]"
		public unsafe bool FromConsentPage {
			[Register ("getFromConsentPage", "()Z", "")]
			get {
				// Reads the consent-page flag straight from the Java object on each access; no
				// value is kept on the managed side.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getFromConsentPage.()Z", this, null);
			}
			[Register ("setFromConsentPage", "(Z)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// The change is written to the Java object at once through setFromConsentPage.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setFromConsentPage.(Z)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='getImported' and count(parameter)=0]"
		public unsafe bool Imported {
			[Register ("getImported", "()Z", "")]
			get {
				// Each read of Imported is a separate JNI call to getImported.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getImported.()Z", this, null);
			}
			[Register ("setImported", "(Z)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Sends the new value to setImported; as with the other setters, no finally block
				// is needed because nothing is allocated.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setImported.(Z)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='getPrivateAPI' and count(parameter)=0]"
		public unsafe bool PrivateAPI {
			[Register ("getPrivateAPI", "()Z", "")]
			get {
				// Forwards to getPrivateAPI, with no arguments, so the argument pointer is null.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getPrivateAPI.()Z", this, null);
			}
			[Register ("setPrivateAPI", "(Z)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Writes PrivateAPI through a one-slot argument block on the stack.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setPrivateAPI.(Z)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='getPublicAPI' and count(parameter)=0]"
		public unsafe bool PublicAPI {
			[Register ("getPublicAPI", "()Z", "")]
			get {
				// Forwards to getPublicAPI on the wrapped Java object.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getPublicAPI.()Z", this, null);
			}
			[Register ("setPublicAPI", "(Z)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Passes the value to setPublicAPI as the only Z argument.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setPublicAPI.(Z)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='getTrackedFromScenario' and count(parameter)=0]"
		public unsafe bool TrackedFromScenario {
			[Register ("getTrackedFromScenario", "()Z", "")]
			get {
				// Reads trackedFromScenario from Java; the key pairs the method name with its
				// "()Z" signature.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getTrackedFromScenario.()Z", this, null);
			}
			[Register ("setTrackedFromScenario", "(Z)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Writes the flag through setTrackedFromScenario.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setTrackedFromScenario.(Z)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Z", "")]
		public unsafe bool Component1 ()
		{
			// Calls component1 on the Java object and returns its boolean result.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("component1.()Z", this, null);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Z", "")]
		public unsafe bool Component2 ()
		{
			// Calls component2, which takes no arguments and returns a boolean.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("component2.()Z", this, null);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Z", "")]
		public unsafe bool Component3 ()
		{
			// Calls component3, which also takes no arguments and returns a boolean.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("component3.()Z", this, null);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Z", "")]
		public unsafe bool Component4 ()
		{
			// Calls component4 and returns its boolean result.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("component4.()Z", this, null);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='component5' and count(parameter)=0]"
		[Register ("component5", "()Z", "")]
		public unsafe bool Component5 ()
		{
			// Calls component5 and returns its boolean result.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("component5.()Z", this, null);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='component6' and count(parameter)=0]"
		[Register ("component6", "()Z", "")]
		public unsafe bool Component6 ()
		{
			// Calls component6, the last of the six component methods.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("component6.()Z", this, null);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='ConsentSources']/method[@name='copy' and count(parameter)=6]"
		[Register ("copy", "(ZZZZZZ)Lcom/brilevel/sdk/models/ConsentSources;", "")]
		public unsafe global::NorteRen.Models.ConsentSources Copy (bool createdFromCRM, bool imported, bool fromConsentPage, bool privateAPI, bool publicAPI, bool trackedFromScenario)
		{
			// Fills the six argument slots in the same order as the constructor, to match the
			// "(ZZZZZZ)" part of the copy signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue (createdFromCRM);
			__args [1] = new JniArgumentValue (imported);
			__args [2] = new JniArgumentValue (fromConsentPage);
			__args [3] = new JniArgumentValue (privateAPI);
			__args [4] = new JniArgumentValue (publicAPI);
			__args [5] = new JniArgumentValue (trackedFromScenario);
			// Calls copy, which hands back a separate Java object; the flags of this instance are
			// not changed here.
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(ZZZZZZ)Lcom/brilevel/sdk/models/ConsentSources;", this, __args);
			// Wraps the result through the internal handle constructor and gives the wrapper
			// ownership of the local reference.
			return global::Java.Lang.Object.GetObject<global::NorteRen.Models.ConsentSources> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
