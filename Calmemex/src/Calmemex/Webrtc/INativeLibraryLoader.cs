/*
 * Binds a Java loader with one method, load, which takes a Java string and returns a boolean, per
 * signature (Ljava/lang/String;)Z.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/NativeLibraryLoader", "", "Calmemex.Webrtc.INativeLibraryLoaderInvoker")]
    public interface INativeLibraryLoader : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("load", "(Ljava/lang/String;)Z", "GetLoad_Ljava_lang_String_Handler:Calmemex.Webrtc.INativeLibraryLoaderInvoker, LorlaRio.Android")]
		bool Load (string p0);
	}
}
