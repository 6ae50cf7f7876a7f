/*
 * Extends the base EGL context binding with a RawContext property whose getter returns the
 * javax.microedition.khronos.egl EGLContext, the type from the EGL 1.0 Java API imported above.
 */
using Android.Runtime;
using System;
using Java.Interop;
using Javax.Microedition.Khronos.Egl;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/EglBase10$Context", "", "Calmemex.Webrtc.IEglBase10ContextInvoker")]
    public interface IEglBase10Context : IEglBaseContext, IJavaObject, IDisposable, IJavaPeerable
	{
		EGLContext RawContext {
			[Register ("getRawContext", "()Ljavax/microedition/khronos/egl/EGLContext;", "GetGetRawContextHandler:Calmemex.Webrtc.IEglBase10ContextInvoker, LorlaRio.Android")]
			get;
		}

	}
}
