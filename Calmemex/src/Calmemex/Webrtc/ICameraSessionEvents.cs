/*
 * Managed binding for a Java listener of camera session events. Each C# method is paired through
 * Register with a Java method name, a JNI signature and a connector that names a handler on the
 * invoker type, so a managed implementation can receive the Java calls.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    /// <summary>
    /// The third argument names the invoker type that wraps a Java object implementing this
    /// interface when that object reaches managed code.
    /// </summary>
    [Register("calmemex/webrtc/CameraSession$Events", "", "Calmemex.Webrtc.ICameraSessionEventsInvoker")]
	public interface ICameraSessionEvents : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("onCameraClosed", "(Ltvi/webrtc/CameraSession;)V", "GetOnCameraClosed_Ltvi_webrtc_CameraSession_Handler:Calmemex.Webrtc.ICameraSessionEventsInvoker, LorlaRio.Android")]
		void OnCameraClosed (ICameraSession p0);
		
		[Register ("onCameraDisconnected", "(Ltvi/webrtc/CameraSession;)V", "GetOnCameraDisconnected_Ltvi_webrtc_CameraSession_Handler:Calmemex.Webrtc.ICameraSessionEventsInvoker, LorlaRio.Android")]
		void OnCameraDisconnected (ICameraSession p0);
		
		[Register ("onCameraError", "(Ltvi/webrtc/CameraSession;Ljava/lang/String;)V", "GetOnCameraError_Ltvi_webrtc_CameraSession_Ljava_lang_String_Handler:Calmemex.Webrtc.ICameraSessionEventsInvoker, LorlaRio.Android")]
		void OnCameraError (ICameraSession p0, string p1);
		
		/// <summary>
		/// Its signature ()V passes no session argument, unlike the other four callbacks.
		/// </summary>
		[Register ("onCameraOpening", "()V", "GetOnCameraOpeningHandler:Calmemex.Webrtc.ICameraSessionEventsInvoker, LorlaRio.Android")]
		void OnCameraOpening ();
		
		[Register ("onFrameCaptured", "(Ltvi/webrtc/CameraSession;Ltvi/webrtc/VideoFrame;)V", "GetOnFrameCaptured_Ltvi_webrtc_CameraSession_Ltvi_webrtc_VideoFrame_Handler:Calmemex.Webrtc.ICameraSessionEventsInvoker, LorlaRio.Android")]
		void OnFrameCaptured (ICameraSession p0, VideoFrame p1);
	}
}
