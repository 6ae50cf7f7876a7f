/*
 * Runs a delegate on the thread pool through Task.Run in two forms: Run and TryRun return nothing
 * to the caller, while RunAsync and TryRunAsync return a task that can be awaited. The Try
 * variants catch every exception from the work and pass it to RaygunHelper.SendInBackground, while
 * the others let it escape. Each method has overloads for an Action and a Func<Task>.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JaltaRix.Services {
  public static class BackgroundTaskHelper {
    // `async void` methods are not awaitable, so we cannot be sure if they finished execution.
    // Unhandled exceptions will also crash the app, so to be safe we have to consume & report them.

    public static async void Run(Action task, CancellationToken cancellationToken = default) {
      // The token is only checked before the work is scheduled and is not passed to the delegate,
      // so work that is already running is not stopped.
      await Task.Run(task, cancellationToken);
    }

    public static async void Run(Func<Task> task, CancellationToken cancellationToken = default) {
      // Task.Run unwraps the returned task, so the await waits for the whole async delegate and
      // not just its first await.
      await Task.Run(task, cancellationToken);
    }

    public static async void TryRun(Action task, CancellationToken cancellationToken = default) {
      try {
        // If the token is already cancelled, Task.Run gives a cancelled task, and the resulting
        // TaskCanceledException is caught and reported like any other failure.
        await Task.Run(task, cancellationToken);
      } catch (Exception ex) {
        RaygunHelper.SendInBackground(ex);
      }
    }

    public static async void TryRun(Func<Task> task, CancellationToken cancellationToken = default) {
      try {
        await Task.Run(task, cancellationToken);
      } catch (Exception ex) {
        RaygunHelper.SendInBackground(ex);
      }
    }

    public static async Task RunAsync(Action task, CancellationToken cancellationToken = default) {
      // Awaitable counterpart of Run; exceptions reach the caller through the returned task.
      await Task.Run(task, cancellationToken);
    }

    public static async Task RunAsync(Func<Task> task, CancellationToken cancellationToken = default) {
      await Task.Run(task, cancellationToken);
    }

    public static async Task TryRunAsync(Action task, CancellationToken cancellationToken = default) {
      try {
        // The returned task completes normally even when the work fails, because every exception
        // is caught here.
        await Task.Run(task, cancellationToken);
      } catch (Exception ex) {
        RaygunHelper.SendInBackground(ex);
      }
    }

    public static async Task TryRunAsync(Func<Task> task, CancellationToken cancellationToken = default) {
      try {
        await Task.Run(task, cancellationToken);
      } catch (Exception ex) {
        RaygunHelper.SendInBackground(ex);
      }
    }
  }
}
