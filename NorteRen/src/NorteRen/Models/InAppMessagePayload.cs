/*
 * Wraps a Java in-app message payload object so managed code can build one from thirteen display
 * fields, read those fields back through JNI calls, and copy it with new values. Nearly every
 * member goes through the static _members table, which resolves the Java class and caches method
 * IDs by signature string. Constructors create the Java object and bind this wrapper to it with
 * SetHandle. Getters call the Java getter without virtual dispatch and turn the returned local
 * reference into a managed string, list or wrapper object. String and list arguments become JNI
 * local references that each call releases in its finally block. The nested Companion wraps the
 * Java companion object and forwards its two parse helpers for colors and font sizes.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace NorteRen.Models {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']"
	[global::Android.Runtime.Register ("com/brilevel/sdk/models/InAppMessagePayload", DoNotGenerateAcw=true)]
	public sealed partial class InAppMessagePayload : global::Java.Lang.Object {

		/// <summary>
		/// Handle of the Java class that _members resolved; internal, so code in this assembly can
		/// reach the class reference without another lookup. The new modifier hides the base member
		/// of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Per-type JNI member table for this Java class: it resolves the class once and caches the
		/// constructor and method IDs that the calls below look up by their name-and-signature
		/// strings. The Java name here must name the same class as the Register attribute on the
		/// type.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Some JNI name are lower case")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1802:Use literals where appropriate", Justification = "Some JNI name are lower case")]
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/InAppMessagePayload", typeof (InAppMessagePayload));

		/// <summary>
		/// Exposes the same table to the Java.Interop runtime and the Java.Lang.Object base, so
		/// inherited behaviour resolves against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class at which this binding stops, taken from _members so it stays consistent with
		/// ThresholdType below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed counterpart of ThresholdClass; both come from the one table, so they describe
		/// the same peer type.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one; GetObject goes through this path
		/// when it converts a returned handle, such as the result of Copy, into an
		/// InAppMessagePayload. transfer says whether the wrapper takes over the given reference.
		/// </summary>
		internal InAppMessagePayload (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/constructor[@name='InAppMessagePayload' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe InAppMessagePayload () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means this instance is already bound to a Java object before the
			// body runs, so creation is skipped rather than making a second Java instance.
			if (Handle != IntPtr.Zero)
				return;


			try {
				// Allocates the Java object for the runtime type of this instance using the
				// no-argument signature, which must match the Register attribute above.
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// Binds this wrapper to the new Java object; TransferLocalRef makes the wrapper
				// take over the local reference and keep its own longer-lived one, so the caller
				// must not delete it.
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction once the peer is registered; the signature and the null
				// argument array must match the Start call above.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/constructor[@name='InAppMessagePayload' and count(parameter)=13 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='java.util.List'] and parameter[9][@type='java.lang.String'] and parameter[10][@type='java.lang.String'] and parameter[11][@type='java.lang.String'] and parameter[12][@type='java.lang.Boolean'] and parameter[13][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/List;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Boolean;Ljava/lang/String;)V", "")]
		public unsafe InAppMessagePayload (string? imageUrl, string? title, string? titleTextColor, string? titleTextSize, string? bodyText, string? bodyTextColor, string? bodyTextSize, global::System.Collections.Generic.IList<global::NorteRen.Models.InAppMessagePayloadButton>? buttons, string? backgroundColor, string? closeButtonColor, string? rawTextPosition, global::Java.Lang.Boolean? isTextOverImage, string? rawMessagePosition) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the default constructor; it comes before any JNI string is
			// allocated, so taking this path creates no local references that would need
			// releasing.
			if (Handle != IntPtr.Zero)
				return;

			// Each string becomes a new Java string local reference before the try block; a null
			// argument is passed on as a null reference.
			IntPtr native_imageUrl = JNIEnv.NewString (imageUrl);
			IntPtr native_title = JNIEnv.NewString (title);
			IntPtr native_titleTextColor = JNIEnv.NewString (titleTextColor);
			IntPtr native_titleTextSize = JNIEnv.NewString (titleTextSize);
			IntPtr native_bodyText = JNIEnv.NewString (bodyText);
			IntPtr native_bodyTextColor = JNIEnv.NewString (bodyTextColor);
			IntPtr native_bodyTextSize = JNIEnv.NewString (bodyTextSize);
			// Converts the managed button list into a Java List local reference for the eighth
			// signature slot; it is released in the finally block like the strings.
			IntPtr native_buttons = JavaList<global::NorteRen.Models.InAppMessagePayloadButton>.ToLocalJniHandle (buttons);
			IntPtr native_backgroundColor = JNIEnv.NewString (backgroundColor);
			IntPtr native_closeButtonColor = JNIEnv.NewString (closeButtonColor);
			IntPtr native_rawTextPosition = JNIEnv.NewString (rawTextPosition);
			IntPtr native_rawMessagePosition = JNIEnv.NewString (rawMessagePosition);
			try {
				// Thirteen argument slots on the stack, filled in the exact order of the JNI
				// signature: index 7 is the List, index 11 the Boolean, all others strings. Since
				// most slots share the String type, reordering these assignments would hand values
				// to the wrong Java parameters with no error.
				JniArgumentValue* __args = stackalloc JniArgumentValue [13];
				__args [0] = new JniArgumentValue (native_imageUrl);
				__args [1] = new JniArgumentValue (native_title);
				__args [2] = new JniArgumentValue (native_titleTextColor);
				__args [3] = new JniArgumentValue (native_titleTextSize);
				__args [4] = new JniArgumentValue (native_bodyText);
				__args [5] = new JniArgumentValue (native_bodyTextColor);
				__args [6] = new JniArgumentValue (native_bodyTextSize);
				__args [7] = new JniArgumentValue (native_buttons);
				__args [8] = new JniArgumentValue (native_backgroundColor);
				__args [9] = new JniArgumentValue (native_closeButtonColor);
				__args [10] = new JniArgumentValue (native_rawTextPosition);
				// isTextOverImage is already a Java object, so its existing handle goes in
				// directly without a new local reference; null maps to IntPtr.Zero, which Java
				// receives as null. That is why this slot has no DeleteLocalRef below.
				__args [11] = new JniArgumentValue (isTextOverImage == null ? IntPtr.Zero : ((global::Java.Lang.Object) isTextOverImage).Handle);
				__args [12] = new JniArgumentValue (native_rawMessagePosition);
				// Same create, bind and finish sequence as the default constructor, with the
				// thirteen-parameter signature; the two signature strings must be identical to
				// each other and to the Register attribute.
				var __o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/List;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Boolean;Ljava/lang/String;)V", ((object) this).GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/List;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Boolean;Ljava/lang/String;)V", this, __args);
			} finally {
				// Runs even if creation throws, releasing every local reference made above; JNI
				// local references are limited and would otherwise pile up until the current
				// native frame returns.
				JNIEnv.DeleteLocalRef (native_imageUrl);
				JNIEnv.DeleteLocalRef (native_title);
				JNIEnv.DeleteLocalRef (native_titleTextColor);
				JNIEnv.DeleteLocalRef (native_titleTextSize);
				JNIEnv.DeleteLocalRef (native_bodyText);
				JNIEnv.DeleteLocalRef (native_bodyTextColor);
				JNIEnv.DeleteLocalRef (native_bodyTextSize);
				// Deleting this reference ends only the local handle, not the Java list itself,
				// which survives as long as something else on the Java side refers to it.
				JNIEnv.DeleteLocalRef (native_buttons);
				JNIEnv.DeleteLocalRef (native_backgroundColor);
				JNIEnv.DeleteLocalRef (native_closeButtonColor);
				JNIEnv.DeleteLocalRef (native_rawTextPosition);
				JNIEnv.DeleteLocalRef (native_rawMessagePosition);
				// Keeps the managed list and Boolean wrappers reachable until the Java call has
				// finished, so the collector cannot finalize isTextOverImage and release the
				// handle placed in slot 11 while Java is still using it.
				global::System.GC.KeepAlive (buttons);
				global::System.GC.KeepAlive (isTextOverImage);
			}
		}

		/// <summary>
		/// Read-only; every access makes a fresh JNI call and allocates a new managed string, so
		/// code reading a field repeatedly pays that cost each time.
		/// </summary>
		public unsafe string BackgroundColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getBackgroundColor' and count(parameter)=0]"
			[Register ("getBackgroundColor", "()Ljava/lang/String;", "")]
			get {
				// Method name plus JNI signature: the key _members uses to find and cache the Java
				// method ID; it must match the Register attribute on this getter.
				const string __id = "getBackgroundColor.()Ljava/lang/String;";
			
				try {
					// Calls the Java getter without virtual dispatch, then GetString converts the
					// returned local reference into a managed string and, per TransferLocalRef,
					// releases it. The ! only silences the nullable warning, so a null Java string
					// still comes back as null.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		public unsafe string BodyText {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getBodyText' and count(parameter)=0]"
			[Register ("getBodyText", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getBodyText.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		public unsafe string BodyTextColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getBodyTextColor' and count(parameter)=0]"
			[Register ("getBodyTextColor", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getBodyTextColor.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		public unsafe string BodyTextSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getBodyTextSize' and count(parameter)=0]"
			[Register ("getBodyTextSize", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getBodyTextSize.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		/// <summary>
		/// Returns a managed IList over the Java List from getButtons; the matching argument in the
		/// constructor and in Copy is index 7.
		/// </summary>
		public unsafe global::System.Collections.Generic.IList<global::NorteRen.Models.InAppMessagePayloadButton> Buttons {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getButtons' and count(parameter)=0]"
			[Register ("getButtons", "()Ljava/util/List;", "")]
			get {
				const string __id = "getButtons.()Ljava/util/List;";
			
				try {
					// FromJniHandle takes over the local reference per TransferLocalRef and
					// presents it as an IList of InAppMessagePayloadButton; as with the strings,
					// the ! does not guard against a null Java list.
					return JavaList<global::NorteRen.Models.InAppMessagePayloadButton>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		/// <summary>
		/// Declared string? and returned without !, unlike BackgroundColor, so callers are told to
		/// expect null here.
		/// </summary>
		public unsafe string? CloseButtonColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getCloseButtonColor' and count(parameter)=0]"
			[Register ("getCloseButtonColor", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getCloseButtonColor.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string ImageUrl {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getImageUrl' and count(parameter)=0]"
			[Register ("getImageUrl", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getImageUrl.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		/// <summary>
		/// No constructor parameter supplies this value; the constructor takes only
		/// rawMessagePosition, so whatever this returns comes from the Java getter alone.
		/// </summary>
		public unsafe global::NorteRen.Models.MessagePosition? MessagePosition {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getMessagePosition' and count(parameter)=0]"
			[Register ("getMessagePosition", "()Lcom/brilevel/sdk/models/MessagePosition;", "")]
			get {
				const string __id = "getMessagePosition.()Lcom/brilevel/sdk/models/MessagePosition;";
			
				try {
					// GetObject reuses a managed wrapper already registered for the returned Java
					// object or creates one; a null handle yields null, matching the nullable
					// return type.
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.MessagePosition> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string? RawMessagePosition {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getRawMessagePosition' and count(parameter)=0]"
			[Register ("getRawMessagePosition", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getRawMessagePosition.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string? RawTextPosition {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getRawTextPosition' and count(parameter)=0]"
			[Register ("getRawTextPosition", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getRawTextPosition.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Typed counterpart of RawTextPosition, which the constructor takes as argument index 10;
		/// it is converted to a wrapper the same way as MessagePosition.
		/// </summary>
		public unsafe global::NorteRen.Models.TextPosition? TextPosition {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getTextPosition' and count(parameter)=0]"
			[Register ("getTextPosition", "()Lcom/brilevel/sdk/models/TextPosition;", "")]
			get {
				const string __id = "getTextPosition.()Lcom/brilevel/sdk/models/TextPosition;";
			
				try {
					return global::Java.Lang.Object.GetObject<global::NorteRen.Models.TextPosition> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getTitle' and count(parameter)=0]"
			[Register ("getTitle", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getTitle.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		public unsafe string TitleTextColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getTitleTextColor' and count(parameter)=0]"
			[Register ("getTitleTextColor", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getTitleTextColor.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		public unsafe string TitleTextSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='getTitleTextSize' and count(parameter)=0]"
			[Register ("getTitleTextSize", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getTitleTextSize.()Ljava/lang/String;";
			
				try {
					return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// component1 through component13 are numbered in the order of the constructor
			// parameters, and their return types follow that order: component8 yields the button
			// list and component12 the Boolean. All are declared nullable here, and each call is a
			// separate JNI round trip.
			const string __id = "component1.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component10' and count(parameter)=0]"
		[Register ("component10", "()Ljava/lang/String;", "")]
		public unsafe string? Component10 ()
		{
			const string __id = "component10.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component11' and count(parameter)=0]"
		[Register ("component11", "()Ljava/lang/String;", "")]
		public unsafe string? Component11 ()
		{
			const string __id = "component11.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component12' and count(parameter)=0]"
		[Register ("component12", "()Ljava/lang/Boolean;", "")]
		public unsafe global::Java.Lang.Boolean? Component12 ()
		{
			const string __id = "component12.()Ljava/lang/Boolean;";
			
			try {
				// Returns a Java.Lang.Boolean wrapper rather than a bool, and null when the Java
				// value is null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component13' and count(parameter)=0]"
		[Register ("component13", "()Ljava/lang/String;", "")]
		public unsafe string? Component13 ()
		{
			const string __id = "component13.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Ljava/lang/String;", "")]
		public unsafe string? Component2 ()
		{
			const string __id = "component2.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Ljava/lang/String;", "")]
		public unsafe string? Component3 ()
		{
			const string __id = "component3.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Ljava/lang/String;", "")]
		public unsafe string? Component4 ()
		{
			const string __id = "component4.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component5' and count(parameter)=0]"
		[Register ("component5", "()Ljava/lang/String;", "")]
		public unsafe string? Component5 ()
		{
			const string __id = "component5.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component6' and count(parameter)=0]"
		[Register ("component6", "()Ljava/lang/String;", "")]
		public unsafe string? Component6 ()
		{
			const string __id = "component6.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component7' and count(parameter)=0]"
		[Register ("component7", "()Ljava/lang/String;", "")]
		public unsafe string? Component7 ()
		{
			const string __id = "component7.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component8' and count(parameter)=0]"
		[Register ("component8", "()Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::NorteRen.Models.InAppMessagePayloadButton>? Component8 ()
		{
			const string __id = "component8.()Ljava/util/List;";
			
			try {
				// Same list conversion as the Buttons getter, but declared nullable and without
				// the ! operator.
				return JavaList<global::NorteRen.Models.InAppMessagePayloadButton>.FromJniHandle (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='component9' and count(parameter)=0]"
		[Register ("component9", "()Ljava/lang/String;", "")]
		public unsafe string? Component9 ()
		{
			const string __id = "component9.()Ljava/lang/String;";
			
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='copy' and count(parameter)=13 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='java.util.List'] and parameter[9][@type='java.lang.String'] and parameter[10][@type='java.lang.String'] and parameter[11][@type='java.lang.String'] and parameter[12][@type='java.lang.Boolean'] and parameter[13][@type='java.lang.String']]"
		[Register ("copy", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/List;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Boolean;Ljava/lang/String;)Lcom/brilevel/sdk/models/InAppMessagePayload;", "")]
		public unsafe global::NorteRen.Models.InAppMessagePayload Copy (string? imageUrl, string? title, string? titleTextColor, string? titleTextSize, string? bodyText, string? bodyTextColor, string? bodyTextSize, global::System.Collections.Generic.IList<global::NorteRen.Models.InAppMessagePayloadButton>? buttons, string? backgroundColor, string? closeButtonColor, string? rawTextPosition, global::Java.Lang.Boolean? isTextOverImage, string? rawMessagePosition)
		{
			// Copy takes the same thirteen arguments in the same order as the constructor and
			// converts them identically; the difference is that it invokes copy on this existing
			// Java object and returns the result instead of binding a new one to this wrapper.
			const string __id = "copy.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/List;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Boolean;Ljava/lang/String;)Lcom/brilevel/sdk/models/InAppMessagePayload;";
			IntPtr native_imageUrl = JNIEnv.NewString (imageUrl);
			IntPtr native_title = JNIEnv.NewString (title);
			IntPtr native_titleTextColor = JNIEnv.NewString (titleTextColor);
			IntPtr native_titleTextSize = JNIEnv.NewString (titleTextSize);
			IntPtr native_bodyText = JNIEnv.NewString (bodyText);
			IntPtr native_bodyTextColor = JNIEnv.NewString (bodyTextColor);
			IntPtr native_bodyTextSize = JNIEnv.NewString (bodyTextSize);
			IntPtr native_buttons = JavaList<global::NorteRen.Models.InAppMessagePayloadButton>.ToLocalJniHandle (buttons);
			IntPtr native_backgroundColor = JNIEnv.NewString (backgroundColor);
			IntPtr native_closeButtonColor = JNIEnv.NewString (closeButtonColor);
			IntPtr native_rawTextPosition = JNIEnv.NewString (rawTextPosition);
			IntPtr native_rawMessagePosition = JNIEnv.NewString (rawMessagePosition);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [13];
				__args [0] = new JniArgumentValue (native_imageUrl);
				__args [1] = new JniArgumentValue (native_title);
				__args [2] = new JniArgumentValue (native_titleTextColor);
				__args [3] = new JniArgumentValue (native_titleTextSize);
				__args [4] = new JniArgumentValue (native_bodyText);
				__args [5] = new JniArgumentValue (native_bodyTextColor);
				__args [6] = new JniArgumentValue (native_bodyTextSize);
				__args [7] = new JniArgumentValue (native_buttons);
				__args [8] = new JniArgumentValue (native_backgroundColor);
				__args [9] = new JniArgumentValue (native_closeButtonColor);
				__args [10] = new JniArgumentValue (native_rawTextPosition);
				__args [11] = new JniArgumentValue (isTextOverImage == null ? IntPtr.Zero : ((global::Java.Lang.Object) isTextOverImage).Handle);
				__args [12] = new JniArgumentValue (native_rawMessagePosition);
				// __rm is the local reference to the InAppMessagePayload returned by the Java copy
				// method.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// GetObject wraps that reference, through the internal handle constructor when no
				// wrapper exists yet, and TransferLocalRef moves its ownership, so the finally
				// block below releases only argument references.
				return global::Java.Lang.Object.GetObject<global::NorteRen.Models.InAppMessagePayload> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_imageUrl);
				JNIEnv.DeleteLocalRef (native_title);
				JNIEnv.DeleteLocalRef (native_titleTextColor);
				JNIEnv.DeleteLocalRef (native_titleTextSize);
				JNIEnv.DeleteLocalRef (native_bodyText);
				JNIEnv.DeleteLocalRef (native_bodyTextColor);
				JNIEnv.DeleteLocalRef (native_bodyTextSize);
				JNIEnv.DeleteLocalRef (native_buttons);
				JNIEnv.DeleteLocalRef (native_backgroundColor);
				JNIEnv.DeleteLocalRef (native_closeButtonColor);
				JNIEnv.DeleteLocalRef (native_rawTextPosition);
				JNIEnv.DeleteLocalRef (native_rawMessagePosition);
				global::System.GC.KeepAlive (buttons);
				global::System.GC.KeepAlive (isTextOverImage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload']/method[@name='isTextOverImage' and count(parameter)=0]"
		[Register ("isTextOverImage", "()Ljava/lang/Boolean;", "")]
		public unsafe global::Java.Lang.Boolean IsTextOverImage ()
		{
			// Exposed as a method rather than a property and returning the Java Boolean wrapper;
			// call BooleanValue on it for a bool. Despite the non-nullable signature, a null Java
			// value still comes back as null past the !.
			const string __id = "isTextOverImage.()Ljava/lang/Boolean;";
			
			try {
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload.Companion']"
		[global::Android.Runtime.Register ("com/brilevel/sdk/models/InAppMessagePayload$Companion", DoNotGenerateAcw=true)]
		public sealed partial class Companion : global::Java.Lang.Object {

			/// <summary>
			/// Same plumbing as the outer class but bound to the nested Java class through its own
			/// _members table; nothing is shared with the outer table.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// The $ in the JNI name is how Java names a nested class; this table caches the
			/// companion's constructor and its two parse methods.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Some JNI name are lower case")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1802:Use literals where appropriate", Justification = "Some JNI name are lower case")]
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/models/InAppMessagePayload$Companion", typeof (InAppMessagePayload.Companion));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java companion object when a handle is converted to this type,
			/// without running a Java constructor.
			/// </summary>
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}


			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload.Companion']/constructor[@name='InAppMessagePayload.Companion' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
			[Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker? _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The only argument is Kotlin's synthetic constructor marker; a null marker
					// goes to Java as a null reference, and no local reference is created for it.
					__args [0] = new JniArgumentValue (_constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					var __o = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", ((object) this).GetType (), __args);
					SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
					// Same create, bind and finish sequence as the outer constructors, with the
					// marker signature used for both steps.
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Only the marker wrapper needs keeping alive; since no local reference was
					// made here, nothing is deleted.
					global::System.GC.KeepAlive (_constructor_marker);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload.Companion']/method[@name='parseColor' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
			[Register ("parseColor", "(Ljava/lang/String;I)I", "")]
			public unsafe int ParseColor (string? color, int defaultValue)
			{
				// An instance method on the companion, so callers need a Companion object to reach
				// it rather than calling it statically on InAppMessagePayload.
				const string __id = "parseColor.(Ljava/lang/String;I)I";
				// The color string is sent as a Java string local reference, with null passed as a
				// null reference, and released in the finally block.
				IntPtr native_color = JNIEnv.NewString (color);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_color);
					__args [1] = new JniArgumentValue (defaultValue);
					// defaultValue travels as a JNI int, and the result is a primitive int, so
					// unlike the object getters there is no returned reference to take over or
					// release; whether the default is returned is decided on the Java side.
					var __rm = _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, __args);
					return __rm;
				} finally {
					JNIEnv.DeleteLocalRef (native_color);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.models']/class[@name='InAppMessagePayload.Companion']/method[@name='parseFontSize' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='float']]"
			[Register ("parseFontSize", "(Ljava/lang/String;F)F", "")]
			public unsafe float ParseFontSize (string? fontSize, float defaultValue)
			{
				// Same shape as ParseColor, but with a float default and a float (F) return, read
				// through the Single invoke method because C# float is System.Single.
				const string __id = "parseFontSize.(Ljava/lang/String;F)F";
				IntPtr native_fontSize = JNIEnv.NewString (fontSize);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_fontSize);
					__args [1] = new JniArgumentValue (defaultValue);
					// The returned float is passed back unchanged; only the font-size string
					// reference needs releasing afterwards.
					var __rm = _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, __args);
					return __rm;
				} finally {
					JNIEnv.DeleteLocalRef (native_fontSize);
				}
			}

		}
	}
}
