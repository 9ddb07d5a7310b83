/*
 * Runs queued callbacks on a fixed set of background threads that are created up front, with one
 * queue per priority level. QueueUserWorkItem adds an item under a lock and raises a pending
 * count. Each worker takes a semaphore slot, dequeues from the lowest-numbered non-empty priority,
 * runs the callback and lowers the count. The count starts at 1, so it can only reach zero after
 * WaitOne removes that extra unit, and reaching zero sets the event WaitOne waits on. Exceptions
 * from callbacks go to the UnhandledException event instead of ending the worker, and Dispose
 * stops the workers by disposing and clearing the semaphore.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Collections;

namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class ThreadPoolThrottle : IDisposable {
		struct WorkItem {
			public WaitCallback Callback;
			public Object Param;
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private int _maxThreads;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private Semaphore _semMaxThreads;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private List<System.Threading.Thread> _threads = new List<System.Threading.Thread>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private object _semaphoreLock = new Object();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private int _activeThreads = 0;
		/// <summary>
		/// Pending-work count: 1 for the waiter's share, plus one for each queued or running item.
		/// WaitOne removes the 1, and reaching 0 sets _reset.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private int _itemCount = 1;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private ManualResetEvent _reset = new ManualResetEvent(false);
		/// <summary>
		/// Keys run from 0 to maxPriority-1. The sorted order makes key 0 the first queue drained.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private SortedList<int, Queue<WorkItem>> _waitQueue = new SortedList<int, Queue<WorkItem>>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private UnhandledExceptionEventHandler _unhandledException;

		public ThreadPoolThrottle(int maxWorkerThreads, int maxPriority) {
			if (maxWorkerThreads < 1) {
				throw new ArgumentOutOfRangeException("maxWorkerThreads");
			}

			this._maxThreads = maxWorkerThreads;
			// A priority outside 0 to maxPriority-1 has no queue, so QueueUserWorkItem with it
			// throws KeyNotFoundException. A maxPriority of 0 leaves no valid priority at all.
			for (int i = 0; i < maxPriority; i++) {
				this._waitQueue.Add(i, new Queue<WorkItem>());
			}

			// The number of slots equals the number of worker threads.
			this._semMaxThreads = new Semaphore(_maxThreads, _maxThreads);
			for (int i = 0; i < _maxThreads; i++) {
				Thread thread = new Thread(new ThreadStart(ThreadProc));
				_threads.Add(thread);
				thread.Name = "PdfTetraGeneratorWorker" + i.ToString();
				// Background threads never keep the process alive; they loop until Dispose and are
				// never joined.
				thread.IsBackground = true;
				thread.Start();
			}
		}
		public ThreadPoolThrottle(int maxWorkerThreads)
			: this(maxWorkerThreads, 1) {
		}
		public ThreadPoolThrottle()
			: this(25, 1) {
		}
		/// <summary>
		/// Adds and removes handlers without a lock, by retrying CompareExchange until no other
		/// thread has changed the delegate in between.
		/// </summary>
		public event UnhandledExceptionEventHandler UnhandledException {
			add {
				UnhandledExceptionEventHandler listenerCopy;
				UnhandledExceptionEventHandler listener = this._unhandledException;
				do {
					listenerCopy = listener;
					UnhandledExceptionEventHandler newListeners = listenerCopy + value;
					listener = System.Threading.Interlocked.CompareExchange<UnhandledExceptionEventHandler>(ref this._unhandledException, newListeners, listenerCopy);
				} while (listener != listenerCopy);
			}
			remove {
				UnhandledExceptionEventHandler listenerCopy;
				UnhandledExceptionEventHandler listener = this._unhandledException;
				do {
					listenerCopy = listener;
					UnhandledExceptionEventHandler newListeners = listenerCopy - value;
					listener = System.Threading.Interlocked.CompareExchange<UnhandledExceptionEventHandler>(ref this._unhandledException, newListeners, listenerCopy);
				} while (listener != listenerCopy);
			}
		}

		public int MaxThreads {
			get {
				return _maxThreads;
			}
		}
		public int ActiveThreads {
			get {
				return this._activeThreads;
			}
		}
		/// <summary>
		/// Counts only items still queued across all priorities, not those already running.
		/// </summary>
		public int WaitingCallbacks {
			get {
				int cnt = 0;
				lock (this._semaphoreLock) {
					foreach (int priority in this._waitQueue.Keys) {
						Queue<WorkItem> itemQ = this._waitQueue[priority];
						cnt += itemQ.Count;
					}
				}
				return cnt;
			}
		}

		/// <summary>
		/// Queued state objects that are IDisposable are disposed, and any error is swallowed; the
		/// queues themselves stay filled. Setting the semaphore and event to null makes CheckExists
		/// throw and makes the workers return.
		/// </summary>
		public void Dispose() {
			try {
				foreach (int priority in this._waitQueue.Keys) {
					Queue<WorkItem> itemQ = this._waitQueue[priority];
					foreach (WorkItem item in itemQ) {
						if (item.Param is IDisposable) {
							((IDisposable)item.Param).Dispose();
						}
					}
				}
			} catch {
			}

			if (_semMaxThreads != null) {
				this._semMaxThreads.Dispose();
				this._semMaxThreads = null;
			}
			if (_reset != null) {
				this._reset.Dispose();
				this._reset = null;
			}
		}
		public void QueueUserWorkItem(WaitCallback callback) {
			QueueUserWorkItem(callback, null);
		}
		public void QueueUserWorkItem(WaitCallback callback, object state) {
			QueueUserWorkItem(callback, state, 0);
		}
		public void QueueUserWorkItem(WaitCallback callback, object state, int priority) {
			if (callback == null) throw new ArgumentNullException("callback");
			this.CheckExists();

			WorkItem item = new WorkItem();
			item.Callback = callback;
			item.Param = state;
			// The count is raised before the item becomes visible to workers, so a fast worker's
			// decrement cannot drive it to zero early.
			Interlocked.Increment(ref this._itemCount);

			lock (this._semaphoreLock) {
				this._waitQueue[priority].Enqueue(item);
			}
		}
		public bool WaitOne() {
			return WaitOne(-1, false);
		}
		/// <summary>
		/// TotalMilliseconds is truncated to int, and -1 waits forever, as with WaitHandle.
		/// </summary>
		public bool WaitOne(TimeSpan timeout, bool exitContext) {
			return WaitOne((int)timeout.TotalMilliseconds, exitContext);
		}
		/// <summary>
		/// Signals once every queued item has finished. The decrement taken on entry is undone
		/// afterwards, on success and on timeout alike.
		/// </summary>
		public bool WaitOne(int millisecondsTimeout, bool exitContext) {
			this.CheckExists();
			// Removes the initial unit so the count can reach zero. If nothing is pending, this
			// sets the event at once and the wait returns true immediately.
			this.Decrement();

			bool rc = this._reset.WaitOne(millisecondsTimeout, exitContext);
			if (rc) {
				Interlocked.Increment(ref this._itemCount); //Restore the count taken on entry, keeping items queued meanwhile.
				// Resetting re-arms the event for the next WaitOne.
				this._reset.Reset();
				return rc;
			} else {
				Interlocked.Increment(ref this._itemCount); //Terminating early, so increment the queue cnt.
			}
			return rc;
		}
		private void ThreadProc() {
			WorkItem item;
			for (; true;) {
				// The field is read once per loop, and Dispose setting it to null ends the worker
				// here.
				Semaphore sem = this._semMaxThreads;
				if (sem == null) return;
				bool isSet = false;
				try {
					// isSet records that a slot was taken, so the finally block releases only what
					// was acquired.
					isSet = sem.WaitOne();
					item.Callback = null;
					item.Param = null;
					lock (this._semaphoreLock) {
						// Takes the head of the first non-empty queue in ascending priority order,
						// at most one item per pass.
						foreach (var kvp in this._waitQueue) {
							Queue<WorkItem> itemQ = kvp.Value;
							if (itemQ.Count > 0) {
								try {
									item = itemQ.Dequeue();
									break;
								} catch (Exception) {
									break;
								}
							}
						}
					}
					if (item.Callback != null) {
						try {
							Interlocked.Increment(ref _activeThreads);
							item.Callback(item.Param);
						} catch (Exception ex) {
							//Fire the unhandled exception event and pass it this class and UnhandledExceptionEventArgs.
							try {
								UnhandledExceptionEventHandler handler = this._unhandledException;
								if (handler != null) {
									// The sender is the type, not the instance. Handler failures
									// are swallowed so the worker keeps running.
									handler(typeof(ThreadPoolThrottle) /* sender */, new UnhandledExceptionEventArgs(ex, false));
								}
							} catch {
							}
						} finally {
							Interlocked.Decrement(ref _activeThreads);
							// This runs even when the callback threw, so WaitOne still sees the
							// item finish.
							this.Decrement();
						}
					}
				} catch (ObjectDisposedException) {
					// The pool was disposed, so this worker stops.
					return;
				} finally {
					if (isSet) {
						try { sem.Release(); } catch (ObjectDisposedException) { }
					}
				}
				if (item.Callback == null) {
					// Nothing was queued, so the worker polls again after 10 ms rather than
					// spinning.
					Thread.Sleep(10);
				}
			}
		}
		/// <summary>
		/// Only the step down to zero sets the event. The local copy guards against Dispose setting
		/// _reset to null in between.
		/// </summary>
		private void Decrement() {
			if (Interlocked.Decrement(ref this._itemCount) == 0) {
				ManualResetEvent reset = this._reset;
				if (reset != null) reset.Set();
			}
		}
		/// <summary>
		/// Dispose sets both handles to null, so either one being null means the object is
		/// disposed.
		/// </summary>
		private void CheckExists() {
			if (this._reset == null) {
				throw new ObjectDisposedException(this.GetType().FullName);
			}
			if (this._semMaxThreads == null) {
				throw new ObjectDisposedException(this.GetType().FullName);
			}
		}
	}
}
