/*
 * Binds a Java logger and its nested Level enum. Callers reach the shared Java object through
 * Instance and then call the logging methods. Each logging method turns its message into a Java
 * string, packs the arguments into a stack buffer, and invokes the Java method with the matching
 * lowercase name nonvirtually. It then frees the string and keeps its object arguments alive in a
 * finally block. GetLevel and SetLevel pass Level wrappers in both directions. Level's constants,
 * Value, ValueOf and Values follow the same field-ID caching and forwarding pattern as the outer
 * class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.NorteRen.Util
{
	/// <summary>
	/// Promises logging functionality to NorteRen, parent can be `null` to print everything or it could be class name to filter-out
	/// useless messages
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']"
	[global::Android.Runtime.Register("com/brilevel/sdk/util/Logger", DoNotGenerateAcw=true)]
	public sealed class Logger : global::Java.Lang.Object {
		/// <summary>
		/// Cached field ID for INSTANCE. It stays zero until Instance is first read.
		/// </summary>
		static IntPtr INSTANCE_jfieldId;

		/// <summary>
		/// Default singleton instance, shared by all SDK components
		/// </summary>
		// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/field[@name='INSTANCE']"
		[Register ("INSTANCE")]
		public static global::Com.NorteRen.Util.Logger Instance {
			get {
				// Resolved once. Later reads fetch only the field value through the cached ID.
				if (INSTANCE_jfieldId == IntPtr.Zero)
					INSTANCE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSTANCE", "Lcom/brilevel/sdk/util/Logger;");
				// The local reference from the read is handed to GetObject with TransferLocalRef,
				// so it is released there.
				IntPtr __ret = JNIEnv.GetStaticObjectField  (class_ref, INSTANCE_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger> (__ret, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Class handle for Instance's field lookup, taken from the member table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the base-class helpers resolve the logging methods against this Java class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// Base Java.Lang.Object code reads this handle to match this managed type to its Java
		/// class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type paired with ThresholdClass.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when Instance wraps the Java object it reads.
		/// </summary>
		internal Logger (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Every logging call and the level accessors look up their Java methods through this
		/// table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/util/Logger", typeof (Logger));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/method[@name='d' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
		[Register ("d", "(Ljava/lang/Object;Ljava/lang/String;)V", "")]
		public unsafe void D (global::Java.Lang.Object? parent, string message)
		{
			// The message becomes a Java local reference that must outlive the call. It is created
			// before the try block and deleted in finally.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				// Two slots, in the order of the Java signature: parent first, then message.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (parent);
				__args [1] = new JniArgumentValue (native_message);
				// Nonvirtual dispatch calls exactly this class's d implementation on the shared
				// Java object.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("d.(Ljava/lang/Object;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
				// KeepAlive keeps the parent wrapper reachable until the JNI call returns. Without
				// it, the wrapper could be collected and its Java reference released while the
				// call still uses that handle.
				global::System.GC.KeepAlive (parent);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/method[@name='e' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
		[Register ("e", "(Ljava/lang/Object;Ljava/lang/String;)V", "")]
		public unsafe void E (global::Java.Lang.Object? parent, string message)
		{
			// Same marshalling as D, but targets the two-argument e.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (parent);
				__args [1] = new JniArgumentValue (native_message);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("e.(Ljava/lang/Object;Ljava/lang/String;)V", this, __args);
			} finally {
				// The string is freed explicitly. The parent is only kept alive, because its
				// reference belongs to its wrapper.
				JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (parent);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/method[@name='e' and count(parameter)=3 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[Register ("e", "(Ljava/lang/Object;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public unsafe void E (global::Java.Lang.Object? parent, string message, global::Java.Lang.Throwable? throwable)
		{
			// This overload adds a throwable, which goes to the three-argument e.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				// Three slots: parent, message and throwable, matching the signature order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (parent);
				__args [1] = new JniArgumentValue (native_message);
				__args [2] = new JniArgumentValue (throwable);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("e.(Ljava/lang/Object;Ljava/lang/String;Ljava/lang/Throwable;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (parent);
				// Both object arguments are kept alive until the call returns. A null throwable
				// passes through as a null Java reference.
				global::System.GC.KeepAlive (throwable);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/method[@name='getLevel' and count(parameter)=0]"
		[Register ("getLevel", "()Lcom/brilevel/sdk/util/Logger$Level;", "")]
		public unsafe global::Com.NorteRen.Util.Logger.Level GetLevel ()
		{
			// GetObject maps the returned local reference to a Level wrapper for the Java constant
			// currently in use, and then releases that reference.
			return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getLevel.()Lcom/brilevel/sdk/util/Logger$Level;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/method[@name='i' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
		[Register ("i", "(Ljava/lang/Object;Ljava/lang/String;)V", "")]
		public unsafe void I (global::Java.Lang.Object? parent, string message)
		{
			// Same two-argument marshalling as D, sent to the Java method i.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (parent);
				__args [1] = new JniArgumentValue (native_message);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("i.(Ljava/lang/Object;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (parent);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/method[@name='setLevel' and count(parameter)=1 and parameter[1][@type='com.brilevel.sdk.util.Logger.Level']]"
		[Register ("setLevel", "(Lcom/brilevel/sdk/util/Logger$Level;)V", "")]
		public unsafe void SetLevel (global::Com.NorteRen.Util.Logger.Level? value)
		{
			// SetLevel creates no string, so the finally block only keeps the Level wrapper alive
			// across the call. A null value is passed as a null Java reference.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setLevel.(Lcom/brilevel/sdk/util/Logger$Level;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/method[@name='v' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
		[Register ("v", "(Ljava/lang/Object;Ljava/lang/String;)V", "")]
		public unsafe void V (global::Java.Lang.Object? parent, string message)
		{
			// Same two-argument marshalling as D, sent to the Java method v.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (parent);
				__args [1] = new JniArgumentValue (native_message);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("v.(Ljava/lang/Object;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (parent);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger']/method[@name='w' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
		[Register ("w", "(Ljava/lang/Object;Ljava/lang/String;)V", "")]
		public unsafe void W (global::Java.Lang.Object? parent, string message)
		{
			// Same two-argument marshalling as D, sent to the Java method w.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (parent);
				__args [1] = new JniArgumentValue (native_message);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("w.(Ljava/lang/Object;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (parent);
			}
		}

		/// <summary>
		/// <para>Logging levels, value represents priority, level must equals OR be higher to be printed</para>
		/// </summary>
		// Metadata.xml XPath class reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']"
		[global::Android.Runtime.Register ("com/brilevel/sdk/util/Logger$Level", DoNotGenerateAcw=true)]
		public sealed class Level : global::Java.Lang.Enum {
			/// <summary>
			/// Cached field ID for DEBUG. Each Level constant has its own cache, and each starts at
			/// zero.
			/// </summary>
			static IntPtr DEBUG_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/field[@name='DEBUG']"
			[Register ("DEBUG")]
			public static global::Com.NorteRen.Util.Logger.Level Debug {
				get {
					// Resolved on the first read of Debug. Later reads reuse the ID.
					if (DEBUG_jfieldId == IntPtr.Zero)
						DEBUG_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DEBUG", "Lcom/brilevel/sdk/util/Logger$Level;");
					IntPtr __ret = JNIEnv.GetStaticObjectField  (class_ref, DEBUG_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (__ret, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			static IntPtr ERROR_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/field[@name='ERROR']"
			[Register ("ERROR")]
			public static global::Com.NorteRen.Util.Logger.Level Error {
				get {
					// Resolved on the first read of Error.
					if (ERROR_jfieldId == IntPtr.Zero)
						ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR", "Lcom/brilevel/sdk/util/Logger$Level;");
					IntPtr __ret = JNIEnv.GetStaticObjectField  (class_ref, ERROR_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (__ret, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			static IntPtr INFO_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/field[@name='INFO']"
			[Register ("INFO")]
			public static global::Com.NorteRen.Util.Logger.Level Info {
				get {
					// Resolved on the first read of Info.
					if (INFO_jfieldId == IntPtr.Zero)
						INFO_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INFO", "Lcom/brilevel/sdk/util/Logger$Level;");
					IntPtr __ret = JNIEnv.GetStaticObjectField  (class_ref, INFO_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (__ret, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			static IntPtr OFF_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/field[@name='OFF']"
			[Register ("OFF")]
			public static global::Com.NorteRen.Util.Logger.Level Off {
				get {
					// Resolved on the first read of Off.
					if (OFF_jfieldId == IntPtr.Zero)
						OFF_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OFF", "Lcom/brilevel/sdk/util/Logger$Level;");
					IntPtr __ret = JNIEnv.GetStaticObjectField  (class_ref, OFF_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (__ret, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			static IntPtr VERBOSE_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/field[@name='VERBOSE']"
			[Register ("VERBOSE")]
			public static global::Com.NorteRen.Util.Logger.Level Verbose {
				get {
					// Resolved on the first read of Verbose.
					if (VERBOSE_jfieldId == IntPtr.Zero)
						VERBOSE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "VERBOSE", "Lcom/brilevel/sdk/util/Logger$Level;");
					IntPtr __ret = JNIEnv.GetStaticObjectField  (class_ref, VERBOSE_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (__ret, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			static IntPtr WARN_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/field[@name='WARN']"
			[Register ("WARN")]
			public static global::Com.NorteRen.Util.Logger.Level Warn {
				get {
					// Resolved on the first read of Warn, the last constant bound here.
					if (WARN_jfieldId == IntPtr.Zero)
						WARN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "WARN", "Lcom/brilevel/sdk/util/Logger$Level;");
					IntPtr __ret = JNIEnv.GetStaticObjectField  (class_ref, WARN_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (__ret, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Class handle for the nested Java class. Every constant lookup in Level uses it.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Lets GetLevel, Values and the constant getters wrap Java Level objects.
			/// </summary>
			internal Level (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// The JNI name uses the $ form that Java gives nested classes. It must match that form
			/// exactly.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/brilevel/sdk/util/Logger$Level", typeof (Level));
			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/method[@name='getValue' and count(parameter)=0]"
			public unsafe int Value {
				[Register ("getValue", "()I", "")]
				get {
					// Reads the Java int through a nonvirtual getValue call. The result is a
					// primitive, so there is no reference to release.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method ("getValue.()I", this, null);
				}

				[Register ("setValue", "(I)V", "")]
				set {
					// The new int goes straight into setValue on this constant. Nothing is freed
					// afterwards, because no JNI reference was created.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setValue.(I)V", this, __args);
				}
			}


			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/brilevel/sdk/util/Logger$Level;", "")]
			public static unsafe global::Com.NorteRen.Util.Logger.Level ValueOf (string value)
			{
				// For example, ValueOf("WARN") yields the same Java constant as Warn. A name with
				// no matching constant makes the Java side throw.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/brilevel/sdk/util/Logger$Level;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.NorteRen.Util.Logger.Level> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// The name string is deleted even when the lookup throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.brilevel.sdk.util']/class[@name='Logger.Level']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/brilevel/sdk/util/Logger$Level;", "")]
			public static unsafe global::Com.NorteRen.Util.Logger.Level[] Values ()
			{
				// Each call builds a new managed array of Level wrappers, in declaration order.
				// Editing the returned array leaves the Java enum unchanged.
				return (global::Com.NorteRen.Util.Logger.Level[]) global::Android.Runtime.JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/brilevel/sdk/util/Logger$Level;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.NorteRen.Util.Logger.Level));
			}

		}

	}
}
