/*
 * Binds a Java factory whose create method takes an observer and an Android Context and returns a
 * detector. The JNI signature maps the observer, the detector and the Context to their managed
 * binding types.
 */
using Android.Runtime;
using System;
using Android.Content;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/NetworkChangeDetectorFactory", "", "Calmemex.Webrtc.INetworkChangeDetectorFactoryInvoker")]
    public interface INetworkChangeDetectorFactory : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("create", "(Ltvi/webrtc/NetworkChangeDetector$Observer;Landroid/content/Context;)Ltvi/webrtc/NetworkChangeDetector;", "GetCreate_Ltvi_webrtc_NetworkChangeDetector_Observer_Landroid_content_Context_Handler:Calmemex.Webrtc.INetworkChangeDetectorFactoryInvoker, LorlaRio.Android")]
		INetworkChangeDetector Create (INetworkChangeDetectorObserver p0, Context p1);
	}
}
