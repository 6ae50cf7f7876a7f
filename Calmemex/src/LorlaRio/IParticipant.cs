using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/interface[@name='Participant']"
	[Register ("com/twilio/video/Participant", "", "LorlaRio.IParticipantInvoker")]
	public interface IParticipant : IJavaObject, IDisposable, IJavaPeerable {
	}
}
