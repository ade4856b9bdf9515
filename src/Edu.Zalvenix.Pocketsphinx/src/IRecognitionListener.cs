using System;
using Android.Runtime;
using Java.Interop;

namespace Edu.Zalvenix.Pocketsphinx
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='edu.zalvenix.pocketsphinx']/interface[@name='RecognitionListener']"
	// None of the listener's callbacks is called by the app (it never adds a listener), so none is
	// bound here.
	[Register ("edu/zalvenix/pocketsphinx/RecognitionListener", "", "")]
	public partial interface IRecognitionListener : IJavaObject {
	}

	[global::Android.Runtime.Register ("mono/edu/zalvenix/pocketsphinx/RecognitionListenerImplementor")]
	internal sealed partial class IRecognitionListenerImplementor : global::Java.Lang.Object, IRecognitionListener {

		object sender;

		/// <summary>
		/// The listener made for an event-style subscription on the sender; it is its own Java
		/// object, as a Java callable wrapper would be.
		/// </summary>
		public IRecognitionListenerImplementor (object sender)
			: base ()
		{
			this.sender = sender;
		}
	}
}
