// Stand-in for Mono.Android's Android.Util.Log (the device log). No registry here serves Mono.Android; messages go to
// the .NET trace listeners.
using System.Diagnostics;
using Android.Runtime;

namespace Android.Util
{
    [Register("android/util/Log", DoNotGenerateAcw = true)]
    public sealed class Log : Java.Lang.Object
    {
        public static int Debug(string tag, string msg)
        {
            string line = "D/" + tag + ": " + msg;
            Trace.WriteLine(line);
            return line.Length;
        }
    }
}
