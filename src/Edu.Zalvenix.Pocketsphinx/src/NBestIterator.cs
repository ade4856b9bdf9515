/*
 * Wraps the Java NBestIterator, which also serves as a Java.Util.IIterator, so n-best entries can
 * be stepped through from managed code. HasNext asks Java whether another entry remains, and Next
 * fetches it. Each member calls its Java method through the shared member table and has a static
 * handler with a cached delegate, so Java can call a managed override. The wrapper keeps no
 * position of its own: every HasNext and Next call goes to the Java iterator, which holds the
 * state.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NBestIterator']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/NBestIterator", DoNotGenerateAcw=true)]
	public partial class NBestIterator : global::Java.Lang.Object, global::Java.Util.IIterator {
		/// <summary>
		/// Maps hasNext and next of edu/zalvenix/pocketsphinx/NBestIterator to method IDs for the
		/// calls below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/NBestIterator", typeof (NBestIterator));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Wraps an iterator handle that Java already made; transfer says whether this peer owns
		/// it.
		/// </summary>
		protected NBestIterator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_hasNext;
#pragma warning disable 0169
		/// <summary>
		/// The hasNext delegate is made on first request and cached for later callbacks.
		/// </summary>
		static Delegate GetHasNextHandler ()
		{
			if (cb_hasNext == null)
				cb_hasNext = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasNext);
			return cb_hasNext;
		}

		static bool n_HasNext (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NBestIterator __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NBestIterator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed bool goes back to Java as a JNI boolean without further conversion.
			return __this.HasNext;
		}
#pragma warning restore 0169

		public virtual unsafe bool HasNext {
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NBestIterator']/method[@name='hasNext' and count(parameter)=0]"
			[Register ("hasNext", "()Z", "GetHasNextHandler")]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
			get {
				// Each read of HasNext is a new Java call, so its value can change after Next
				// advances the Java iterator.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("hasNext.()Z", this, null);
			}
		}

		static Delegate cb_next;
#pragma warning disable 0169
		static Delegate GetNextHandler ()
		{
			// Cached delegate for next; its JNI delegate type returns an object handle.
			if (cb_next == null)
				cb_next = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Next);
			return cb_next;
		}

		static IntPtr n_Next (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NBestIterator __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NBestIterator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Whatever the managed Next returns, including an override's result, is handed back to
			// Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.Next ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NBestIterator']/method[@name='next' and count(parameter)=0]"
		[Register ("next", "()Ledu/zalvenix/pocketsphinx/NBest;", "GetNextHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Java.Lang.Object Next ()
		{
			// The Java signature returns NBest; the result is typed as a plain Java object to fit
			// the Java iterator interface, and its peer is made as the bound NBest class.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.InstanceMethods.InvokeVirtualObjectMethod ("next.()Ledu/zalvenix/pocketsphinx/NBest;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
