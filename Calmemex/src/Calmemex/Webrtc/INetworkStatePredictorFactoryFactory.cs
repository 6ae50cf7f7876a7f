/*
 * Binds a Java interface with one method, createNativeNetworkStatePredictorFactory, which takes no
 * arguments and returns a Java long through signature ()J, received in C# as long.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/NetworkStatePredictorFactoryFactory", "", "Calmemex.Webrtc.INetworkStatePredictorFactoryFactoryInvoker")]
    public interface INetworkStatePredictorFactoryFactory : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("createNativeNetworkStatePredictorFactory", "()J", "GetCreateNativeNetworkStatePredictorFactoryHandler:Calmemex.Webrtc.INetworkStatePredictorFactoryFactoryInvoker, LorlaRio.Android")]
		long CreateNativeNetworkStatePredictorFactory ();
	}
}
