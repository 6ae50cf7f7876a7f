/*
 * Has the same shape as the EglBase10 context binding, but here RawContext returns the
 * android.opengl EGLContext type, as the getter's JNI signature shows.
 */
using Android.Runtime;
using System;
using Android.Opengl;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/EglBase14$Context", "", "Calmemex.Webrtc.IEglBase14ContextInvoker")]
    public interface IEglBase14Context : IEglBaseContext, IJavaObject, IDisposable, IJavaPeerable
	{
		EGLContext RawContext {
			[Register ("getRawContext", "()Landroid/opengl/EGLContext;", "GetGetRawContextHandler:Calmemex.Webrtc.IEglBase14ContextInvoker, LorlaRio.Android")]
			get;
		}

	}
}
