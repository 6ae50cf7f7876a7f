using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/interface[@name='AudioTrackPublication']"
	[Register ("com/twilio/video/AudioTrackPublication", "", "LorlaRio.IAudioTrackPublicationInvoker")]
	public interface IAudioTrackPublication : IJavaObject, IDisposable, IJavaPeerable {
	}
}
