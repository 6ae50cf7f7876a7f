/*
 * Binds a Java log sink with one callback, onLogMessage. Its JNI signature fixes the argument
 * order as a string, then a Logging.Severity value, then a second string.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/Loggable", "", "Calmemex.Webrtc.ILoggableInvoker")]
    public interface ILoggable : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("onLogMessage", "(Ljava/lang/String;Ltvi/webrtc/Logging$Severity;Ljava/lang/String;)V", "GetOnLogMessage_Ljava_lang_String_Ltvi_webrtc_Logging_Severity_Ljava_lang_String_Handler:Calmemex.Webrtc.ILoggableInvoker, LorlaRio.Android")]
		void OnLogMessage (string p0, Logging.Severity p1, string p2);
	}
}
