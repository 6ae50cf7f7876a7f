/*
 * Maps a Java listener that receives lists of statistics reports.
 */
using Android.Runtime;

namespace LorlaRio {

	[Register ("com/twilio/video/StatsListener", "", "LorlaRio.IStatsListenerInvoker")]
	public interface IStatsListener : global::Android.Runtime.IJavaObject {

		/// <summary>
		/// The Java List argument is exposed to managed code as IList&lt;StatsReport&gt;.
		/// </summary>
		[Register ("onStats", "(Ljava/util/List;)V", "GetOnStats_Ljava_util_List_Handler:LorlaRio.IStatsListenerInvoker, LorlaRio.Android")]
		void OnStats (global::System.Collections.Generic.IList<global::LorlaRio.StatsReport> statsReports);

	}
}
