/*
 * Declares eight ways to run work, each taking an Action or a Func<Task> and an optional
 * CancellationToken that defaults to CancellationToken.None. Run and TryRun return void, so
 * callers cannot await them. RunAsync and TryRunAsync return a Task that callers can await.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JaltaRix.Services.Interfaces
{
    public interface IBackgroundTaskService
    {
        void Run(Action task, CancellationToken cancellationToken = default);
        void Run(Func<Task> task, CancellationToken cancellationToken = default);
        void TryRun(Action task, CancellationToken cancellationToken = default);
        void TryRun(Func<Task> task, CancellationToken cancellationToken = default);
        Task RunAsync(Action task, CancellationToken cancellationToken = default);
        Task RunAsync(Func<Task> task, CancellationToken cancellationToken = default);
        Task TryRunAsync(Action task, CancellationToken cancellationToken = default);
        Task TryRunAsync(Func<Task> task, CancellationToken cancellationToken = default);
    }
}
