/*
 * Binds a Java interface that exposes one read-only long property, registered on its getter
 * getNativeFrameEncryptor with signature ()J.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/FrameEncryptor", "", "Calmemex.Webrtc.IFrameEncryptorInvoker")]
    public interface IFrameEncryptor : IJavaObject, IDisposable, IJavaPeerable
	{
		long NativeFrameEncryptor {
			[Register ("getNativeFrameEncryptor", "()J", "GetGetNativeFrameEncryptorHandler:Calmemex.Webrtc.IFrameEncryptorInvoker, LorlaRio.Android")]
			get;
		}

	}
}
