/*
 * Binds the Java observer for session description work. Creating and setting each report either
 * success or failure, and both failure callbacks carry a message string.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/SdpObserver", "", "Calmemex.Webrtc.ISdpObserverInvoker")]
    public interface ISdpObserver : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("onCreateFailure", "(Ljava/lang/String;)V", "GetOnCreateFailure_Ljava_lang_String_Handler:Calmemex.Webrtc.ISdpObserverInvoker, LorlaRio.Android")]
		void OnCreateFailure (string p0);
		
		/// <summary>
		/// Only the create-success callback carries a SessionDescription, while set success has
		/// signature ()V and takes no arguments.
		/// </summary>
		[Register ("onCreateSuccess", "(Ltvi/webrtc/SessionDescription;)V", "GetOnCreateSuccess_Ltvi_webrtc_SessionDescription_Handler:Calmemex.Webrtc.ISdpObserverInvoker, LorlaRio.Android")]
		void OnCreateSuccess (SessionDescription p0);
		
		[Register ("onSetFailure", "(Ljava/lang/String;)V", "GetOnSetFailure_Ljava_lang_String_Handler:Calmemex.Webrtc.ISdpObserverInvoker, LorlaRio.Android")]
		void OnSetFailure (string p0);
		
		[Register ("onSetSuccess", "()V", "GetOnSetSuccessHandler:Calmemex.Webrtc.ISdpObserverInvoker, LorlaRio.Android")]
		void OnSetSuccess ();
	}
}
