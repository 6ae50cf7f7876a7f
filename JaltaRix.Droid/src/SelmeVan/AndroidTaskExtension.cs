/*
 * Adapts an Android Gms task to a .NET Task. A TaskCompletionSource is handed to a
 * TaskCompleteListener registered on the Gms task, and the returned Task finishes when that
 * listener completes the source.
 */
using System.Threading.Tasks;
using Android.Gms.Tasks;
using Java.Lang;

namespace JaltaRix.Droid.SelmeVan
{
    public static class AndroidTaskExtension
    {
        public static Task<Java.Lang.Object> ToAwaitableTask(this Android.Gms.Tasks.Task task)
        {
            TaskCompletionSource<Java.Lang.Object> taskCompletionSource = new TaskCompletionSource<Java.Lang.Object>();
            TaskCompleteListener continuation = new TaskCompleteListener(taskCompletionSource);
            task.AddOnCompleteListener(continuation);

            return taskCompletionSource.Task;
        }
    }
}
