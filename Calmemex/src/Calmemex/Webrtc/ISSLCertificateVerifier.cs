/*
 * Binds a Java verifier whose verify method takes a Java byte array, mapped to byte[], and returns
 * a boolean, per signature ([B)Z.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/SSLCertificateVerifier", "", "Calmemex.Webrtc.ISSLCertificateVerifierInvoker")]
    public interface ISSLCertificateVerifier : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("verify", "([B)Z", "GetVerify_arrayBHandler:Calmemex.Webrtc.ISSLCertificateVerifierInvoker, LorlaRio.Android")]
		bool Verify (byte[] p0);
	}
}
