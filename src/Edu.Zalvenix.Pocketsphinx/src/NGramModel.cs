/*
 * Binds the Java class edu/zalvenix/pocketsphinx/NGramModel but exposes none of its methods. It
 * only gives the runtime a managed type for such Java objects, so a reference from Java can be
 * held and passed back. The member table, class handle and threshold properties follow the same
 * pattern as NBestList.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='NGramModel']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/NGramModel", DoNotGenerateAcw=true)]
	public partial class NGramModel : global::Java.Lang.Object {
		/// <summary>
		/// Keyed by the JNI class name; through JniPeerMembers, the base class uses it to find this
		/// Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/NGramModel", typeof (NGramModel));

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
		/// Used when a Java reference is wrapped as an NGramModel; transfer decides who owns that
		/// reference afterwards.
		/// </summary>
		protected NGramModel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
