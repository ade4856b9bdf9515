/*
 * Wraps the Java class edu/zalvenix/pocketsphinx/NBestList as a managed Java.Lang.Object, so C#
 * can call its iterator method and a managed subclass can override it. Calls from C# go through
 * the shared _members table, which finds the Java method by a key made of its name and signature.
 * Calls from Java arrive at n_Iterator, whose delegate GetIteratorHandler builds once and then
 * keeps in cb_iterator.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NBestList']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/NBestList", DoNotGenerateAcw=true)]
	public partial class NBestList : global::Java.Lang.Object, global::Java.Lang.IIterable {
		/// <summary>
		/// Lookup table for this binding. Each call keys into it with a "name.(signature)" string,
		/// and the base class reads it through JniPeerMembers, ThresholdClass and ThresholdType.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/NBestList", typeof (NBestList));

		/// <summary>
		/// Hides the base class_ref, so it gives the JNI handle of this Java class and not the
		/// parent's.
		/// </summary>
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
		/// Wraps an existing Java object; transfer says whether the wrapper takes over the given
		/// reference or leaves it with the caller.
		/// </summary>
		protected NBestList (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_iterator;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Iterator names this handler, and the runtime calls it by that
		/// name when a managed subclass overrides Iterator; the native callback is built on the
		/// first request and reused after that.
		/// </summary>
		static Delegate GetIteratorHandler ()
		{
			if (cb_iterator == null)
				cb_iterator = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Iterator);
			return cb_iterator;
		}

		static IntPtr n_Iterator (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, because the reference to this object belongs to the Java caller's
			// frame.
			global::Edu.Zalvenix.Pocketsphinx.NBestList __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NBestList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Iterator is virtual, so a managed override runs here; its result goes back to Java
			// as a new local reference that Java then manages.
			return JNIEnv.ToLocalJniHandle (__this.Iterator ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NBestList']/method[@name='iterator' and count(parameter)=0]"
		[Register ("iterator", "()Ledu/zalvenix/pocketsphinx/NBestIterator;", "GetIteratorHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Java.Util.IIterator Iterator ()
		{
			// The Java signature returns NBestIterator; it is exposed as the general iterator
			// interface, as in NGramModelSet.
			return global::Java.Lang.Object.GetObject<global::Java.Util.IIterator> (_members.InstanceMethods.InvokeVirtualObjectMethod ("iterator.()Ledu/zalvenix/pocketsphinx/NBestIterator;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
