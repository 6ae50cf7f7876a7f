using System;
using Android.Runtime;
using Java.Interop;

namespace Calmemex.Webrtc {

	// Metadata.xml XPath interface reference: path="/api/package[@name='calmemex.webrtc']/interface[@name='VideoCapturer']"
	[Register ("calmemex/webrtc/VideoCapturer", "", "Calmemex.Webrtc.IVideoCapturerInvoker")]
	public interface IVideoCapturer : IJavaObject, IDisposable, IJavaPeerable {
	}
}
