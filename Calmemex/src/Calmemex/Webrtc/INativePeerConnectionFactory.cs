/*
 * Binds a Java interface with one method, createNativePeerConnection, which takes no arguments and
 * whose ()J signature returns a Java long surfaced in C# as long.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/NativePeerConnectionFactory", "", "Calmemex.Webrtc.INativePeerConnectionFactoryInvoker")]
    public interface INativePeerConnectionFactory : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("createNativePeerConnection", "()J", "GetCreateNativePeerConnectionHandler:Calmemex.Webrtc.INativePeerConnectionFactoryInvoker, LorlaRio.Android")]
		long CreateNativePeerConnection ();
	}
}
