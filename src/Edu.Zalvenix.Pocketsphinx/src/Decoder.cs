/*
 * Wraps the Java Decoder class so managed code can drive it. StartUtt, ProcessRaw, EndUtt, Hyp,
 * Nbest and the Search property each call the Java method of the same signature through the shared
 * member table, turning strings, arrays and returned objects into managed values. Each also has a
 * static n_ handler, named through its Register attribute, that Java calls when a managed subclass
 * overrides the member; the handler finds the managed peer, calls the virtual member and converts
 * the result back to JNI. Apart from cached delegates the wrappers keep no state, so any order of
 * calls is up to the Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='Decoder']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/Decoder", DoNotGenerateAcw=true)]
	public partial class Decoder : global::Java.Lang.Object {
		/// <summary>
		/// Shared by every Decoder call below: it maps each "name.signature" key to a method of
		/// edu/zalvenix/pocketsphinx/Decoder and caches that lookup.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/Decoder", typeof (Decoder));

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
		/// Lets the runtime wrap a Java Decoder that already exists, for example when GetObject
		/// turns a returned handle into a managed peer; transfer decides who owns that handle.
		/// </summary>
		protected Decoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Holds the endUtt callback delegate once it is made, so it is created on first request
		/// and stays referenced while Java may call it.
		/// </summary>
		static Delegate cb_endUtt;
#pragma warning disable 0169
		static Delegate GetEndUttHandler ()
		{
			if (cb_endUtt == null)
				cb_endUtt = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EndUtt);
			return cb_endUtt;
		}

		/// <summary>
		/// Runs when Java calls endUtt on an object whose managed type overrides EndUtt.
		/// DoNotTransfer leaves native__this with the JNI caller, and the call goes through the
		/// virtual EndUtt so that the override runs.
		/// </summary>
		static void n_EndUtt (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.Decoder __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EndUtt ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='Decoder']/method[@name='endUtt' and count(parameter)=0]"
		[Register ("endUtt", "()V", "GetEndUttHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe void EndUtt ()
		{
			// No arguments are passed, so the argument pointer is null. The key string must match
			// the Java name and signature exactly, or the method lookup fails.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("endUtt.()V", this, null);
		}

		static Delegate cb_hyp;
#pragma warning disable 0169
		static Delegate GetHypHandler ()
		{
			if (cb_hyp == null)
				cb_hyp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Hyp);
			return cb_hyp;
		}

		/// <summary>
		/// Returns the managed Hyp result to Java as a fresh local reference, which the JNI caller
		/// then owns.
		/// </summary>
		static IntPtr n_Hyp (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.Decoder __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Hyp ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='Decoder']/method[@name='hyp' and count(parameter)=0]"
		[Register ("hyp", "()Ledu/zalvenix/pocketsphinx/Hypothesis;", "GetHypHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.Hypothesis Hyp ()
		{
			// A Java null (no hypothesis for the utterance) gives a null result.
			return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Hypothesis> (_members.InstanceMethods.InvokeVirtualObjectMethod ("hyp.()Ledu/zalvenix/pocketsphinx/Hypothesis;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_nbest;
#pragma warning disable 0169
		static Delegate GetNbestHandler ()
		{
			if (cb_nbest == null)
				cb_nbest = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Nbest);
			return cb_nbest;
		}

		static IntPtr n_Nbest (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.Decoder __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Nbest ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='Decoder']/method[@name='nbest' and count(parameter)=0]"
		[Register ("nbest", "()Ledu/zalvenix/pocketsphinx/NBestList;", "GetNbestHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe global::Edu.Zalvenix.Pocketsphinx.NBestList Nbest ()
		{
			// Works like Hyp: the returned local reference is handed to the NBestList peer with
			// TransferLocalRef, so the peer takes ownership and the caller frees nothing.
			return global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NBestList> (_members.InstanceMethods.InvokeVirtualObjectMethod ("nbest.()Ledu/zalvenix/pocketsphinx/NBestList;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_processRaw_arraySJZZ;
#pragma warning disable 0169
		static Delegate GetProcessRaw_arraySJZZHandler ()
		{
			if (cb_processRaw_arraySJZZ == null)
				cb_processRaw_arraySJZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJZZ_I) n_ProcessRaw_arraySJZZ);
			return cb_processRaw_arraySJZZ;
		}

		static int n_ProcessRaw_arraySJZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_SDATA, long NSAMP, bool no_search, bool full_utt)
		{
			global::Edu.Zalvenix.Pocketsphinx.Decoder __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java short array into a new managed array, so the override works
			// on a copy and not on Java memory.
			var SDATA = (short[]) JNIEnv.GetArray (native_SDATA, JniHandleOwnership.DoNotTransfer, typeof (short));
			int __ret = __this.ProcessRaw (SDATA, NSAMP, no_search, full_utt);
			// Writes any changes the override made to the samples back into the Java array so that
			// the Java caller sees them; with no managed array there is nothing to copy.
			if (SDATA != null)
				JNIEnv.CopyArray (SDATA, native_SDATA);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='Decoder']/method[@name='processRaw' and count(parameter)=4 and parameter[1][@type='short[]'] and parameter[2][@type='long'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
		[Register ("processRaw", "([SJZZ)I", "GetProcessRaw_arraySJZZHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe int ProcessRaw (short[] SDATA, long NSAMP, bool no_search, bool full_utt)
		{
			// The samples go to Java as a new Java array, and whatever Java leaves in it is copied
			// back before the array is released.
			IntPtr native_SDATA = JNIEnv.NewArray (SDATA);
			try {
				// Four argument slots on the stack, filled in the order of the Java signature;
				// swapping any two would pass a value under the wrong JNI type. The int that Java
				// returns is passed back unchanged.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_SDATA);
				__args [1] = new JniArgumentValue (NSAMP);
				__args [2] = new JniArgumentValue (no_search);
				__args [3] = new JniArgumentValue (full_utt);
				return _members.InstanceMethods.InvokeVirtualInt32Method ("processRaw.([SJZZ)I", this, __args);
			} finally {
				// Runs even when the Java call throws, so changes Java made to the samples still
				// reach SDATA and the local reference from NewArray is deleted.
				if (SDATA != null) {
					JNIEnv.CopyArray (native_SDATA, SDATA);
					JNIEnv.DeleteLocalRef (native_SDATA);
				}
				// Keeps the managed array reachable until the copy-back has finished, so the
				// collector cannot reclaim it while the native array is still in use.
				GC.KeepAlive (SDATA);
			}
		}

		static Delegate cb_getSearch;
#pragma warning disable 0169
		static Delegate GetGetSearchHandler ()
		{
			if (cb_getSearch == null)
				cb_getSearch = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSearch);
			return cb_getSearch;
		}

		static IntPtr n_GetSearch (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.Decoder __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the Search string to Java as a new Java string reference.
			return JNIEnv.NewString (__this.Search);
		}
#pragma warning restore 0169

		static Delegate cb_setSearch_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetSearch_Ljava_lang_String_Handler ()
		{
			if (cb_setSearch_Ljava_lang_String_ == null)
				cb_setSearch_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSearch_Ljava_lang_String_);
			return cb_setSearch_Ljava_lang_String_;
		}

		static void n_SetSearch_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Edu.Zalvenix.Pocketsphinx.Decoder __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the Java string argument into a managed string without taking over its
			// reference, then sets Search so that an overriding setter runs.
			string value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
			__this.Search = value;
		}
#pragma warning restore 0169

		public virtual unsafe string Search {
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='Decoder']/method[@name='getSearch' and count(parameter)=0]"
			[Register ("getSearch", "()Ljava/lang/String;", "GetGetSearchHandler")]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
			get {
				// TransferLocalRef makes GetString release the local reference Java returned once
				// the string has been read into managed memory.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSearch.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='Decoder']/method[@name='setSearch' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setSearch", "(Ljava/lang/String;)V", "GetSetSearch_Ljava_lang_String_Handler")]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
			set {
				// A new Java string is made for each set, and the finally below deletes its local
				// reference whether or not setSearch throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSearch.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_startUtt;
#pragma warning disable 0169
		static Delegate GetStartUttHandler ()
		{
			if (cb_startUtt == null)
				cb_startUtt = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StartUtt);
			return cb_startUtt;
		}

		/// <summary>
		/// The path for Java's startUtt callback: finds the managed peer for native__this and runs
		/// the virtual StartUtt.
		/// </summary>
		static void n_StartUtt (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.Decoder __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartUtt ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='Decoder']/method[@name='startUtt' and count(parameter)=0]"
		[Register ("startUtt", "()V", "GetStartUttHandler")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public virtual unsafe void StartUtt ()
		{
			// A no-argument void call, like EndUtt. The wrapper tracks no utterance state itself,
			// so calling StartUtt twice, or EndUtt first, is passed to Java as is.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("startUtt.()V", this, null);
		}

	}
}
