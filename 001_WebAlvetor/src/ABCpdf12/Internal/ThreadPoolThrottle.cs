using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace WebAlvetor.ABCpdf12.Internal {
	// see https://www.codeproject.com/Articles/283202/ThreadPoolThrottle-A-Simple-Yet-Effective-NET-Thre
	// compared with .Net's built-in ThreadPool this differs in two respects: 
	// 1- You can easily queue as many work items as you want and the ThreadPool
	//    will not overload.  You, as the developer, do not have to write any extra logic.
	// 2- You can cancel all queued work items by calling the Dispose method. 
	//    Each one of these items is a System.Threading.WaitCallback delegate, so all
	//    you need to do is make your work item methods check to see if they 
	//    are cancelled and then exit if they are. . 
	internal sealed class ThreadPoolThrottle : IDisposable {
		/// <summary>
		/// Not enforced in the shown code: the semaphore is created with maxThreads slots and
		/// maxThreads workers, so every worker can hold one at once.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_maxThreads;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Semaphore m_semaphore;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_activeThreads;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Thread> m_threads = new List<Thread>();
		private class QueuedThreadInfo {
			public WaitCallback CallBack = null;
			public object Parm;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object m_lock = new object();
		
		/// <summary>
		/// Starts at 1 so that WaitOne's own decrement is what can bring it to zero; each queued
		/// item adds 1 and each finished item takes 1 away.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_waitCount = 1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManualResetEvent m_waitHandle = new ManualResetEvent(false);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SortedList<int, Queue<QueuedThreadInfo>> m_queue = new SortedList<int, Queue<QueuedThreadInfo>>();

		public event UnhandledExceptionEventHandler UnhandledException;

		/// <summary>
		/// Priority keys run 0 to priorityLevels-1; queuing with any other priority throws
		/// KeyNotFoundException, and priorityLevels of 0 leaves no queue at all.
		/// </summary>
		public ThreadPoolThrottle(int maxThreads, int priorityLevels) {
			if (maxThreads < 1) throw new ArgumentOutOfRangeException("maxThreads");
			m_maxThreads = maxThreads;

			for (var n = 0; n < priorityLevels; n++) {
				m_queue.Add(n, new Queue<QueuedThreadInfo>());
			}

			// Background threads, so they never keep the process alive; they start polling at once
			// and run until Dispose stops them.
			m_semaphore = new Semaphore(m_maxThreads, m_maxThreads);

			// create the threads that will do the work 
			for (var n = 0; n < m_maxThreads; n++) {
				var thread = new Thread(WorkerThread);
				m_threads.Add(thread);
				thread.Name = "ThreadPoolThrottle" + n;
				thread.IsBackground = true;
				thread.Start();
			}
		}

		public ThreadPoolThrottle(int maxThreads)
			: this(maxThreads, 1) {
		}

		public ThreadPoolThrottle()
			: this(25, 1) {
		}

		public int MaxThreads {
			get { return m_maxThreads; }
		}

		public int ActiveThreads {
			get { return m_activeThreads; }
		}

		/// <summary>
		/// Sums every priority queue under the same lock the workers dequeue with, so the count is
		/// consistent at the moment it is read.
		/// </summary>
		public int WaitingCallbacks {
			get {
				int count = 0;
				lock (m_lock) {
					foreach (var priority in m_queue.Keys) {
						var qInfo = m_queue[priority];
						count += qInfo.Count;
					}
				}
				return count;
			}
		}

		/// <summary>
		/// Pending items are not run; any IDisposable parameter still queued is disposed here
		/// instead, and failures are swallowed so the threads still get aborted.
		/// </summary>
		public void Dispose() {
			//	queue user work items
			try {
				foreach (var priority in m_queue.Keys) {
					foreach (var item in m_queue[priority]) {
						if (item.Parm is IDisposable) ((IDisposable)item.Parm).Dispose();
					}
				}
			} catch { }

			//	worker threads
			try {
				foreach (var thread in m_threads) {
					// Thread.Abort is not supported on .NET 6 and throws, which the surrounding
					// catch swallows, so workers may keep polling after this call.
					if (thread != null) thread.Abort("WorkerThread.Dispose");
				}
			} catch { }

			//	semaphore
			if (m_semaphore != null) {
				m_semaphore.Dispose();
				m_semaphore = null;
			}

			if (m_waitHandle != null) {
				m_waitHandle.Dispose();
				m_waitHandle = null;
			}
		}

		public void QueueUserWorkItem(WaitCallback callback) {
			QueueUserWorkItem(callback, null);
		}

		public void QueueUserWorkItem(WaitCallback callback, object parm) {
			QueueUserWorkItem(callback, parm, 0);
		}

		public void QueueUserWorkItem(WaitCallback callback, object parm, int priority) {
			if (callback == null) throw new ArgumentNullException("callback");

			//	verify valid semaphore
			CheckSemaphoreStatus();

			QueuedThreadInfo info2 = new QueuedThreadInfo();
			info2.CallBack = callback;
			info2.Parm = parm;

			// Counted before the item is visible to workers, so a worker finishing it can never
			// take m_waitCount below the value WaitOne relies on.
			Interlocked.Increment(ref m_waitCount);

			lock (m_lock) m_queue[priority].Enqueue(info2);
		}

		public bool WaitOne() {
			return WaitOne(-1, false);//	Timeout.Infinite
		}

		public bool WaitOne(TimeSpan timeout, bool exitContext) {
			return WaitOne((int)timeout.TotalMilliseconds, exitContext);
		}

		/// <summary>
		/// Waits until every item queued so far has run; the entry decrement removes the base count
		/// of 1, so with nothing queued the handle is set at once.
		/// </summary>
		public bool WaitOne(int timeoutMilliseconds, bool exitContext) {
			//	verify valid semaphore
			CheckSemaphoreStatus();

			IfEqualZeroSet();

			bool bRet = m_waitHandle.WaitOne(timeoutMilliseconds, exitContext); //can throw ObjectDisposedException, e.g. if Dispose occurs called just before, but should probably not use a try-catch or may be a pain when looking for ObjectDisposedExceptions that are really a problem

			if (bRet) {
				//	the wait count may have been left above 1, e.g. during shutdown if/when external processes are aborted, so allow it

				//restore the base count decremented on entry, keeping any count added meanwhile, and reset the handle for next time (else the next call could fall through without actually waiting)
				Interlocked.Increment(ref m_waitCount);
				m_waitHandle.Reset();
			} else {
				//	on timeout restore the wait count decremented on entry, otherwise a thread could later get stuck waiting forever!
				Interlocked.Increment(ref m_waitCount);
			}

			return bRet;
		}

		private void CheckSemaphoreStatus() {
			// Dispose nulls both handles, so either being null means the pool is disposed.
			if (m_waitHandle == null) throw new ObjectDisposedException(GetType().FullName);
			if (m_semaphore == null) throw new ObjectDisposedException(GetType().FullName);
		}

		//	threads are getting left behind and the issue is the overall call pattern and timeout management (not wait result exit reason)
		private void WorkerThread() {
			QueuedThreadInfo info;

			// Each pass takes a semaphore slot, takes at most one item from the lowest-numbered
			// non-empty priority, runs it and releases the slot.
			while (true) {
				var semaphore = m_semaphore;
				if (semaphore == null) return;
				bool semaphoreCalled = false;

				try {
					//	wait on events and require access to the semaphore
					semaphoreCalled = semaphore.WaitOne();

					//	safely look for work
					info = null;
					lock (m_lock) {
						// SortedList keys enumerate in ascending order, so priority 0 is served
						// first and a higher number only when all lower queues are empty.
						foreach (var priority in m_queue.Keys) {//	sorted 
							var qInfo = m_queue[priority];
							if (qInfo.Count > 0) {
								try {
									info = qInfo.Dequeue();
								} catch {
								}
								break;
							}
						}
					}

					//	defer execution until outside of the lock (we do not want to keeep the lock held while we go off and do stuff)
					if (info != null) {
						try {
							Interlocked.Increment(ref m_activeThreads);

							//	execute the work item
							info.CallBack(info.Parm);
						} catch (Exception ex) {
							try {
								var handler = UnhandledException;
								// Exceptions from the callback or the handler are swallowed so the
								// worker never dies; the sender passed is the type, not this
								// instance.
								if (handler != null) handler(typeof(ThreadPoolThrottle), new UnhandledExceptionEventArgs(ex, false));
							} catch {
							}
						} finally {
							Interlocked.Decrement(ref m_activeThreads);

							// Every executed item, failed or not, takes its count off so WaitOne
							// can complete.
							IfEqualZeroSet();
						}
					}
				} catch (ObjectDisposedException) {
					//	the pool has been disposed, so this worker stops
					return;
				} finally {
					//	release access to the semaphore in our finally block which will guarantee that we always release
					//	access for each acquisition.
					if (semaphoreCalled) {
						try { semaphore.Release(); } catch (ObjectDisposedException) { }
					}
				}

				//	give other threads a chance without wasting cpu cycles - more importantly this wait must not occur inside the lock.
				if (info == null) Thread.Sleep(10);
			}
		}

		private void IfEqualZeroSet() {
			// Only the decrement that reaches exactly 0 sets the handle; a count left above 0
			// leaves WaitOne waiting.
			if (Interlocked.Decrement(ref m_waitCount) == 0) {
				var handle = m_waitHandle;
				if (handle != null) handle.Set();
			}
		}
	}
}
