/*
 * Exposes a Java speech recognizer class to managed code as a bound peer. Each public member turns
 * its arguments into JNI values and calls the Java method of the same name through the static
 * _members table. It then converts any result back into a managed string, bool or peer object. The
 * static cb_ fields, Get...Handler methods and n_ methods carry calls the other way, so Java can
 * reach managed overrides of those virtual members in a subclass. The managed side enforces no
 * call order: an instance is built from a Config, and every later call only forwards to Java.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	/// <java-name>
	/// edu/zalvenix/pocketsphinx/SpeechRecognizer
	/// </java-name>
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/SpeechRecognizer", DoNotGenerateAcw=true)]
	public class SpeechRecognizer : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizer']/field[@name='TAG']"
		[Register ("TAG")]
		protected static string Tag {
			get {
				// Reads the Java static field through JNI on every access, with nothing cached on
				// the managed side. TransferLocalRef lets GetString release the local reference it
				// converts, so repeated reads do not build up JNI local references.
				return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("TAG.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// One lookup table for the Java class, shared by every instance and every member below. It
		/// resolves and caches field and method IDs from the name-plus-signature strings passed as
		/// __id. Each __id must therefore match the Java declaration exactly, or the lookup fails
		/// at call time rather than at compile time.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/SpeechRecognizer", typeof (SpeechRecognizer));

		internal static IntPtr class_ref {
			get {
				// Raw JNI handle of the Java class, taken from the shared peer table. It is
				// borrowed from that table, so callers must not delete it.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>Gets the peer members associated with this instance.</summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the runtime the shared table, so base-class machinery resolves members against
			// this Java class rather than a parent class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// The Java class handle and, below, the managed type that mark where this binding sits
			// in the type hierarchy. The runtime compares an instance's actual type with them to
			// tell a plain wrapper from a managed subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// ManagedPeerType is the managed type the table was built for, SpeechRecognizer
			// itself, whatever subclass the current instance belongs to.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a managed wrapper is needed for a Java object that already exists. transfer
		/// says whether the wrapper takes ownership of javaReference or only borrows it; nothing
		/// else is set up here.
		/// </summary>
		protected SpeechRecognizer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Ledu/zalvenix/pocketsphinx/Config;)V", "")]
		protected unsafe SpeechRecognizer (global::Edu.Zalvenix.Pocketsphinx.Config? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The JNI constructor signature, taking one Config and returning void, used to find
			// the matching Java constructor.
			const string __id = "(Ledu/zalvenix/pocketsphinx/Config;)V";

			// A non-zero handle means this wrapper was already bound to a Java object before the
			// body ran, so the body returns and no second Java object is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// One argument slot on the stack. A null Config is sent to Java as a null
				// reference; otherwise the existing handle is only borrowed.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
				// Creation is split in two so SetHandle can bind this wrapper to the new Java
				// object, taking over the returned local reference, before FinishCreateInstance
				// completes construction with the same arguments. GetType() is passed so that a
				// managed subclass gets a Java object of its own matching type.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the Config wrapper reachable until the JNI calls using its raw handle have
				// returned, including when one of them throws.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Caches the delegate for the Java-to-managed path of Decoder. It stays null until the
		/// handler below is first requested and is reused after that.
		/// </summary>
		static Delegate? cb_GetDecoder;
#pragma warning disable CS0169
		/// <summary>
		/// Named in the Register attribute on the Decoder getter, so the runtime can fetch it when
		/// it binds Java callbacks for a managed subclass that overrides Decoder.
		/// </summary>
		static Delegate GetGetDecoderHandler ()
		{
			// Lazy set-up without a lock: two threads may each build a delegate, but both wrap the
			// same static method, so whichever is stored behaves the same.
			if (cb_GetDecoder == null)
				cb_GetDecoder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDecoder);
			return cb_GetDecoder;
		}

		/// <summary>
		/// Entry point called from Java with the JNI environment and the Java this reference. Both
		/// belong to the caller.
		/// </summary>
		static IntPtr n_GetDecoder (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed peer for the Java this without taking ownership of the caller's
			// reference, reads the possibly overridden Decoder, and returns a new local reference
			// that becomes the Java caller's to manage.
			return JNIEnv.ToLocalJniHandle ( Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Decoder);
		}

#pragma warning restore CS0169

		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.Decoder? Decoder {
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizer']/method[@name='getDecoder' and count(parameter)=0]"
			[Register ("getDecoder", "()Ledu/zalvenix/pocketsphinx/Decoder;", "GetGetDecoderHandler")]
			get {
				const string __id = "getDecoder.()Ledu/zalvenix/pocketsphinx/Decoder;";
				// Virtual Java call with no arguments, so null stands in for the argument pointer.
				// For a managed subclass, the peer table dispatches so the Java implementation
				// runs instead of looping back through n_GetDecoder.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned local reference goes to GetObject, which hands back a managed
				// wrapper for it and takes ownership of the reference. A Java null yields a
				// managed null.
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Decoder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_GetSearchName;
#pragma warning disable CS0169
		/// <summary>
		/// Same lazy, unlocked delegate cache as the Decoder handler, here for overrides of
		/// SearchName.
		/// </summary>
		static Delegate GetGetSearchNameHandler ()
		{
			if (cb_GetSearchName == null)
				cb_GetSearchName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSearchName);
			return cb_GetSearchName;
		}

		static IntPtr n_GetSearchName (IntPtr jnienv, IntPtr native__this)
		{
			// The managed string from the possibly overridden SearchName is turned into a new Java
			// string reference, which is returned to the Java caller.
			return JNIEnv.NewString ( Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SearchName);
		}

#pragma warning restore CS0169

		public virtual unsafe string? SearchName {
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizer']/method[@name='getSearchName' and count(parameter)=0]"
			[Register ("getSearchName", "()Ljava/lang/String;", "GetGetSearchNameHandler")]
			get {
				const string __id = "getSearchName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the Java characters into a managed string and releases the
				// local reference the Java call returned.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_addAllphoneSearch_Ljava_lang_String_Ljava_io_File_;
#pragma warning disable CS0169
		/// <summary>
		/// Registered through the Register attribute on AddAllphoneSearch, for subclasses that
		/// override it.
		/// </summary>
		static Delegate GetAddAllphoneSearch_Ljava_lang_String_Ljava_io_File_Handler ()
		{
			if (cb_addAllphoneSearch_Ljava_lang_String_Ljava_io_File_ == null)
				cb_addAllphoneSearch_Ljava_lang_String_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_AddAllphoneSearch_Ljava_lang_String_Ljava_io_File_);
			return cb_addAllphoneSearch_Ljava_lang_String_Ljava_io_File_;
		}

		static void n_AddAllphoneSearch_Ljava_lang_String_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// The ! operators here and below only silence nullable warnings and do no runtime
			// check. A Java null argument still arrives as a managed null.
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer because the File reference belongs to the JNI caller, so the wrapper
			// must not delete it.
			global::Java.IO.File? p1 = global::Java.Lang.Object.GetObject<Java.IO.File> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.AddAllphoneSearch (p0, p1);
		}

#pragma warning restore CS0169

		[Register ("addAllphoneSearch", "(Ljava/lang/String;Ljava/io/File;)V", "GetAddAllphoneSearch_Ljava_lang_String_Ljava_io_File_Handler")]
		public virtual unsafe void AddAllphoneSearch (string? p0, global::Java.IO.File? p1)
		{
			const string __id = "addAllphoneSearch.(Ljava/lang/String;Ljava/io/File;)V";
			// NewString creates a Java string local reference that this method owns. The finally
			// block deletes it even when the Java call throws, so repeated calls do not exhaust
			// the JNI local-reference table.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// A null File goes to Java as a null reference. Otherwise its handle is only
				// borrowed, which is why p1 is kept alive in the finally block instead of
				// released.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Prevents the File wrapper from being collected, and its handle released, while
				// Java may still be reading it during the call.
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_addFsgSearch_Ljava_lang_String_Ledu_zalvenix_pocketsphinx_FsgModel_;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of AddFsgSearch, built on first request as for the other
		/// handlers.
		/// </summary>
		static Delegate GetAddFsgSearch_Ljava_lang_String_Ledu_zalvenix_pocketsphinx_FsgModel_Handler ()
		{
			if (cb_addFsgSearch_Ljava_lang_String_Ledu_zalvenix_pocketsphinx_FsgModel_ == null)
				cb_addFsgSearch_Ljava_lang_String_Ledu_zalvenix_pocketsphinx_FsgModel_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_AddFsgSearch_Ljava_lang_String_Ledu_zalvenix_pocketsphinx_FsgModel_);
			return cb_addFsgSearch_Ljava_lang_String_Ledu_zalvenix_pocketsphinx_FsgModel_;
		}

		static void n_AddFsgSearch_Ljava_lang_String_Ledu_zalvenix_pocketsphinx_FsgModel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The FsgModel argument is looked up as a managed peer without taking ownership of the
			// caller's reference.
			global::Edu.Zalvenix.Pocketsphinx.FsgModel? p1 = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.FsgModel> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.AddFsgSearch (p0, p1);
		}

#pragma warning restore CS0169

		[Register ("addFsgSearch", "(Ljava/lang/String;Ledu/zalvenix/pocketsphinx/FsgModel;)V", "GetAddFsgSearch_Ljava_lang_String_Ledu_zalvenix_pocketsphinx_FsgModel_Handler")]
		public virtual unsafe void AddFsgSearch (string? p0, global::Edu.Zalvenix.Pocketsphinx.FsgModel? p1)
		{
			// Same marshalling as AddAllphoneSearch. Only the second parameter type in the JNI
			// signature differs, naming the FsgModel Java class.
			const string __id = "addFsgSearch.(Ljava/lang/String;Ledu/zalvenix/pocketsphinx/FsgModel;)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// FsgModel's handle is read directly with no cast to Java.Lang.Object, and a null
				// model is sent as a Java null reference.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_addGrammarSearch_Ljava_lang_String_Ljava_io_File_;
#pragma warning disable CS0169
		/// <summary>
		/// Handler for the File overload of AddGrammarSearch. The next handler serves the string
		/// overload, and each has its own cache field, so the two never share a delegate.
		/// </summary>
		static Delegate GetAddGrammarSearch_Ljava_lang_String_Ljava_io_File_Handler ()
		{
			if (cb_addGrammarSearch_Ljava_lang_String_Ljava_io_File_ == null)
				cb_addGrammarSearch_Ljava_lang_String_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_AddGrammarSearch_Ljava_lang_String_Ljava_io_File_);
			return cb_addGrammarSearch_Ljava_lang_String_Ljava_io_File_;
		}

		static void n_AddGrammarSearch_Ljava_lang_String_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Java.IO.File? p1 = global::Java.Lang.Object.GetObject<Java.IO.File> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.AddGrammarSearch (p0, p1);
		}

#pragma warning restore CS0169

		[Register ("addGrammarSearch", "(Ljava/lang/String;Ljava/io/File;)V", "GetAddGrammarSearch_Ljava_lang_String_Ljava_io_File_Handler")]
		public virtual unsafe void AddGrammarSearch (string? p0, global::Java.IO.File? p1)
		{
			// The JNI signature in __id, ending in java/io/File, picks the Java overload. The
			// managed parameter types alone would not tell the two addGrammarSearch methods apart.
			const string __id = "addGrammarSearch.(Ljava/lang/String;Ljava/io/File;)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_addGrammarSearch_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable CS0169
		/// <summary>
		/// Handler for the two-string overload of AddGrammarSearch, kept separate from the File
		/// overload's handler.
		/// </summary>
		static Delegate GetAddGrammarSearch_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_addGrammarSearch_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_addGrammarSearch_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_AddGrammarSearch_Ljava_lang_String_Ljava_lang_String_);
			return cb_addGrammarSearch_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_AddGrammarSearch_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Both arguments here are Java strings, so each is copied into a managed string and
			// neither reference is deleted.
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.AddGrammarSearch (p0, p1);
		}

#pragma warning restore CS0169

		[Register ("addGrammarSearch", "(Ljava/lang/String;Ljava/lang/String;)V", "GetAddGrammarSearch_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void AddGrammarSearch (string? p0, string? p1)
		{
			// Signature with two java/lang/String parameters, selecting the string overload of the
			// Java method.
			const string __id = "addGrammarSearch.(Ljava/lang/String;Ljava/lang/String;)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// Both arguments become Java strings owned by this method, so there is no wrapper to
			// keep alive. Both local references are deleted in the finally block instead.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static Delegate? cb_addKeyphraseSearch_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of AddKeyphraseSearch.
		/// </summary>
		static Delegate GetAddKeyphraseSearch_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_addKeyphraseSearch_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_addKeyphraseSearch_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_AddKeyphraseSearch_Ljava_lang_String_Ljava_lang_String_);
			return cb_addKeyphraseSearch_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_AddKeyphraseSearch_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// Forwards to the virtual managed member, so a subclass override receives the call
			// Java made.
			__this.AddKeyphraseSearch (p0, p1);
		}

#pragma warning restore CS0169

		[Register ("addKeyphraseSearch", "(Ljava/lang/String;Ljava/lang/String;)V", "GetAddKeyphraseSearch_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void AddKeyphraseSearch (string? p0, string? p1)
		{
			// Same two-string marshalling as the string overload of AddGrammarSearch, aimed at the
			// Java method named in this __id.
			const string __id = "addKeyphraseSearch.(Ljava/lang/String;Ljava/lang/String;)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static Delegate? cb_addKeywordSearch_Ljava_lang_String_Ljava_io_File_;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of AddKeywordSearch, which takes a name and a File.
		/// </summary>
		static Delegate GetAddKeywordSearch_Ljava_lang_String_Ljava_io_File_Handler ()
		{
			if (cb_addKeywordSearch_Ljava_lang_String_Ljava_io_File_ == null)
				cb_addKeywordSearch_Ljava_lang_String_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_AddKeywordSearch_Ljava_lang_String_Ljava_io_File_);
			return cb_addKeywordSearch_Ljava_lang_String_Ljava_io_File_;
		}

		static void n_AddKeywordSearch_Ljava_lang_String_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Java.IO.File? p1 = global::Java.Lang.Object.GetObject<Java.IO.File> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.AddKeywordSearch (p0, p1);
		}

#pragma warning restore CS0169

		[Register ("addKeywordSearch", "(Ljava/lang/String;Ljava/io/File;)V", "GetAddKeywordSearch_Ljava_lang_String_Ljava_io_File_Handler")]
		public virtual unsafe void AddKeywordSearch (string? p0, global::Java.IO.File? p1)
		{
			// Marshalling matches AddAllphoneSearch: a string local reference that is deleted
			// afterwards, and a borrowed File handle that is kept alive.
			const string __id = "addKeywordSearch.(Ljava/lang/String;Ljava/io/File;)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_addListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of AddListener, using the one-object-argument marshal type.
		/// </summary>
		static Delegate GetAddListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_Handler ()
		{
			if (cb_addListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_ == null)
				cb_addListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_);
			return cb_addListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_;
		}

		static void n_AddListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The listener is looked up by its interface type without taking ownership of the
			// caller's reference.
			Edu.Zalvenix.Pocketsphinx.IRecognitionListener? p0 = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.IRecognitionListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.AddListener (p0);
		}

#pragma warning restore CS0169

		[Register ("addListener", "(Ledu/zalvenix/pocketsphinx/RecognitionListener;)V", "GetAddListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_Handler")]
		public virtual unsafe void AddListener (global::Edu.Zalvenix.Pocketsphinx.IRecognitionListener? p0)
		{
			const string __id = "addListener.(Ledu/zalvenix/pocketsphinx/RecognitionListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The listener is cast to Java.Lang.Object to reach its handle. An
				// IRecognitionListener that is not also a Java.Lang.Object makes this cast throw
				// InvalidCastException before any Java call is made.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener wrapper alive while Java uses its borrowed handle. What Java
				// keeps after the call is up to the Java side.
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_addNgramSearch_Ljava_lang_String_Ljava_io_File_;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of AddNgramSearch.
		/// </summary>
		static Delegate GetAddNgramSearch_Ljava_lang_String_Ljava_io_File_Handler ()
		{
			if (cb_addNgramSearch_Ljava_lang_String_Ljava_io_File_ == null)
				cb_addNgramSearch_Ljava_lang_String_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_AddNgramSearch_Ljava_lang_String_Ljava_io_File_);
			return cb_addNgramSearch_Ljava_lang_String_Ljava_io_File_;
		}

		static void n_AddNgramSearch_Ljava_lang_String_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Java.IO.File? p1 = global::Java.Lang.Object.GetObject<Java.IO.File> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.AddNgramSearch (p0, p1);
		}

#pragma warning restore CS0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizer']/method[@name='addNgramSearch' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.io.File']]"
		[Register ("addNgramSearch", "(Ljava/lang/String;Ljava/io/File;)V", "GetAddNgramSearch_Ljava_lang_String_Ljava_io_File_Handler")]
		public virtual unsafe void AddNgramSearch (string? p0, global::Java.IO.File? p1)
		{
			// Same marshalling as the other string-and-File searches: delete the string reference,
			// keep the File alive.
			const string __id = "addNgramSearch.(Ljava/lang/String;Ljava/io/File;)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_cancel;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of Cancel, whose marshal type returns a Java boolean.
		/// </summary>
		static Delegate GetCancelHandler ()
		{
			if (cb_cancel == null)
				cb_cancel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_Cancel);
			return cb_cancel;
		}

		static bool n_Cancel (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the bool from the possibly overridden Cancel straight to the Java caller.
			return Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Cancel ();
		}

#pragma warning restore CS0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizer']/method[@name='cancel' and count(parameter)=0]"
		[Register ("cancel", "()Z", "GetCancelHandler")]
		public virtual unsafe bool Cancel ()
		{
			const string __id = "cancel.()Z";
			// The Java boolean result is passed back unchanged. Its meaning is decided entirely by
			// the Java method.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate? cb_removeListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of RemoveListener.
		/// </summary>
		static Delegate GetRemoveListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_Handler ()
		{
			if (cb_removeListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_ == null)
				cb_removeListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_);
			return cb_removeListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_;
		}

		static void n_RemoveListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Edu.Zalvenix.Pocketsphinx.IRecognitionListener? p0 = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.IRecognitionListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.RemoveListener (p0);
		}

#pragma warning restore CS0169

		[Register ("removeListener", "(Ledu/zalvenix/pocketsphinx/RecognitionListener;)V", "GetRemoveListener_Ledu_zalvenix_pocketsphinx_RecognitionListener_Handler")]
		public virtual unsafe void RemoveListener (global::Edu.Zalvenix.Pocketsphinx.IRecognitionListener? p0)
		{
			const string __id = "removeListener.(Ledu/zalvenix/pocketsphinx/RecognitionListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Marshals the listener exactly as AddListener does, with the same cast rule. How
				// a listener is matched for removal is decided by the Java method this forwards
				// to.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_shutdown;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of Shutdown, a call with no arguments and no result.
		/// </summary>
		static Delegate GetShutdownHandler ()
		{
			if (cb_shutdown == null)
				cb_shutdown = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Shutdown);
			return cb_shutdown;
		}

		static void n_Shutdown (IntPtr jnienv, IntPtr native__this)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Shutdown ();
		}

#pragma warning restore CS0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizer']/method[@name='shutdown' and count(parameter)=0]"
		[Register ("shutdown", "()V", "GetShutdownHandler")]
		public virtual unsafe void Shutdown ()
		{
			const string __id = "shutdown.()V";
			// No arguments and no result, so this is a bare virtual call with null as the argument
			// pointer.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_startListening_Ljava_lang_String_;
#pragma warning disable CS0169
		/// <summary>
		/// Handler for the one-argument StartListening overload. The overload with an int has its
		/// own cache field and handler below.
		/// </summary>
		static Delegate GetStartListening_Ljava_lang_String_Handler ()
		{
			if (cb_startListening_Ljava_lang_String_ == null)
				cb_startListening_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_StartListening_Ljava_lang_String_);
			return cb_startListening_Ljava_lang_String_;
		}

		static bool n_StartListening_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The bool from the managed override goes back to the Java caller unchanged.
			return __this.StartListening (p0);
		}

#pragma warning restore CS0169

		[Register ("startListening", "(Ljava/lang/String;)Z", "GetStartListening_Ljava_lang_String_Handler")]
		public virtual unsafe bool StartListening (string? p0)
		{
			const string __id = "startListening.(Ljava/lang/String;)Z";
			// The string is the only argument needing a local reference. It is deleted after the
			// call whether the call returns or throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate? cb_startListening_Ljava_lang_String_I;
#pragma warning disable CS0169
		static Delegate GetStartListening_Ljava_lang_String_IHandler ()
		{
			if (cb_startListening_Ljava_lang_String_I == null)
				cb_startListening_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_Z) n_StartListening_Ljava_lang_String_I);
			return cb_startListening_Ljava_lang_String_I;
		}

		static bool n_StartListening_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			Edu.Zalvenix.Pocketsphinx.SpeechRecognizer __this = global::Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The int arrives as a plain value, so only the string needs converting before the
			// managed call.
			return __this.StartListening (p0, p1);
		}

#pragma warning restore CS0169

		[Register ("startListening", "(Ljava/lang/String;I)Z", "GetStartListening_Ljava_lang_String_IHandler")]
		public virtual unsafe bool StartListening (string? p0, int p1)
		{
			// Signature with a String and an int, selecting the two-argument Java overload.
			const string __id = "startListening.(Ljava/lang/String;I)Z";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// The int is stored by value in its slot and needs no cleanup. Only the string's
				// local reference is deleted afterwards.
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate? cb_stop;
#pragma warning disable CS0169
		/// <summary>
		/// Delegate cache for overrides of Stop, shaped like the Cancel handler.
		/// </summary>
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_Stop);
			return cb_stop;
		}

		static bool n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the bool from the possibly overridden Stop directly to Java.
			return Java.Lang.Object.GetObject<Edu.Zalvenix.Pocketsphinx.SpeechRecognizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Stop ();
		}

#pragma warning restore CS0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SpeechRecognizer']/method[@name='stop' and count(parameter)=0]"
		[Register ("stop", "()Z", "GetStopHandler")]
		public virtual unsafe bool Stop ()
		{
			const string __id = "stop.()Z";
			// Like Cancel, a no-argument call whose Java boolean result is returned as is.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		IRecognitionListenerImplementor? __CreateIRecognitionListenerImplementor ()
		{
			// Builds a new implementor bound to this recognizer on every call. Nothing here caches
			// or registers it, so each caller gets its own instance.
			return new IRecognitionListenerImplementor (this);
		}
	}
}
