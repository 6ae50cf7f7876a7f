using System;
using Android.Runtime;
using Java.Interop;

namespace Calmemex.Webrtc {

	// Metadata.xml XPath interface reference: path="/api/package[@name='calmemex.webrtc']/interface[@name='VideoSink']"
	[Register ("calmemex/webrtc/VideoSink", "", "Calmemex.Webrtc.IVideoSinkInvoker")]
	public interface IVideoSink : IJavaObject, IDisposable, IJavaPeerable {
	}
}
