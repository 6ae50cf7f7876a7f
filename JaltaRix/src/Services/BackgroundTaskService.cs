/*
 * Exposes BackgroundTaskHelper through IBackgroundTaskService as instance methods, and each method
 * forwards its delegate and token unchanged. The void methods start the work and return at once.
 * The Task methods hand back the helper's task, so awaiting them sees the same completion and
 * exceptions.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JaltaRix.Services.Interfaces;

namespace JaltaRix.Services {
  public class BackgroundTaskService : IBackgroundTaskService {
    public void Run(Action task, CancellationToken cancellationToken = default) {
      // Returns before the work has run; a failure surfaces through the helper's async void method
      // and cannot be observed by the caller.
      BackgroundTaskHelper.Run(task, cancellationToken);
    }

    public void Run(Func<Task> task, CancellationToken cancellationToken = default) {
      BackgroundTaskHelper.Run(task, cancellationToken);
    }

    public void TryRun(Action task, CancellationToken cancellationToken = default) {
      BackgroundTaskHelper.TryRun(task, cancellationToken);
    }

    public void TryRun(Func<Task> task, CancellationToken cancellationToken = default) {
      BackgroundTaskHelper.TryRun(task, cancellationToken);
    }

    public Task RunAsync(Action task, CancellationToken cancellationToken = default) {
      return BackgroundTaskHelper.RunAsync(task, cancellationToken);
    }

    public Task RunAsync(Func<Task> task, CancellationToken cancellationToken = default) {
      return BackgroundTaskHelper.RunAsync(task, cancellationToken);
    }

    public Task TryRunAsync(Action task, CancellationToken cancellationToken = default) {
      // Awaiting this never throws from the work, because the helper reports the exception and
      // swallows it.
      return BackgroundTaskHelper.TryRunAsync(task, cancellationToken);
    }

    public Task TryRunAsync(Func<Task> task, CancellationToken cancellationToken = default) {
      return BackgroundTaskHelper.TryRunAsync(task, cancellationToken);
    }
  }
}
