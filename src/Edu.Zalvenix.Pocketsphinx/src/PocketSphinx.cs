/*
 * Exposes the Java class edu/zalvenix/pocketsphinx/PocketSphinx with only a construction path.
 * That path is the JNI type table, a constructor that wraps an existing handle, and a
 * parameterless constructor that creates a new Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath class reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='PocketSphinx']"
	[global::Android.Runtime.Register ("edu/zalvenix/pocketsphinx/PocketSphinx", DoNotGenerateAcw=true)]
	public partial class PocketSphinx : global::Java.Lang.Object {
		/// <summary>
		/// JNI lookup table for the class. The "()V" key used below must match the Java no-argument
		/// constructor.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("edu/zalvenix/pocketsphinx/PocketSphinx", typeof (PocketSphinx));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Binds base Java.Lang.Object calls to this class's JNI type.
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
		/// Wraps an existing Java handle without creating a Java object.
		/// </summary>
		protected PocketSphinx (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/class[@name='PocketSphinx']/constructor[@name='PocketSphinx' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("android-bind", "v13.0")]
		public unsafe PocketSphinx ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A peer that is already bound skips Java construction, so a second Java object is not
			// built.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// null is passed because the Java constructor ()V takes no arguments.
				// this.GetType() lets a managed subclass create an object of its own Java type.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				// Binds the new object before FinishCreateInstance runs the Java constructor on
				// it.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
