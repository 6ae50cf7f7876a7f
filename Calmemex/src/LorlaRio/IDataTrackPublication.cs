using System;
using Android.Runtime;
using Java.Interop;

namespace LorlaRio {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.video']/interface[@name='DataTrackPublication']"
	[Register ("com/twilio/video/DataTrackPublication", "", "LorlaRio.IDataTrackPublicationInvoker")]
	public interface IDataTrackPublication : IJavaObject, IDisposable, IJavaPeerable {
	}
}
