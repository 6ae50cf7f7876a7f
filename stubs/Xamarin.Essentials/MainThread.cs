// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>The UI thread, reached through Xamarin.Forms' Device (whose platform services the phone host
    /// sets). Work asked for on the UI thread from the UI thread runs at once.</summary>
    public static class MainThread
    {
        public static bool IsMainThread => !Device.IsInvokeRequired;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                Device.BeginInvokeOnMainThread(action);
            }
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return IsMainThread ? funcTask() : Device.InvokeOnMainThreadAsync(funcTask);
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            if (!IsMainThread)
            {
                return Device.InvokeOnMainThreadAsync(func);
            }

            try
            {
                return Task.FromResult(func());
            }
            catch (Exception ex)
            {
                return Task.FromException<T>(ex);
            }
        }
    }
}
