/*
 * Binds a Java interface that exposes one read-only long property, registered on its getter
 * getNativeFrameDecryptor with signature ()J.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/FrameDecryptor", "", "Calmemex.Webrtc.IFrameDecryptorInvoker")]
    public interface IFrameDecryptor : IJavaObject, IDisposable, IJavaPeerable
	{
		long NativeFrameDecryptor {
			[Register ("getNativeFrameDecryptor", "()J", "GetGetNativeFrameDecryptorHandler:Calmemex.Webrtc.IFrameDecryptorInvoker, LorlaRio.Android")]
			get;
		}

	}
}
