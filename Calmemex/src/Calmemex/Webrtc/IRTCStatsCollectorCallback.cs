/*
 * Binds a Java callback with one method, onStatsDelivered, which receives an RTCStatsReport and
 * returns void, as its JNI signature shows.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/RTCStatsCollectorCallback", "", "Calmemex.Webrtc.IRTCStatsCollectorCallbackInvoker")]
    public interface IRTCStatsCollectorCallback : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("onStatsDelivered", "(Ltvi/webrtc/RTCStatsReport;)V", "GetOnStatsDelivered_Ltvi_webrtc_RTCStatsReport_Handler:Calmemex.Webrtc.IRTCStatsCollectorCallbackInvoker, LorlaRio.Android")]
		void OnStatsDelivered (RTCStatsReport p0);
	}
}
