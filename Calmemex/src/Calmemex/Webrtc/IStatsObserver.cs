/*
 * Binds a Java callback whose onComplete method receives a Java array of StatsReport objects,
 * marshalled to a C# StatsReport[] as its signature shows.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/StatsObserver", "", "Calmemex.Webrtc.IStatsObserverInvoker")]
    public interface IStatsObserver : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("onComplete", "([Ltvi/webrtc/StatsReport;)V", "GetOnComplete_arrayLtvi_webrtc_StatsReport_Handler:Calmemex.Webrtc.IStatsObserverInvoker, LorlaRio.Android")]
		void OnComplete (StatsReport[] p0);
	}
}
