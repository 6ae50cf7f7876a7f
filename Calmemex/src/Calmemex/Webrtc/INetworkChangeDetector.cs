/*
 * Binds a Java network change detector that exposes the active network list and the current
 * connection type as read-only properties, along with a destroy call and a support check.
 */
using Android.Runtime;
using System;
using Java.Interop;
using System.Collections.Generic;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/NetworkChangeDetector", "", "Calmemex.Webrtc.INetworkChangeDetectorInvoker")]
    public interface INetworkChangeDetector : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// The JNI signature returns an untyped java.util.List, which the binding presents as a
		/// generic IList of NetworkChangeDetectorNetworkInformation.
		/// </summary>
		IList<NetworkChangeDetectorNetworkInformation> ActiveNetworkList {
			[Register ("getActiveNetworkList", "()Ljava/util/List;", "GetGetActiveNetworkListHandler:Calmemex.Webrtc.INetworkChangeDetectorInvoker, LorlaRio.Android")]
			get;
		}
		
		NetworkChangeDetectorConnectionType CurrentConnectionType {
			[Register ("getCurrentConnectionType", "()Ltvi/webrtc/NetworkChangeDetector$ConnectionType;", "GetGetCurrentConnectionTypeHandler:Calmemex.Webrtc.INetworkChangeDetectorInvoker, LorlaRio.Android")]
			get;
		}
		
		[Register ("destroy", "()V", "GetDestroyHandler:Calmemex.Webrtc.INetworkChangeDetectorInvoker, LorlaRio.Android")]
		void Destroy ();
		
		/// <summary>
		/// This is declared as a method with signature ()Z rather than as a property, so callers
		/// invoke it as SupportNetworkCallback().
		/// </summary>
		[Register ("supportNetworkCallback", "()Z", "GetSupportNetworkCallbackHandler:Calmemex.Webrtc.INetworkChangeDetectorInvoker, LorlaRio.Android")]
		bool SupportNetworkCallback ();
	}
}
