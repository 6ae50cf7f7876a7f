/*
 * Binds a Java interface whose only method, createNativeNetEqFactory, takes no arguments and
 * returns a Java long through signature ()J.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/NetEqFactoryFactory", "", "Calmemex.Webrtc.INetEqFactoryFactoryInvoker")]
    public interface INetEqFactoryFactory : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("createNativeNetEqFactory", "()J", "GetCreateNativeNetEqFactoryHandler:Calmemex.Webrtc.INetEqFactoryFactoryInvoker, LorlaRio.Android")]
		long CreateNativeNetEqFactory ();
	}
}
