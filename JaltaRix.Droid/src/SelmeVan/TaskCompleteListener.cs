using System.Threading.Tasks;
using Android.Gms.Tasks;

namespace JaltaRix.Droid.SelmeVan
{
    /// <summary>
    /// Completes the source AndroidTaskExtension.ToAwaitableTask hands it when the Play services
    /// Task finishes: with the task's result when it succeeded, else with its exception.
    /// </summary>
    public class TaskCompleteListener : Java.Lang.Object, IOnCompleteListener
    {
        private readonly TaskCompletionSource<Java.Lang.Object> _taskCompletionSource;

        public TaskCompleteListener(TaskCompletionSource<Java.Lang.Object> taskCompletionSource)
        {
            _taskCompletionSource = taskCompletionSource;
        }

        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            if (task.IsSuccessful)
            {
                _taskCompletionSource.TrySetResult(task.Result);
            }
            else
            {
                _taskCompletionSource.TrySetException(task.Exception);
            }
        }
    }
}
