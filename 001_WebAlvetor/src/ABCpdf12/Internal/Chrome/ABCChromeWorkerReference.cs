using System;
using System.Threading;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
	/// <summary>
    /// This class holds a reference to an ABCChromeWorker.  During the
    /// construction it increments the reference count of the given 
    /// ABCChromeWorker instance.  It is designed to be used with a 
    /// using() block.
    /// </summary>
    /// <remarks>It is necessary when we shut down an ABCChromeWorker that we
    /// don't have any other session pointing at it, so we can't just destroy
    /// the ABCChromeWorker arbitrarily.  We check that the count is 0 before 
    /// we destory it.
    /// </remarks>
	internal sealed class ABCChromeWorkerReference:IDisposable
	{
        /// <summary>
        /// Raises the worker's RefCount under the worker lock, so Shutdown(false) will not stop the
        /// worker while this reference is held.
        /// </summary>
        public ABCChromeWorkerReference(ABCChromeWorker chromeWorker) 
        {
            Worker = chromeWorker;
            lock (Worker)
            {
                Worker.RefCount++;
            }
        }

        public ABCChromeWorker Worker { get; private set; }

        ~ABCChromeWorkerReference()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        void Dispose(bool disposing)
        {
            if (Worker != null)
            {
                lock (Worker)
                {
                    // The idle time stamp is set only when the last holder releases, before the
                    // count falls to zero.
                    if (Worker.RefCount <= 1)
                    {
                        // #REQ3982 - REQ#7 - We need a high resolution timestamp to compare when we're purging the pool...
                        Worker.AccessTime = System.Diagnostics.Stopwatch.GetTimestamp();
                        System.Threading.Thread.MemoryBarrier();
                    }
                    Worker.RefCount--;
                }

                // Clearing Worker makes a second Dispose do nothing, so the count is never lowered
                // twice.
                Worker = null;
            }
            System.GC.KeepAlive(this);
        }

    }
}
