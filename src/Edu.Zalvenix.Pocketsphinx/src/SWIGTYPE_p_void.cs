/*
 * Gives Java objects of class edu/zalvenix/pocketsphinx/SWIGTYPE_p_void a managed type, so they
 * can be held and handed back to Java; no method of that class is bound here. The member table,
 * class handle and threshold properties follow the same scheme as the other bindings in this
 * package.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='SWIGTYPE_p_void']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/SWIGTYPE_p_void", DoNotGenerateAcw=true)]
	public partial class SWIGTYPE_p_void : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/SWIGTYPE_p_void", typeof (SWIGTYPE_p_void));

		/// <summary>
		/// Returns this class's JNI handle from the member table, hiding the base class's handle.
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
		/// Wraps an existing Java reference; transfer says whether the wrapper takes over its
		/// ownership or leaves it.
		/// </summary>
		protected SWIGTYPE_p_void (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
