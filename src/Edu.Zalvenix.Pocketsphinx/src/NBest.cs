/*
 * Wraps the Java NBest class, exposing its text as Hypstr and its integer score as Score. Each
 * property getter calls the matching Java getter through the shared member table. A static handler
 * for each getter, with a lazily made and cached delegate, lets Java reach a managed override.
 * Instances are built from Java handles through the protected handle constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NBest']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/NBest", DoNotGenerateAcw=true)]
	public partial class NBest : global::Java.Lang.Object {
		/// <summary>
		/// Shared lookup table for edu/zalvenix/pocketsphinx/NBest; both getters below go through
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/NBest", typeof (NBest));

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
		/// Wraps an NBest handle already made on the Java side; transfer says whether this peer
		/// owns that handle.
		/// </summary>
		protected NBest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_getHypstr;
#pragma warning disable 0169
		/// <summary>
		/// Made once and cached. The Register attribute on the Hypstr getter names this method so
		/// that the runtime can fetch the delegate.
		/// </summary>
		static Delegate GetGetHypstrHandler ()
		{
			if (cb_getHypstr == null)
				cb_getHypstr = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHypstr);
			return cb_getHypstr;
		}

		static IntPtr n_GetHypstr (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NBest __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NBest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed Hypstr back into a new Java string for the calling Java code.
			return JNIEnv.NewString (__this.Hypstr);
		}
#pragma warning restore 0169

		public virtual unsafe string Hypstr {
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NBest']/method[@name='getHypstr' and count(parameter)=0]"
			[Register ("getHypstr", "()Ljava/lang/String;", "GetGetHypstrHandler")]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getHypstr.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getScore;
#pragma warning disable 0169
		/// <summary>
		/// The same lazy caching for the getScore callback, whose delegate type takes only the
		/// environment and this and returns an int.
		/// </summary>
		static Delegate GetGetScoreHandler ()
		{
			if (cb_getScore == null)
				cb_getScore = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetScore);
			return cb_getScore;
		}

		static int n_GetScore (IntPtr jnienv, IntPtr native__this)
		{
			global::Edu.Zalvenix.Pocketsphinx.NBest __this = global::Java.Lang.Object.GetObject<global::Edu.Zalvenix.Pocketsphinx.NBest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// An int needs no conversion across JNI, so the managed score goes back to Java as is.
			return __this.Score;
		}
#pragma warning restore 0169

		public virtual unsafe int Score {
			// Metadata.xml XPath method reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NBest']/method[@name='getScore' and count(parameter)=0]"
			[Register ("getScore", "()I", "GetGetScoreHandler")]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
			get {
				// Returns Java's getScore value unchanged; any range or sign it has comes from the
				// Java side.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getScore.()I", this, null);
			}
		}

	}
}
