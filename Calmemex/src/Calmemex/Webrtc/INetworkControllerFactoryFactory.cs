/*
 * Binds a Java interface with one method, createNativeNetworkControllerFactory, which takes no
 * arguments and returns a Java long through signature ()J.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/NetworkControllerFactoryFactory", "", "Calmemex.Webrtc.INetworkControllerFactoryFactoryInvoker")]
    public interface INetworkControllerFactoryFactory : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("createNativeNetworkControllerFactory", "()J", "GetCreateNativeNetworkControllerFactoryHandler:Calmemex.Webrtc.INetworkControllerFactoryFactoryInvoker, LorlaRio.Android")]
		long CreateNativeNetworkControllerFactory ();
	}
}
