/*
 * Holds one ABCChromeWorker for a pool user and releases that use on Dispose or finalization.
 * Releasing decrements the worker's RefCount under the pool's SyncRoot, stamps AccessTime when
 * this was the last reference, and clears the worker so a second release does nothing. The
 * constructor does not raise RefCount itself.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Internal.Chrome
{
    internal sealed class ABCChromeWorkerReference : IDisposable
    {
        private ABCChromePool m_Pool;
        private ABCChromeWorker m_Worker;

        public ABCChromeWorkerReference(ABCChromePool pool, ABCChromeWorker worker)
        {
            this.m_Pool = pool;
            this.SetWorker(worker);
        }
        public ABCChromeWorker Worker { get { return this.m_Worker; } }

        private void SetWorker(ABCChromeWorker worker)
        {
            this.m_Worker = worker;
        }

        ~ABCChromeWorkerReference()
        {
            this.SetWorker(false);
        }
        public void Dispose()
        {
            this.SetWorker(true);
            GC.SuppressFinalize(this);
        }
        private void SetWorker(bool dispose)
        {
            if (this.Worker != null)
            {
                lock (this.m_Pool.SyncRoot)
                {
                    // A RefCount of 1 or less before the decrement means this release leaves the
                    // worker with no users.
                    if (this.Worker.RefCount <= 1)
                        this.Worker.AccessTime = Stopwatch.GetTimestamp();
                    this.Worker.RefCount--;
                }
                this.SetWorker((ABCChromeWorker)null);
            }
        }
    }
}
