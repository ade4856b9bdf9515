/*
 * Exposes the Java class edu/zalvenix/pocketsphinx/NGramModelSetIterator as a Java.Util.IIterator,
 * so the iterator returned by NGramModelSet.Iterator can be walked from C#. HasNext, Next, Remove
 * and Delete forward over JNI through the shared _members table. The static n_* callbacks, whose
 * delegates the Get*Handler methods cache, carry Java calls back to managed overrides. The
 * constructors either wrap an existing handle or build a new Java object, from a long and a
 * boolean or from a SWIGTYPE_p_void peer.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/NGramModelSetIterator", DoNotGenerateAcw=true)]
	public partial class NGramModelSetIterator : global::Java.Lang.Object, global::Java.Util.IIterator {
		/// <summary>
		/// Per-class JNI lookup table. Every "name.signature" key used below must match the Java
		/// declaration exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/NGramModelSetIterator", typeof (NGramModelSetIterator));

		/// <summary>
		/// The raw JNI class handle, hiding the base class member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']/field[@name='swigCMemOwn']"
		[Register ("swigCMemOwn")]
		protected bool SwigCMemOwn {
			// Reads the boolean Java field swigCMemOwn directly from the Java object.
			get {
				return _members.InstanceFields.GetBooleanValue ("swigCMemOwn.Z", this);
			}
			set {
				// Writes the same Java field; this wrapper keeps no copy of it.
				_members.InstanceFields.SetValue ("swigCMemOwn.Z", this, value);
			}
		}

		/// <summary>
		/// These overrides bind base Java.Lang.Object calls to this class's JNI type instead of
		/// java.lang.Object.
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

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java handle without running any Java constructor.
		/// </summary>
		protected NGramModelSetIterator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']/constructor[@name='NGramModelSetIterator' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='boolean']]"
		[Register (".ctor", "(JZ)V", "")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		protected unsafe NGramModelSetIterator (long p0, bool p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips Java construction when this peer was already bound to an existing Java object.
			if (Handle != IntPtr.Zero)
				return;

			// The long and the boolean are passed by value as J and Z, so there is nothing to
			// delete or keep alive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			// Start, SetHandle, Finish must stay in this order. The Java object is allocated for
			// this.GetType(), bound to this peer, and only then constructed.
			var __r = _members.InstanceMethods.StartCreateInstance ("(JZ)V", this.GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(JZ)V", this, __args);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']/constructor[@name='NGramModelSetIterator' and count(parameter)=1 and parameter[1][@type='edu.zalvenix.pocketsphinx.SWIGTYPE_p_void']]"
		[Register (".ctor", "(Ledu/zalvenix/pocketsphinx/SWIGTYPE_p_void;)V", "")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public unsafe NGramModelSetIterator (global::Edu.Zalvenix.Pocketsphinx.SWIGTYPE_p_void p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as above: an already-bound peer skips Java construction.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null p0 is passed as a null Java reference. Otherwise its handle is used
				// directly, and the finally block keeps p0 alive until the Java constructor has
				// returned.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ledu/zalvenix/pocketsphinx/SWIGTYPE_p_void;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ledu/zalvenix/pocketsphinx/SWIGTYPE_p_void;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_hasNext;
#pragma warning disable 0169
		/// <summary>
		/// Builds the n_HasNext delegate on the first request and returns the cached one
		/// afterwards.
		/// </summary>
		static Delegate GetHasNextHandler ()
		{
			if (cb_hasNext == null)
				cb_hasNext = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasNext);
			return cb_hasNext;
		}

		/// <summary>
		/// Java-to-C# path for hasNext, read through the virtual HasNext property so that an
		/// override answers.
		/// </summary>
		static bool n_HasNext (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasNext;
		}
#pragma warning restore 0169

		public virtual unsafe bool HasNext {
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']/method[@name='hasNext' and count(parameter)=0]"
			[Register ("hasNext", "()Z", "GetHasNextHandler")]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
			get {
				// Read-only property backed by a Java call. Each read asks Java again, and nothing
				// is cached here.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("hasNext.()Z", this, null);
			}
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
		/// Java-to-C# path for delete, routed through the virtual Delete.
		/// </summary>
		static void n_Delete (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Delete ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']/method[@name='delete' and count(parameter)=0]"
		[Register ("delete", "()V", "GetDeleteHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe void Delete ()
		{
			// Calls the Java delete method. The managed peer keeps its handle and is not disposed
			// here.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("delete.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']/method[@name='getCPtr' and count(parameter)=1 and parameter[1][@type='edu.zalvenix.pocketsphinx.NGramModelSetIterator']]"
		[Register ("getCPtr", "(Ledu/zalvenix/pocketsphinx/NGramModelSetIterator;)J", "")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		protected static unsafe long GetCPtr (global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator p0)
		{
			// A static call with the iterator passed as an argument. A null p0 becomes a null Java
			// reference.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Returns the Java long unchanged. No handler is registered, so Java cannot reach
				// a managed override.
				return _members.StaticMethods.InvokeInt64Method ("getCPtr.(Ledu/zalvenix/pocketsphinx/NGramModelSetIterator;)J", __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_next;
#pragma warning disable 0169
		static Delegate GetNextHandler ()
		{
			if (cb_next == null)
				cb_next = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Next);
			return cb_next;
		}

		/// <summary>
		/// Hands the object from the virtual Next back to Java as a new local reference.
		/// </summary>
		static IntPtr n_Next (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Next ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']/method[@name='next' and count(parameter)=0]"
		[Register ("next", "()Ledu/zalvenix/pocketsphinx/NGramModel;", "GetNextHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Java.Lang.Object Next ()
		{
			// Java declares next as returning NGramModel, but the peer is typed as
			// Java.Lang.Object to match IIterator.Next. A caller wanting an NGramModel must
			// convert the result.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.InstanceMethods.InvokeVirtualObjectMethod ("next.()Ledu/zalvenix/pocketsphinx/NGramModel;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_remove;
#pragma warning disable 0169
		static Delegate GetRemoveHandler ()
		{
			if (cb_remove == null)
				cb_remove = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Remove);
			return cb_remove;
		}

		/// <summary>
		/// Java-to-C# path for remove, routed through the virtual Remove.
		/// </summary>
		static void n_Remove (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NGramModelSetIterator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Remove ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModelSetIterator']/method[@name='remove' and count(parameter)=0]"
		[Register ("remove", "()V", "GetRemoveHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe void Remove ()
		{
			// Calls the Java remove method on the Java iterator object.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("remove.()V", this, null);
		}

	}
}
