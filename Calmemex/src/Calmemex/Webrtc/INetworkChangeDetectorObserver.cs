/*
 * Binds the Java observer that a network change detector reports to. Changes in connection type,
 * networks connecting or disconnecting, and network preference updates each arrive as a separate
 * callback.
 */
using Android.Runtime;
using System;
using Java.Interop;
using System.Collections.Generic;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/NetworkChangeDetector$Observer", "", "Calmemex.Webrtc.INetworkChangeDetectorObserverInvoker")]
    public interface INetworkChangeDetectorObserver : IJavaObject, IDisposable, IJavaPeerable
	{
		
		[Register ("onConnectionTypeChanged", "(Ltvi/webrtc/NetworkChangeDetector$ConnectionType;)V", "GetOnConnectionTypeChanged_Ltvi_webrtc_NetworkChangeDetector_ConnectionType_Handler:Calmemex.Webrtc.INetworkChangeDetectorObserverInvoker, LorlaRio.Android")]
		void OnConnectionTypeChanged (NetworkChangeDetectorConnectionType p0);
		
		[Register ("onNetworkConnect", "(Ltvi/webrtc/NetworkChangeDetector$NetworkInformation;)V", "GetOnNetworkConnect_Ltvi_webrtc_NetworkChangeDetector_NetworkInformation_Handler:Calmemex.Webrtc.INetworkChangeDetectorObserverInvoker, LorlaRio.Android")]
		void OnNetworkConnect (NetworkChangeDetectorNetworkInformation p0);
		
		/// <summary>
		/// Unlike onNetworkConnect, which receives a full network information object, this callback
		/// receives only a Java long, per signature (J)V.
		/// </summary>
		[Register ("onNetworkDisconnect", "(J)V", "GetOnNetworkDisconnect_JHandler:Calmemex.Webrtc.INetworkChangeDetectorObserverInvoker, LorlaRio.Android")]
		void OnNetworkDisconnect (long p0);
		
		/// <summary>
		/// The java.util.List in the signature becomes a generic IList of connection types,
		/// followed by a Java int.
		/// </summary>
		[Register ("onNetworkPreference", "(Ljava/util/List;I)V", "GetOnNetworkPreference_Ljava_util_List_IHandler:Calmemex.Webrtc.INetworkChangeDetectorObserverInvoker, LorlaRio.Android")]
		void OnNetworkPreference (IList<NetworkChangeDetectorConnectionType> p0, int p1);
	}
}
