using System;
using Android.Runtime;
using Java.Interop;

namespace Calmemex.Webrtc {

	// Metadata.xml XPath interface reference: path="/api/package[@name='calmemex.webrtc']/interface[@name='CameraSession']"
	[Register ("calmemex/webrtc/CameraSession", "", "Calmemex.Webrtc.ICameraSessionInvoker")]
	public interface ICameraSession : IJavaObject, IDisposable, IJavaPeerable {
	}
}
