using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace WebAlvetor.ABCpdf12.Internal
{
	//an object to manage concurrency at task level
	internal class Abortable {
		//settings
		private static TimeSpan timespan = new TimeSpan(0, 1, 0); //1min
		/// <summary>
		/// The default wait used by callers. It is static, so a change affects every instance.
		/// </summary>
		public static TimeSpan DefaultTimeSpan {
			get { return timespan; }
			set { timespan = value; }
		}
		
		//tasks state
		public enum TaskState { Running, Aborting, Aborted };
		
		//fields
		private object _owner;
		/// <summary>
		/// The state is volatile so Abort can read it before taking the lock.
		/// </summary>
		private volatile TaskState _state;
		private bool _lock;
		//hierarchy
		private Abortable _parent;
		private List<Abortable> _kids;
		
		//construction
		public Abortable(object owner) {
			if (owner == null) {
				throw new NullReferenceException("owner is null.");
			}
			_owner = owner;
			_state = TaskState.Running;
			_lock = false;
			//hierarchy
			_parent = null;
			_kids = new List<Abortable>();
		}
		
		//abort, release the kids and reset to running
		public void Clear(TimeSpan timespan) {
			// All tasks in a hierarchy share the owner as their lock, so parents and kids never
			// deadlock against one another.
			lock (_owner) {
				//check to see if we're doing anything to do
				if (_state == TaskState.Running && _kids.Count == 0 && !_lock) {
					return;
				}
			}
			//abort and free
			Abort(timespan);
			lock (_owner) {
				foreach(Abortable kid in _kids) {
					kid._parent = null;
				}
				_kids.Clear();
				// The state goes back to Running even if the wait timed out before the abort
				// finished.
				_state = TaskState.Running;
			}
		}
		
		//state 
		public TaskState State {
			get {
				lock (_owner) {
					// Aborting becomes Aborted only once every kid reports Aborted and the task
					// itself is unlocked.
					if (_state == TaskState.Aborting) {
						bool kidsAreDone = true;
						foreach (Abortable kid in _kids) {
							kidsAreDone = kidsAreDone && kid.State == TaskState.Aborted;
						}
						if (kidsAreDone && !_lock) {
							_state = TaskState.Aborted;
						}
					}
					return _state;
				}
			}
		}
		
		//reporting
		public Abortable Parent {
			get { return _parent; }
		}
		public IList<Abortable> Kids {
			get { return _kids; }
		}
		
		public void Lock() {
			lock (_owner) {
				if (_lock) {
					throw new ThreadStateException("Already locked.");
				}
				// A task that is aborting or aborted can't be locked again.
				if (_state != TaskState.Running) {
					throw new ObjectDisposedException(_owner.GetType().FullName); //if it's not running that suggests it may have been disposed.
				}
				_lock = true;
			}
		}
		public void Unlock() {
			lock (_owner) {
				_lock = false;
			}
		}
		
		//generating a new kid
		public Abortable MakeKid() {
			// A kid shares the owner, and so the lock, of its parent.
			Abortable kid = new Abortable(_owner);
			lock (_owner) {
				kid._parent = this;
				_kids.Add(kid);
			}
			return kid;
		}
		
		//and declaring it to be finished
		public void Finished() {
			lock (_owner) {
				if (_parent != null) {
					_parent._kids.Remove(this);
				}
				_parent = null;
			}
		}
		
		//abort!
		public void Abort() {
			// Only running tasks abort, so a second call does not walk the kids again.
			if (_state == TaskState.Running) {
				lock (_owner) {
					foreach (Abortable kid in _kids) {
						kid.Abort();
					}
					_state = TaskState.Aborting;
				}
			}
		}
		
		//abort and wait for completion within a given timespan
		public void Abort(TimeSpan timespan) {
			Abort();
			DateTime start = DateTime.Now;
			// The wait polls every 10 ms and gives up after the timespan even if the task has not
			// reached Aborted.
			while (State != TaskState.Aborted) {
				Thread.Sleep(10);
				if (DateTime.Now.Subtract(start) > timespan)
					break;
			}
		}
	}
}
