/*
 * Binds a generic Java predicate. JavaTypeParameters records the Java type parameter T, but C#
 * sees no type argument, so Test takes any Java.Lang.Object and returns a bool.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/Predicate", "", "Calmemex.Webrtc.IPredicateInvoker")]
    [global::Java.Interop.JavaTypeParameters(new [] { "T" })]
    public interface IPredicate : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("test", "(Ljava/lang/Object;)Z", "GetTest_Ljava_lang_Object_Handler:Calmemex.Webrtc.IPredicateInvoker, LorlaRio.Android")]
		bool Test (Java.Lang.Object p0);
	}
}
