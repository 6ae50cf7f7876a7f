// Stands in for the FM.LiveSwitch SDK, which no registry here serves.
// The SDK's promise type as the app uses it: Then(...) and Fail(...) chain callbacks that run once the
// future is resolved or rejected (at once if it already is). Promise<T> is the side that settles it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace FM.LiveSwitch
{
    public class Future<T>
    {
        private readonly object _gate = new object();
        private readonly List<Action<T>> _onResolved = new List<Action<T>>();
        private readonly List<Action<Exception>> _onRejected = new List<Action<Exception>>();
        private readonly ManualResetEventSlim _settled = new ManualResetEventSlim(false);
        private bool _isResolved;
        private T _result;
        private Exception _exception;

        public Future<T> Then(Action<T> resolveCallback)
        {
            lock (_gate)
            {
                if (!_settled.IsSet)
                {
                    _onResolved.Add(resolveCallback);
                    return this;
                }
            }
            if (_isResolved)
                resolveCallback(_result);
            return this;
        }

        public Future<T> Fail(Action<Exception> rejectCallback)
        {
            lock (_gate)
            {
                if (!_settled.IsSet)
                {
                    _onRejected.Add(rejectCallback);
                    return this;
                }
            }
            if (!_isResolved)
                rejectCallback(_exception);
            return this;
        }

        /// <summary>Blocks until the future is settled; gives the result, or throws the rejection.</summary>
        public T WaitForResult()
        {
            _settled.Wait();
            if (!_isResolved)
                throw _exception;
            return _result;
        }

        protected void Settle(bool resolved, T result, Exception exception)
        {
            Action<T>[] onResolved;
            Action<Exception>[] onRejected;
            lock (_gate)
            {
                if (_settled.IsSet)
                    throw new InvalidOperationException("The future is already settled.");
                _isResolved = resolved;
                _result = result;
                _exception = exception;
                _settled.Set();
                onResolved = _onResolved.ToArray();
                onRejected = _onRejected.ToArray();
                _onResolved.Clear();
                _onRejected.Clear();
            }
            if (resolved)
                foreach (Action<T> callback in onResolved)
                    callback(result);
            else
                foreach (Action<Exception> callback in onRejected)
                    callback(exception);
        }
    }

    public class Promise<T> : Future<T>
    {
        public void Resolve(T result) => Settle(true, result, null);

        public void Reject(Exception exception) => Settle(false, default(T), exception);
    }
}
