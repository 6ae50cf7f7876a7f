/*
 * Binds a Java EGL wrapper whose members cover the context accessor, window or offscreen pbuffer
 * surface creation, making a context current or detaching it, buffer swaps, surface size queries
 * and release. Properties carry their Register on the getter, so a Java getter such as
 * getEglBaseContext or hasSurface maps to a C# property rather than a method.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/EglBase", "", "Calmemex.Webrtc.IEglBaseInvoker")]
    public interface IEglBase : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// Returns the base context interface type, which the EglBase10 and EglBase14 context
		/// interfaces extend with a raw context accessor.
		/// </summary>
		IEglBaseContext EglBaseContext {
			[Register ("getEglBaseContext", "()Ltvi/webrtc/EglBase$Context;", "GetGetEglBaseContextHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
			get;
		}
		
		bool HasSurface {
			[Register ("hasSurface", "()Z", "GetHasSurfaceHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
			get;
		}
		
		[Register ("createDummyPbufferSurface", "()V", "GetCreateDummyPbufferSurfaceHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void CreateDummyPbufferSurface ();
		
		/// <summary>
		/// Signature (II)V takes two Java ints and returns void, and the names p0 and p1 do not say
		/// which value is the width and which is the height.
		/// </summary>
		[Register ("createPbufferSurface", "(II)V", "GetCreatePbufferSurface_IIHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void CreatePbufferSurface (int p0, int p1);
		
		/// <summary>
		/// The two CreateSurface overloads share the Java name createSurface and differ only in
		/// their JNI signatures, one taking a SurfaceTexture and the other a Surface.
		/// </summary>
		[Register ("createSurface", "(Landroid/graphics/SurfaceTexture;)V", "GetCreateSurface_Landroid_graphics_SurfaceTexture_Handler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void CreateSurface (global::Android.Graphics.SurfaceTexture p0);
		
		[Register ("createSurface", "(Landroid/view/Surface;)V", "GetCreateSurface_Landroid_view_Surface_Handler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void CreateSurface (global::Android.Views.Surface p0);
		
		[Register ("detachCurrent", "()V", "GetDetachCurrentHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void DetachCurrent ();
		
		[Register ("makeCurrent", "()V", "GetMakeCurrentHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void MakeCurrent ();

		[Register ("release", "()V", "GetReleaseHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void Release ();
		
		[Register ("releaseSurface", "()V", "GetReleaseSurfaceHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void ReleaseSurface ();
		
		[Register ("surfaceHeight", "()I", "GetSurfaceHeightHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		int SurfaceHeight ();
		
		[Register ("surfaceWidth", "()I", "GetSurfaceWidthHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		int SurfaceWidth ();
		
		[Register ("swapBuffers", "()V", "GetSwapBuffersHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void SwapBuffers ();

		/// <summary>
		/// This overload of SwapBuffers takes one Java long with signature (J)V, while the
		/// parameterless one uses ()V.
		/// </summary>
		[Register ("swapBuffers", "(J)V", "GetSwapBuffers_JHandler:Calmemex.Webrtc.IEglBaseInvoker, LorlaRio.Android")]
		void SwapBuffers (long p0);
	}
}
