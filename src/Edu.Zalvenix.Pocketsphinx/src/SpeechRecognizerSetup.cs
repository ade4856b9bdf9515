/*
 * Binds the Java class edu/zalvenix/pocketsphinx/SpeechRecognizerSetup, a configuration object
 * that is read back as a SpeechRecognizer. A caller starts from the static DefaultSetup, chains
 * the Set methods and finally reads Recognizer; each Set method returns a wrapper for the
 * SpeechRecognizerSetup that the Java call returned. Every call out to Java packs its arguments
 * into a stack array, invokes the Java method through _members by its name-and-signature key, and
 * wraps the local reference that comes back. Each overridable member also has a cached delegate
 * and an n_ method, through which Java reaches a managed override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizerSetup']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/SpeechRecognizerSetup", DoNotGenerateAcw=true)]
	public partial class SpeechRecognizerSetup : global::Java.Lang.Object {
		/// <summary>
		/// Shared lookup table for every call below. Keys such as
		/// "setFloat.(Ljava/lang/String;D)..." must match the Java method's name and JNI signature
		/// exactly, or the method cannot be found when it is called.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/SpeechRecognizerSetup", typeof (SpeechRecognizerSetup));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Because _members is handed to the base class, the inherited Java.Lang.Object calls use
		/// this class's table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		/// <summary>
		/// Both threshold properties tell the base class which Java class and which managed type
		/// this binding stands for; both are read from the same table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this when GetObject has to create a new wrapper for a Java
		/// SpeechRecognizerSetup, for instance for the result of a Set method.
		/// </summary>
		protected SpeechRecognizerSetup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Native callback for getRecognizer, built once by GetGetRecognizerHandler and then
		/// reused; each cb_ field below does the same job for its own method.
		/// </summary>
		static Delegate cb_getRecognizer;
#pragma warning disable 0169
		static Delegate GetGetRecognizerHandler ()
		{
			if (cb_getRecognizer == null)
				cb_getRecognizer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRecognizer);
			return cb_getRecognizer;
		}

		/// <summary>
		/// Entry point when Java calls getRecognizer on an object whose managed class overrides
		/// Recognizer.
		/// </summary>
		static IntPtr n_GetRecognizer (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up or creates the managed wrapper for the object Java called on; the reference
			// is only borrowed, hence DoNotTransfer.
			global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle hands Java a new local reference, which Java then manages.
			return JNIEnv.ToLocalJniHandle (__this.Recognizer);
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual, so a managed subclass can return its own recognizer. The Register attribute on
		/// the getter links Java's getRecognizer to GetGetRecognizerHandler.
		/// </summary>
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizer Recognizer {
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizerSetup']/method[@name='getRecognizer' and count(parameter)=0]"
			[Register ("getRecognizer", "()Ledu/zalvenix/pocketsphinx/SpeechRecognizer;", "GetGetRecognizerHandler")]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
			get {
				// Java's getRecognizer makes the decoder from the setup's configuration; its
				// IOException reaches the caller as a Java.Lang.Exception.
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getRecognizer.()Ledu/zalvenix/pocketsphinx/SpeechRecognizer;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizerSetup']/method[@name='defaultSetup' and count(parameter)=0]"
		[Register ("defaultSetup", "()Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", "")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public static unsafe global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup DefaultSetup ()
		{
			// A static call: there is no instance, so the class's member table is used directly.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("defaultSetup.()Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", null);
			// TransferLocalRef lets the wrapper take over the returned local reference, so nothing
			// here has to delete it.
			return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setAcousticModel_Ljava_io_File_;
#pragma warning disable 0169
		/// <summary>
		/// Casts n_SetAcousticModel_Ljava_io_File_ to _JniMarshal_PPL_L, whose shape (environment,
		/// this, one object reference, an object result) matches the Java method, which takes a
		/// File and returns a SpeechRecognizerSetup.
		/// </summary>
		static Delegate GetSetAcousticModel_Ljava_io_File_Handler ()
		{
			if (cb_setAcousticModel_Ljava_io_File_ == null)
				cb_setAcousticModel_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetAcousticModel_Ljava_io_File_);
			return cb_setAcousticModel_Ljava_io_File_;
		}

		static IntPtr n_SetAcousticModel_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The File argument is also borrowed from the Java caller, so it is wrapped without
			// taking ownership.
			global::Java.IO.File p0 = global::Java.Lang.Object.GetObject<global::Java.IO.File> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetAcousticModel (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizerSetup']/method[@name='setAcousticModel' and count(parameter)=1 and parameter[1][@type='java.io.File']]"
		[Register ("setAcousticModel", "(Ljava/io/File;)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", "GetSetAcousticModel_Ljava_io_File_Handler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup SetAcousticModel (global::Java.IO.File p0)
		{
			try {
				// stackalloc gives a pointer, which needs the unsafe context; the one slot holds
				// the File.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null File goes to Java as a null reference; nothing is thrown on this side.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setAcousticModel.(Ljava/io/File;)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps p0 reachable until the Java call returns. Otherwise the collector could
				// finalize the wrapper and release the handle in __args while Java still uses it.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_setBoolean_Ljava_lang_String_Z;
#pragma warning disable 0169
		static Delegate GetSetBoolean_Ljava_lang_String_ZHandler ()
		{
			if (cb_setBoolean_Ljava_lang_String_Z == null)
				cb_setBoolean_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_L) n_SetBoolean_Ljava_lang_String_Z);
			return cb_setBoolean_Ljava_lang_String_Z;
		}

		/// <summary>
		/// Java passes the key as a string reference and the flag as a jboolean, which arrives here
		/// as a bool.
		/// </summary>
		static IntPtr n_SetBoolean_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string and leaves the caller's reference as it
			// is.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetBoolean (p0, p1));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizerSetup']/method[@name='setBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("setBoolean", "(Ljava/lang/String;Z)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", "GetSetBoolean_Ljava_lang_String_ZHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup SetBoolean (string p0, bool p1)
		{
			// Creates a Java string holding a copy of p0. This method owns that local reference
			// and frees it in the finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// The bool goes out as a Java boolean, matching the Z in the signature key.
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setBoolean.(Ljava/lang/String;Z)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs on success and on exception alike, so every call releases its string
				// reference; without it, repeated calls could fill the JNI local reference table.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Native callback for setDictionary. It has the same shape as setAcousticModel,
		/// (environment, this, object) returning an object, so it also uses _JniMarshal_PPL_L.
		/// </summary>
		static Delegate cb_setDictionary_Ljava_io_File_;
#pragma warning disable 0169
		static Delegate GetSetDictionary_Ljava_io_File_Handler ()
		{
			if (cb_setDictionary_Ljava_io_File_ == null)
				cb_setDictionary_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetDictionary_Ljava_io_File_);
			return cb_setDictionary_Ljava_io_File_;
		}

		static IntPtr n_SetDictionary_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.IO.File p0 = global::Java.Lang.Object.GetObject<global::Java.IO.File> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetDictionary (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizerSetup']/method[@name='setDictionary' and count(parameter)=1 and parameter[1][@type='java.io.File']]"
		[Register ("setDictionary", "(Ljava/io/File;)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", "GetSetDictionary_Ljava_io_File_Handler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup SetDictionary (global::Java.IO.File p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same null handling as SetAcousticModel: a null File reaches Java as null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setDictionary.(Ljava/io/File;)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the File wrapper, and with it the Java handle, alive for the whole call.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_setFloat_Ljava_lang_String_D;
#pragma warning disable 0169
		static Delegate GetSetFloat_Ljava_lang_String_DHandler ()
		{
			if (cb_setFloat_Ljava_lang_String_D == null)
				cb_setFloat_Ljava_lang_String_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLD_L) n_SetFloat_Ljava_lang_String_D);
			return cb_setFloat_Ljava_lang_String_D;
		}

		/// <summary>
		/// The value arrives from Java as a double, as the D in the setFloat signature says.
		/// </summary>
		static IntPtr n_SetFloat_Ljava_lang_String_D (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, double p1)
		{
			global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetFloat (p0, p1));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizerSetup']/method[@name='setFloat' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double']]"
		[Register ("setFloat", "(Ljava/lang/String;D)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", "GetSetFloat_Ljava_lang_String_DHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup SetFloat (string p0, double p1)
		{
			// Same string handling as SetBoolean: p0 is copied into a Java string that this method
			// owns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// Passed as a double without narrowing, so a value such as 1e-20 reaches Java
				// unchanged.
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setFloat.(Ljava/lang/String;D)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the key string even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Native callback for setKeywordThreshold; its float argument needs the _JniMarshal_PPF_L
		/// shape.
		/// </summary>
		static Delegate cb_setKeywordThreshold_F;
#pragma warning disable 0169
		static Delegate GetSetKeywordThreshold_FHandler ()
		{
			if (cb_setKeywordThreshold_F == null)
				cb_setKeywordThreshold_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_SetKeywordThreshold_F);
			return cb_setKeywordThreshold_F;
		}

		/// <summary>
		/// The value arrives as a Java float. There is no reference argument, so only this needs
		/// wrapping.
		/// </summary>
		static IntPtr n_SetKeywordThreshold_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetKeywordThreshold (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizerSetup']/method[@name='setKeywordThreshold' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("setKeywordThreshold", "(F)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", "GetSetKeywordThreshold_FHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup SetKeywordThreshold (float p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Stored as a Java float, matching the F in the signature key. With no reference
				// argument, nothing has to be kept alive or released afterwards.
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setKeywordThreshold.(F)Ledu/zalvenix/pocketsphinx/SpeechRecognizerSetup;", this, __args);
				// As with the other setters, the result wraps whatever SpeechRecognizerSetup the
				// Java method returns, and chained calls go on with that object.
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.SpeechRecognizerSetup> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}
