/*
 * Runs calls on a fixed-size pool of InstanceBase workers that are created on demand and recycled
 * by age, by idleness or after failures. Call wraps each attempt in an InstanceAcquisition, whose
 * Acquire picks a slot and raises its RefCount and whose Dispose lowers it and may recycle the
 * record. Failed attempts are retried up to RetryCount times, and CallRetry handlers can stop the
 * retries or ask for the instance to be recycled. _pool, _count, _pointer and every record's
 * counters are shared and only changed under SyncRoot. An idle timer, started with the first
 * instance, disposes records that have been unreferenced for longer than IdleTimeout.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core
{
	internal sealed class PoolBase : InstanceDef
	{
		/// <summary>
		/// Target is passed to validation and to every instance call. SyncRoot guards the pool
		/// state, and locking on null throws, so it must be assigned before any locking member is
		/// used.
		/// </summary>
		internal object Target, SyncRoot;

		/// <summary>
		/// Capacity is fixed at construction. Slots below _count may be null after a recycle, and
		/// slots at or above _count have never been filled.
		/// </summary>
		readonly InstanceRecord[] _pool;

		/// <summary>
		/// _count is one past the highest slot filled and is trimmed by the Count properties.
		/// _pointer is where the next Acquire scan starts. _retryCount is the number of attempts
		/// after the first.
		/// </summary>
		int _count, _pointer, _retryCount;
		/// <summary>
		/// When true, calls on one record are serialized by locking that record, so no two callers
		/// use the same instance at once.
		/// </summary>
		bool _sequential;


		/// <summary>
		/// Milliseconds, with -1 meaning none. It is copied onto the instance before every attempt.
		/// </summary>
		int _timeout;

		/// <summary>
		/// The millisecond value as set, and the same span in Stopwatch ticks for comparisons with
		/// timestamps. -1 turns off age-based recycling.
		/// </summary>
		long _recycleIntervalMs, _recycleInterval;

		long  _idleTimeoutMs, _idleTimeout;

		/// <summary>
		/// Created lazily by NewInstanceRecord, disposed by Dispose, and able to stop itself in
		/// RetireIdleInstances.
		/// </summary>
		Timer _idleTimer;

		/// <summary>
		/// Consecutive timer sweeps that found every slot empty. After 100 of them the timer is
		/// dropped.
		/// </summary>
		int _idleRetireEmptyTries;
		

		/// <summary>
		/// No slot is filled here. Records are created on demand by Acquire.
		/// </summary>
		public PoolBase(BasicFormatterCache cache, Func<object> factory, InstanceStartInfo info, ITemplate template, bool ownTemplate, int poolSize)
			: base(cache, factory, info, template, ownTemplate) 
		{
			_pool = new InstanceRecord[poolSize];
			_timeout = -1;
			_recycleIntervalMs = -1;
			_recycleInterval = -1;
			// 600000 ms is ten minutes, converted to ticks so it can be compared with Stopwatch
			// timestamps.
			_idleTimeoutMs = 600000;  
			_idleTimeout = MsecToTick(_idleTimeoutMs);
		}


		/// <summary>
		/// Under the lock, stops the timer and disposes every remaining instance, including ones
		/// still in use, before the base class cleans up.
		/// </summary>
		public override void Dispose() 
		{
			lock (SyncRoot)
			{
				if (_idleTimer != null)
				{
					_idleTimer.Dispose();
				}

				for (int i = 0; i < _count; ++i)
				{
					InstanceRecord rec = _pool[i];
					if (rec != null)
					{
						RecycleInternal(i, rec);
					}
				}
			}
			base.Dispose();
		}


		public int Size
		{
			get { return _pool.Length; }
		}


		public int RetryCount
		{
			get { return _retryCount; }
			set { _retryCount = value; }
		}


		public bool Sequential
		{
			get { return _sequential; }
			set { _sequential = value; }
		}


		public int? Timeout
		{
			get { return _timeout < 0 ? null : (int?)_timeout; }
			set { _timeout = value ?? -1; }
		}


		public long? RecycleInterval
		{
			get { return _recycleIntervalMs < 0 ? null : (long?)_recycleIntervalMs;}
			// Stores the milliseconds and the tick equivalent in one step. A null value yields -1
			// for both.
			set { _recycleInterval = MsecToTick(_recycleIntervalMs = value ?? -1); }
		}


		public long? IdleTimeout
		{
			get { return _idleTimeoutMs < 0 ? null : (long?)_idleTimeoutMs; }
			set 
			{
				long v = value ?? -1;
				if (v == _idleTimeoutMs)
				{
					return;
				}
				_idleTimeoutMs = v;
				_idleTimeout = MsecToTick(_idleTimeoutMs);

				lock (SyncRoot)
				{
					if (_idleTimer != null)
					{
						_idleTimer.Dispose();
						// Sweeps once with the new threshold, so instances already past it are
						// recycled without waiting a full period.
						RetireIdleInstances(null);
					}
					// Only a timer that was already running is replaced with one using the new
					// period. With no timer, NewInstanceRecord starts one when the next instance
					// is made.
					if (_idleTimer != null)
					{
						_idleTimer= null;
						if (_idleTimeoutMs >= 0)
						{
							_idleTimer = new Timer(RetireIdleInstances, null, _idleTimeoutMs, _idleTimeoutMs);
						}
						else
						{
							_idleRetireEmptyTries = 0;
						}
					}
				}
			}
		}


		/// <summary>
		/// Counts occupied slots and shrinks _count to one past the last occupied one. For example,
		/// slots [A, null, B, null] with _count 4 give 2 and leave _count at 3.
		/// </summary>
		public int CountNonNull
		{
			get
			{
				int n = 0;
				lock (SyncRoot)
				{
					int last = 0;
					for (int i = 0; i < _count; ++i)
					{
						if (_pool[i] != null)
						{
							++n;
							last = i + 1;
						}
					}
					_count = last;
				}
				return n;
			}
		}


		/// <summary>
		/// Same trimming of _count as CountNonNull, but it counts only occupied slots whose
		/// instance reports Started.
		/// </summary>
		public int CountStarted
		{
			get
			{
				int n = 0;
				lock (SyncRoot)
				{
					int last = 0;
					for (int i = 0; i < _count; ++i)
					{
						if (_pool[i] != null)
						{
							if (_pool[i].Instance.Started)
							{
								++n;
							}
							last = i + 1;
						}
					}
					_count = last;
				}
				return n;
			}
		}


		/// <summary>
		/// Raised on each failed attempt. Handlers may set Cancel to stop retrying and may raise,
		/// but not lower, the Recycle code.
		/// </summary>
		public event CallRetryEventHandler CallRetry;



		/// <summary>
		/// Converts milliseconds to Stopwatch ticks. Integer math is used when v * Frequency cannot
		/// overflow, double math when the result still fits, and -1 otherwise or for negative
		/// input. With Frequency 10,000,000, 600000 ms gives 6,000,000,000 ticks.
		/// </summary>
		private static long MsecToTick(long v)
		{
			if (v < 0)
			{
			}
			else if (v <= long.MaxValue / Stopwatch.Frequency)
			{
				return v * Stopwatch.Frequency / 1000;
			}
			else if (Stopwatch.Frequency <= 1000 || v <= (double)long.MaxValue * 1000 / Stopwatch.Frequency)
			{
				return (long)((double)v * Stopwatch.Frequency / 1000);
			}
			return -1;
		}



		/// <summary>
		/// Returns the number of records recycled or marked. Idle recycles only unreferenced
		/// records. AllWhenBecomeIdle also marks busy ones for recycling on release and counts
		/// them. All disposes every record, even in use. Any other value returns 0.
		/// </summary>
		public int RecycleInstances(InstanceStateCondition condition)
		{
			int nCount = 0;
			switch (condition)
			{
				case InstanceStateCondition.Idle:

					// Recycle all instances in the 'idle' state.

					lock (SyncRoot)
					{
						for (int i = 0; i < _count; ++i)
						{
							InstanceRecord rec = _pool[i];
							if (rec != null && rec.RefCount == 0)
							{
								Recycle(i, rec);
								++nCount;
							}
						}
					}
					break;

				case InstanceStateCondition.AllWhenBecomeIdle:

					// Recycle all instances when they are in the 'idle' state.

					lock (SyncRoot)
					{
						for (int i = 0; i < _count; ++i)
						{
							InstanceRecord rec = _pool[i];
							if (rec != null)
							{
								if (rec.RefCount == 0)
								{
									Recycle(i, rec);
								}
								else if (rec.RecycleOnIdle<1)
								{
									rec.RecycleOnIdle = 1;
								}
								++nCount;
							}
						}
					}
					break;

				case InstanceStateCondition.All:

					// Recycle all instances unconditionally. You must be very careful with this since there may be
					// instances in use at the time.

					lock (SyncRoot)
					{
						for (int i = 0; i < _count; ++i)
						{
							InstanceRecord rec = _pool[i];
							if (rec != null)
							{
								Recycle(i, rec);
								++nCount;
							}
						}
					}
					break;
			}
		
			return nCount;
		}


		/// <summary>
		/// Appends at _count and returns the new slot's index. Acquire calls it only while _count
		/// is below capacity.
		/// </summary>
		private int AddNewInstance()
		{
			if(_count>=_pool.Length)
			{
				throw new CoreException("Internal logic error 1.");
			}
			_pool[_count] = NewInstanceRecord();
			return _count++;
		}


		private InstanceRecord NewInstanceRecord()
		{
			EnsureTemplate();
			// Each record stamps its creation time as a Stopwatch timestamp. false is passed where
			// this class's own constructor takes ownTemplate.
			var ret = new InstanceRecord(new InstanceBase(Cache, Factory, StartInfo, Template, false) { Timeout = Timeout }, Stopwatch.GetTimestamp());

			// Starts the idle sweep with the first instance, and restarts it after it has stopped
			// itself.
			if ( _idleTimer == null && _idleTimeoutMs >= 0 )
			{
				_idleTimer = new Timer(RetireIdleInstances, null, _idleTimeoutMs, _idleTimeoutMs);
			}

			return ret;
		}


		/// <summary>
		/// Timer callback, also called directly by the IdleTimeout setter. A record is recycled
		/// when nothing holds it and its last access is more than _idleTimeout ticks ago.
		/// </summary>
		private void RetireIdleInstances(object state)
		{
			lock(SyncRoot)
			{
				bool bGaveSomeWork = false;
				long now = Stopwatch.GetTimestamp();
				for (int i = 0; i < _count;++i)
				{
					InstanceRecord rec = _pool[i];
					if(rec!=null)
					{
						_idleRetireEmptyTries = 0;
						bGaveSomeWork = true;

						if (rec.RefCount == 0 && _idleTimeout >= 0 && now - rec.AccessTime > _idleTimeout)
						{
							RecycleInternal(i, rec);
						}
					}
				}

				// Any occupied slot resets the counter. With the default period, 100 empty sweeps
				// take about 1000 minutes before the timer is disposed.
				if (!bGaveSomeWork && _idleTimer != null)
				{
					if ((++_idleRetireEmptyTries)>=100)
					{
						_idleRetireEmptyTries = 0;
						_idleTimer.Dispose();
						_idleTimer = null;
					}
				}
			}
		}


		private void Recycle(int i, InstanceRecord r)
		{
			RecycleInternal(i, r);
		}


		private void RecycleInternal(int i, InstanceRecord r)
		{
			// Clearing the slot first lets InstanceAcquisition.Dispose see that its record was
			// recycled and leave it alone. _pointer moves so the next scan starts at the freed
			// slot.
			_pool[i] = null;
			_pointer = i;
			r.Dispose();
		}


		public override IMethodValidity ValidateMethod(IMethodValidity oldValidity, object target, System.Reflection.MethodBase method, bool doParameters)
		{
			return InstanceBase.ValidateMethod(oldValidity, this, Target, target, method, doParameters);
		}


		/// <summary>
		/// Validates once, then tries up to _retryCount + 1 attempts inside a single acquisition,
		/// so a retry can keep the same record unless it was marked for recycling. If no attempt
		/// succeeds, the collected failures are thrown.
		/// </summary>
		public override object Call(IMethodValidity validity, object target, System.Reflection.MethodBase method, object[] args, out int outArgCount)
		{
			CollectiveException ex = null;
			ICallValidity v = InstanceBase.ValidateCall(validity, this, Target, method, args);
			using (InstanceAcquisition acq = new InstanceAcquisition(this))
			{
				InstanceRecord rec = null;
				object[] srcArgs = args;
				bool wasInAbort = false;
				try
				{
					for (int i = 0; i <= _retryCount; ++i)
					{
						if (i>0)
						{
							// Marks an OperationAbortException coming from OnRetry. That exception
							// ends the call through the throw of the collected failures instead of
							// propagating.
							wasInAbort = true;
							v.OnRetry(method, srcArgs);
							wasInAbort = false;
						}
						rec = acq.Acquire();

						// Clone the array if necessary.

						if (i<_retryCount && srcArgs!=null && srcArgs.Length>0)
						{
							if (args == srcArgs)
							{
								args = new object[srcArgs.Length];
							}
							Array.Copy(srcArgs, args, srcArgs.Length);
						}

						// Attempt the call.

						try
						{
							rec.Instance.Timeout = Timeout;

							object ret;
							if (!_sequential)
							{
								ret = rec.Instance.Call(v, Target, target, method, args, srcArgs, out outArgCount);
							}
							else
							{
								lock (rec)
								{
									ret = rec.Instance.Call(v, Target, target, method, args, srcArgs, out outArgCount);
								}
							}
							return ret;
						}
						catch(Exception e)
						{
							// A terminated remote process defaults to retrying with recycle code
							// 2. Any other exception defaults to throwing. A handler can flip that
							// choice and raise the code.
							int recycleCode = e is RemoteProcessTerminatedException ? 2 : 0;
							bool shouldThrow = recycleCode == 0;
							CallRetryEventHandler onRetry = CallRetry;
							if (onRetry != null)
							{
								CallRetryEventArgs cancelE = new CallRetryEventArgs(shouldThrow, e, i + 1) {Recycle = recycleCode};
								onRetry(this, cancelE);
								shouldThrow = cancelE.Cancel;
								if ( cancelE.Recycle > recycleCode )
								{
									recycleCode = cancelE.Recycle;
								}
							}

							// Code 2 makes Acquire drop the record at once, even while others hold
							// it. A retry without a code marks 1, which recycles the record when
							// its last holder releases it.
							if (recycleCode>0)
							{
								acq.SetRecycleOnIdle(recycleCode);
							}
							else if ( !shouldThrow)
							{
								acq.SetRecycleOnIdle(1);
							}

							// When not retrying, the TargetInvocationException is rethrown as is
							// instead of being collected.
							if (shouldThrow && e is System.Reflection.TargetInvocationException)
							{
								throw;
							}

							// The collection exists only once a retry will follow. Until then a
							// failure that is to be thrown is rethrown as the original exception.
							if (!shouldThrow && ex == null && i < _retryCount)
							{
								ex = new CollectiveException();
							}

							if (ex == null)
							{
								throw;
							}

							// Every later failure is collected, and a thrown-on failure ends the
							// loop with all of them.
							ex.Add(e);

							if (shouldThrow)
							{
								break;
							}
						}
					}
				}
				catch(OperationAbortException)
				{
					if (!wasInAbort)
					{
						throw;
					}
				}
			}
			throw ex;
		}


		/// <summary>
		/// Holds at most one pooled record for the length of a Call. The record's RefCount counts
		/// how many acquisitions currently hold it.
		/// </summary>
		private sealed class InstanceAcquisition : IDisposable
		{
			PoolBase _parent;
			int _index;
			InstanceRecord _r;

			public InstanceAcquisition(PoolBase parent)
			{
				_parent = parent;
				_index = -1;
			}
			
			
			public void Dispose()
			{
				if(_r!=null)	// Indicates that it is acquired
				{
					lock (_parent.SyncRoot)
					{
						if(_parent._pool[_index]==_r)	// guard against the rare case of being recycled 'out from underfoot'.
						{
							_r.AccessTime = Stopwatch.GetTimestamp();
							_r.RefCount--;
							if (_r.RefCount == 0)
							{
								// When the last holder leaves, the record is recycled if it is
								// marked or if more than _recycleInterval ticks have passed since
								// it was created.
								if (_r.RecycleOnIdle != 0 || (_parent._recycleInterval >= 0 && _r.AccessTime - _r.CreateTime > _parent._recycleInterval))
								{
									_parent.Recycle(_index, _r);
								}
							}
						}
					}
					_index = -1;
					_r = null;  // Use null to indicate that InstanceRecord has been released
				}
			}

			public void SetRecycleOnIdle(int v)
			{
				if(_r!=null && v>0)
				{
					lock (_parent.SyncRoot)
					{
						if (_r.RecycleOnIdle < v)
						{
							_r.RecycleOnIdle = v;
						}
					}
				}
			}

			/// <summary>
			/// Keeps the held record if it is still good, otherwise releases it. Then it scans
			/// every slot once, round-robin from _pointer, recycling stale records along the way.
			/// It prefers the first unreferenced record, then the first empty slot, then appending
			/// while there is room, and finally shares the least-loaded busy record.
			/// </summary>
			public InstanceRecord Acquire()
			{
				lock (_parent.SyncRoot)
				{
					_parent.EnsureTemplate();

					// Check to see if we are already holding an instance, and if it can be reused.

					if (_r != null)
					{
						_r.AccessTime = Stopwatch.GetTimestamp();
						// The age check applies only when this acquisition is the sole holder, so
						// a shared record is not renewed just because it has grown old.
						if (_r.RecycleOnIdle == 0 && (_r.RefCount != 1 || _parent._recycleInterval < 0 || _r.AccessTime - _r.CreateTime <= _parent._recycleInterval))
						{
							return _r;	// We already have a good instance
						}

						// Recycle our instance if it needs it.

						_r.RefCount--;
						// A record others still hold is kept for them, unless it is marked 2.
						if (_r.RefCount == 0 || _r.RecycleOnIdle == 2)
						{
							_parent.Recycle(_index, _r);
							_index = -1;
							_r = null;
						}
					}

					// Search for the instance to use.

					InstanceRecord idleRec = null;
					int idleIndex = -1;

					InstanceRecord leastUsedRec = null;
					int leastUsedIndex = -1;

					if (_parent._count>0)
					{
						if(_parent._pointer >= _parent._count)
						{
							_parent._pointer = 0;
						}
						_index = _parent._pointer;

						do
						{
							// Recycle if it needs it

							var rec = _parent._pool[_index];
							if (rec != null && (rec.RecycleOnIdle == 2 || ( rec.RefCount==0  && _parent._recycleInterval >= 0 && rec.AccessTime - rec.CreateTime > _parent._recycleInterval )))
							{
								_parent.Recycle(_index, rec);
								rec = null;
							}

							// Look for something to use.

							if(rec == null)
							{
								if (idleIndex < 0)
								{
									idleIndex = _index;
								}
							}
							else 
							{
								if (rec.RefCount == 0)
								{
									idleRec = rec;
									break;
								}

								// A lower recycle mark wins first, then fewer holders among equal
								// or lower marks. For example, A {mark 0, refs 3} is chosen over B
								// {mark 1, refs 1}.
								if ( leastUsedRec == null || rec.RecycleOnIdle < leastUsedRec.RecycleOnIdle || ( rec.RefCount < leastUsedRec.RefCount && rec.RecycleOnIdle <= leastUsedRec.RecycleOnIdle ) )
								{
									leastUsedRec = rec;
									leastUsedIndex = _index;
								}
							}

							if (++_index >= _parent._count)
							{
								_index = 0;
							}

						} while (_index != _parent._pointer);
					}

					// If we don't have an idle instance, then we have to figure out which index to
					// use and allocate a new instance.

					if (idleRec == null || idleRec.RefCount != 0)
					{
						// With pool size 4, _count 2 and both records busy, idleIndex is -1 and
						// _count < 4, so _index is -1 and AddNewInstance returns slot 2.
						_index = idleIndex >= 0 || _parent._count < _parent._pool.Length ? idleIndex : leastUsedIndex;
						if (_index < 0)
						{
							_index = _parent.AddNewInstance();
						}
						else if (_index == idleIndex)
						{
							_parent._pool[_index] = _parent.NewInstanceRecord();
						}
						else
						{
							_index = leastUsedIndex;
						}
						idleRec = _parent._pool[_index];
					}

					// Finish the acquisition.

					_r = idleRec;
					// The next scan starts after the chosen slot, which spreads callers across
					// records.
					_parent._pointer = _index + 1;
					if (_parent._pointer >= _parent._count)
					{
						_parent._pointer = 0;
					}
					// Only a shared record is stamped with the current time here. An idle or new
					// record gets its creation time, and Dispose stamps the release time.
					idleRec.AccessTime = _index == leastUsedIndex ? Stopwatch.GetTimestamp() : idleRec.CreateTime;
					idleRec.RefCount++;
					return idleRec;
				}
			}
		}


		/// <summary>
		/// CreateTime and AccessTime are Stopwatch timestamps. RefCount is the number of
		/// acquisitions holding the record. RecycleOnIdle is 0 for none, 1 to recycle on last
		/// release, and 2 to also drop the record at the next acquisition.
		/// </summary>
		private sealed class InstanceRecord : IDisposable
		{
			public readonly InstanceBase Instance;
			public readonly long CreateTime;
			public long AccessTime;
			public int RefCount;
			public int RecycleOnIdle;
			
			public InstanceRecord(InstanceBase inst, long createTime)
			{
				Instance = inst;
				CreateTime = createTime;
			}

			public void Dispose()
			{
				Instance.Dispose();
			}
		}


	}


}
