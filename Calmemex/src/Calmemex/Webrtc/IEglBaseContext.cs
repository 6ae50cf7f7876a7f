using System;
using Android.Runtime;
using Java.Interop;

namespace Calmemex.Webrtc {

	// Metadata.xml XPath interface reference: path="/api/package[@name='calmemex.webrtc']/interface[@name='EglBase$Context']"
	[Register ("calmemex/webrtc/EglBase$Context", "", "Calmemex.Webrtc.IEglBaseContextInvoker")]
	public interface IEglBaseContext : IJavaObject, IDisposable, IJavaPeerable {
	}
}
