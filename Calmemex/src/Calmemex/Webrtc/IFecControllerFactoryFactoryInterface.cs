/*
 * Binds a Java interface whose single method, createNative, takes no arguments and returns a Java
 * long through signature ()J, which C# receives as a 64-bit long.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/FecControllerFactoryFactoryInterface", "", "Calmemex.Webrtc.IFecControllerFactoryFactoryInterfaceInvoker")]
    public interface IFecControllerFactoryFactoryInterface : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("createNative", "()J", "GetCreateNativeHandler:Calmemex.Webrtc.IFecControllerFactoryFactoryInterfaceInvoker, LorlaRio.Android")]
		long CreateNative ();
	}
}
