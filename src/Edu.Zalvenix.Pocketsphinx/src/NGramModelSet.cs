/*
 * Exposes the Java class edu/zalvenix/pocketsphinx/NGramModelSet to C#. Each public method packs
 * its arguments into JniArgumentValue slots, calls the Java method of the same name and signature
 * through the shared _members table, and turns the returned local reference into a managed peer or
 * a C# string. The static n_* methods carry calls the other way, so a Java call on a managed
 * subclass reaches the overriding C# method. Each Get*Handler builds and caches the delegate for
 * its n_* method, and the Register attributes tie the Java names and signatures to those handlers.
 * Strings passed in become Java local references that the finally blocks delete. Iterator hands
 * out the set's contents as an NGramModelSetIterator, typed here as Java.Util.IIterator so the
 * class can satisfy IIterable.
 */
using System;
using System.Linq;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/NGramModelSet", DoNotGenerateAcw=true)]
	public partial class NGramModelSet : global::Java.Lang.Object, global::Java.Lang.IIterable {
		/// <summary>
		/// Shared table of the Java class and its method and field IDs, keyed by "name.signature"
		/// strings. Every member below looks up its Java member here, so each string must match the
		/// Java declaration exactly, including the JNI type codes.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/NGramModelSet", typeof (NGramModelSet));

		/// <summary>
		/// The raw JNI handle of the Java class, taken from _members. The new modifier hides the
		/// base class member with the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/field[@name='swigCMemOwn']"
		[Register ("swigCMemOwn")]
		protected bool SwigCMemOwn {
			// Reads the Java instance field swigCMemOwn; the Z in the key marks it as a boolean.
			// The value lives on the Java object, and this wrapper keeps no copy of it.
			get {
				return _members.InstanceFields.GetBooleanValue ("swigCMemOwn.Z", this);
			}
			set {
				// Writes the same Java field directly, so the change is seen by any Java code that
				// reads swigCMemOwn on this object.
				_members.InstanceFields.SetValue ("swigCMemOwn.Z", this, value);
			}
		}

		/// <summary>
		/// These three overrides point the base Java.Lang.Object at this class's JNI type.
		/// Base-class calls then resolve members against NGramModelSet instead of java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type registered with _members, which is NGramModelSet itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. transfer decides whether this peer takes over
		/// the given reference, and no Java constructor runs.
		/// </summary>
		protected NGramModelSet (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/constructor[@name='NGramModelSet' and count(parameter)=3 and parameter[1][@type='edu.zalvenix.pocketsphinx.Config'] and parameter[2][@type='edu.zalvenix.pocketsphinx.LogMath'] and parameter[3][@type='java.lang.String']]"
		[Register (".ctor", "(Ledu/zalvenix/pocketsphinx/Config;Ledu/zalvenix/pocketsphinx/LogMath;Ljava/lang/String;)V", "")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public unsafe NGramModelSet (global::Edu.Zalvenix.Pocketsphinx.Config p0, global::Edu.Zalvenix.Pocketsphinx.LogMath p1, string p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when this peer is being created for an existing Java object.
			// In that case the Java constructor is skipped so that a second Java object is not
			// built.
			if (Handle != IntPtr.Zero)
				return;


			// p2 is copied into a new Java string local reference. The finally block deletes it
			// whether the construction succeeds or throws.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// Three stack slots in the order of the Java signature (Config, LogMath, String).
				// A null p0 or p1 is passed as a null Java reference.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// StartCreateInstance allocates the Java object for this.GetType(), so a managed
				// subclass gets its own Java type and not the base one.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ledu/zalvenix/pocketsphinx/Config;Ledu/zalvenix/pocketsphinx/LogMath;Ljava/lang/String;)V", this.GetType (), __args);
				// Binds this peer to the new object and takes over the local reference. This must
				// happen before FinishCreateInstance, which is given this and so needs the handle
				// in place.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same three arguments on the object that is
				// now bound.
				_members.InstanceMethods.FinishCreateInstance ("(Ledu/zalvenix/pocketsphinx/Config;Ledu/zalvenix/pocketsphinx/LogMath;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				// Keeps p0 and p1 reachable until the Java call has finished using their handles.
				// Without this the collector could finalize them and release their references
				// mid-call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/constructor[@name='NGramModelSet' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='boolean']]"
		[Register (".ctor", "(JZ)V", "")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		protected unsafe NGramModelSet (long p0, bool p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the public constructor: an already-bound peer skips Java construction.
			if (Handle != IntPtr.Zero)
				return;

			// p0 travels as a Java long (J) and p1 as a boolean (Z). Neither is a managed object,
			// so this constructor has no KeepAlive calls and no finally cleanup.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			var __r = _members.InstanceMethods.StartCreateInstance ("(JZ)V", this.GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(JZ)V", this, __args);
		}

		/// <summary>
		/// Holds the delegate for n_Add... once it has been built, so later requests for the
		/// handler reuse it.
		/// </summary>
		static Delegate cb_add_Ledu_zalvenix_pocketsphinx_NGramModel_Ljava_lang_String_FZ;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Add. It is called when native methods are registered
		/// for a Java type that overrides add, and it builds the delegate only on the first
		/// request.
		/// </summary>
		static Delegate GetAdd_Ledu_zalvenix_pocketsphinx_NGramModel_Ljava_lang_String_FZHandler ()
		{
			if (cb_add_Ledu_zalvenix_pocketsphinx_NGramModel_Ljava_lang_String_FZ == null)
				cb_add_Ledu_zalvenix_pocketsphinx_NGramModel_Ljava_lang_String_FZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLFZ_L) n_Add_Ledu_zalvenix_pocketsphinx_NGramModel_Ljava_lang_String_FZ);
			return cb_add_Ledu_zalvenix_pocketsphinx_NGramModel_Ljava_lang_String_FZ;
		}

		/// <summary>
		/// Java-to-C# path for add. The receiver and p0 are resolved to their existing managed
		/// peers without taking over the references, and the Java string is copied into a C#
		/// string. The call goes through the virtual Add so that overrides run. The result is
		/// returned as a fresh local reference for the Java caller.
		/// </summary>
		static IntPtr n_Add_Ledu_zalvenix_pocketsphinx_NGramModel_Ljava_lang_String_FZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2, bool p3)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSet __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Edu.Zalvenix.Pocketsphinx.NGramModel p0 = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModel> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Add (p0, p1, p2, p3));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/method[@name='add' and count(parameter)=4 and parameter[1][@type='edu.zalvenix.pocketsphinx.NGramModel'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='float'] and parameter[4][@type='boolean']]"
		[Register ("add", "(Ledu/zalvenix/pocketsphinx/NGramModel;Ljava/lang/String;FZ)Ledu/zalvenix/pocketsphinx/NGramModel;", "GetAdd_Ledu_zalvenix_pocketsphinx_NGramModel_Ljava_lang_String_FZHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.NGramModel Add (global::Edu.Zalvenix.Pocketsphinx.NGramModel p0, string p1, float p2, bool p3)
		{
			// The string is converted before the try block, and the finally block deletes it after
			// the call.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Four slots in the Java signature's order: NGramModel, String, float, boolean.
				// The float and bool are passed by value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				// The call dispatches virtually on the Java side. The returned local reference is
				// handed to GetObject with TransferLocalRef, so the resulting peer takes ownership
				// of it.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("add.(Ledu/zalvenix/pocketsphinx/NGramModel;Ljava/lang/String;FZ)Ledu/zalvenix/pocketsphinx/NGramModel;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Only p0 needs KeepAlive, because p1 is passed as a separate Java string that is
				// deleted above.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Holds the cached delegate for n_Count.
		/// </summary>
		static Delegate cb_count;
#pragma warning disable 0169
		static Delegate GetCountHandler ()
		{
			if (cb_count == null)
				cb_count = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Count);
			return cb_count;
		}

		/// <summary>
		/// Java-to-C# path for count. The int from the virtual Count, which may be an override,
		/// goes straight back to Java.
		/// </summary>
		static int n_Count (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSet __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Count ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/method[@name='count' and count(parameter)=0]"
		[Register ("count", "()I", "GetCountHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe int Count ()
		{
			// null is passed for the arguments because count takes none. The int comes back
			// directly, with no reference to release.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("count.()I", this, null);
		}

		static Delegate cb_current;
#pragma warning disable 0169
		static Delegate GetCurrentHandler ()
		{
			if (cb_current == null)
				cb_current = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Current);
			return cb_current;
		}

		/// <summary>
		/// Copies the managed string result into a new Java string local reference, which the Java
		/// caller then owns.
		/// </summary>
		static IntPtr n_Current (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSet __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Current ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/method[@name='current' and count(parameter)=0]"
		[Register ("current", "()Ljava/lang/String;", "GetCurrentHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe string Current ()
		{
			// The returned Java string is copied into a C# string, and TransferLocalRef releases
			// its local reference in the same call.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("current.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_delete;
#pragma warning disable 0169
		static Delegate GetDeleteHandler ()
		{
			if (cb_delete == null)
				cb_delete = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Delete);
			return cb_delete;
		}

		/// <summary>
		/// Java-to-C# path for delete, routed through the virtual Delete so that an override runs.
		/// </summary>
		static void n_Delete (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSet __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Delete ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/method[@name='delete' and count(parameter)=0]"
		[Register ("delete", "()V", "GetDeleteHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe void Delete ()
		{
			// Calls the Java delete method. The managed peer is not disposed here, and its handle
			// stays bound.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("delete.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/method[@name='getCPtr' and count(parameter)=1 and parameter[1][@type='edu.zalvenix.pocketsphinx.NGramModelSet']]"
		[Register ("getCPtr", "(Ledu/zalvenix/pocketsphinx/NGramModelSet;)J", "")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		protected static unsafe long GetCPtr (global::Edu.Zalvenix.Pocketsphinx.NGramModelSet p0)
		{
			// A static call that takes the object as an argument instead of a receiver. Its
			// Register attribute names no handler, so Java callers cannot reach a managed override
			// of it.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null p0 is passed as a null Java reference, and the long returned is whatever
				// the Java getCPtr gives for it.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				return _members.StaticMethods.InvokeInt64Method ("getCPtr.(Ledu/zalvenix/pocketsphinx/NGramModelSet;)J", __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_iterator;
#pragma warning disable 0169
		static Delegate GetIteratorHandler ()
		{
			if (cb_iterator == null)
				cb_iterator = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Iterator);
			return cb_iterator;
		}

		/// <summary>
		/// Returns the iterator to Java as a new local reference, so a managed override of Iterator
		/// can supply its own IIterator.
		/// </summary>
		static IntPtr n_Iterator (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSet __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Iterator ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/method[@name='iterator' and count(parameter)=0]"
		[Register ("iterator", "()Ledu/zalvenix/pocketsphinx/NGramModelSetIterator;", "GetIteratorHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Java.Util.IIterator Iterator ()
		{
			// The Java method is declared to return NGramModelSetIterator, but the peer is typed
			// as Java.Util.IIterator. Callers see only the IIterator members unless they convert
			// it.
			return global::Java.Lang.Object.GetObject<global::Java.Util.IIterator> (_members.InstanceMethods.InvokeVirtualObjectMethod ("iterator.()Ledu/zalvenix/pocketsphinx/NGramModelSetIterator;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_lookup_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetLookup_Ljava_lang_String_Handler ()
		{
			if (cb_lookup_Ljava_lang_String_ == null)
				cb_lookup_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Lookup_Ljava_lang_String_);
			return cb_lookup_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-C# path for lookup: the Java string argument is copied into a C# string before
		/// the virtual Lookup runs.
		/// </summary>
		static IntPtr n_Lookup_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSet __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Lookup (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/method[@name='lookup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("lookup", "(Ljava/lang/String;)Ledu/zalvenix/pocketsphinx/NGramModel;", "GetLookup_Ljava_lang_String_Handler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.NGramModel Lookup (string p0)
		{
			// The key is marshalled as a Java string local reference that is deleted in the
			// finally block. The NGramModel result is wrapped with ownership of the returned
			// reference.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("lookup.(Ljava/lang/String;)Ledu/zalvenix/pocketsphinx/NGramModel;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_select_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSelect_Ljava_lang_String_Handler ()
		{
			if (cb_select_Ljava_lang_String_ == null)
				cb_select_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Select_Ljava_lang_String_);
			return cb_select_Ljava_lang_String_;
		}

		/// <summary>
		/// Same marshalling as the lookup callback, but it calls the virtual Select.
		/// </summary>
		static IntPtr n_Select_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSet __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Select (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSet']/method[@name='select' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("select", "(Ljava/lang/String;)Ledu/zalvenix/pocketsphinx/NGramModel;", "GetSelect_Ljava_lang_String_Handler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.NGramModel Select (string p0)
		{
			// Differs from Lookup only in the Java method it calls. The string conversion, the
			// single argument slot and the handling of the result are the same.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("select.(Ljava/lang/String;)Ledu/zalvenix/pocketsphinx/NGramModel;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the Java copy of p0 even if the call throws, so no local reference is
				// leaked.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
