using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/interface[@name='VideoTrackPublication']"
	[Register ("com/twilio/video/VideoTrackPublication", "", "LorlaRio.IVideoTrackPublicationInvoker")]
	public interface IVideoTrackPublication : IJavaObject, IDisposable, IJavaPeerable {
	}
}
