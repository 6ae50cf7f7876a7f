// Stand-in for the OkHttp binding (Square.OkHttp3): the Call interface. No registry here serves it.
using Android.Runtime;

namespace Square.OkHttp3
{
    [Register("okhttp3/Call", "", "Square.OkHttp3.ICallInvoker")]
    public interface ICall : IJavaObject
    {
    }
}
