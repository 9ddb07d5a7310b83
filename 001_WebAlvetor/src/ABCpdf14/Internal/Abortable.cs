/*
 * Tracks cancellation for a tree of tasks that share one owner object as their lock. Abort moves a
 * task and its descendants to Aborting, and reading State promotes a task to Aborted once all its
 * kids are Aborted and no Lock is held. Clear waits for this, then resets the task.
 */
using System.Collections.Generic;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal class Abortable
	{
		public enum TaskState
		{
			Running,
			Aborting,
			Aborted
		};

		private object theOwner;
		private volatile TaskState theState;
		private bool theLocked;
		private Abortable theParent;
		private List<Abortable> theKids;

		public Abortable(object owner)
		{
			if (owner == null)
				throw new System.NullReferenceException(am.bkj(1513041689));
			theOwner = owner;
			theState = TaskState.Running;
			theLocked = false;
			theParent = null;
			theKids = new List<Abortable>();
		}

		private static System.TimeSpan theDefaultTimeSpan = new System.TimeSpan(0, 1, 0);

		public static System.TimeSpan DefaultTimeSpan {
			get { return theDefaultTimeSpan; }
			set { theDefaultTimeSpan = value; }
		}
		
		/// <summary>
		/// Returns at once for a running, unlocked task with no kids. Otherwise it aborts, waits up
		/// to span, then detaches the kids and resets to Running even if the wait timed out.
		/// </summary>
		public void Clear(System.TimeSpan span)
		{
			lock (theOwner) {
				// don't do anything unless we need to
				if (theState == TaskState.Running && theKids.Count == 0 && !theLocked)
					return;
			}

			// make sure the kids are aborted
			Abort(span);

			lock (theOwner) {
				// make the kids forget me
				foreach (Abortable kid in theKids)
					kid.theParent = null;
				theKids.Clear();

				// re-initialise
				theState = TaskState.Running;
			}
		}

		/// <summary>
		/// Reading State can change it, and each kid's State re-enters the shared owner lock, which
		/// works because Monitor locks are reentrant on one thread.
		/// </summary>
		public TaskState State {
			get {
				TaskState ret;
				lock (theOwner) {
					// must stay locked while task is aborting
					if (theState == TaskState.Aborting) {
						// if all kids are aborted, then we can finish up
						var allKidsAborted = true;
						foreach (Abortable kid in theKids)
							allKidsAborted = allKidsAborted && kid.State == TaskState.Aborted;
						if (allKidsAborted && !theLocked)
							theState = TaskState.Aborted;
					}

					ret = theState;
				}
				return ret;
			}
		}

		public Abortable Parent {
			get { return theParent; }
		}

		public IList<Abortable> Kids {
			get { return theKids; }
		}

		/// <summary>
		/// Throws if the task is already locked or is not Running, so an aborting task cannot be
		/// locked.
		/// </summary>
		public void Lock() {
			lock (theOwner) {
				if (theLocked)
					throw new System.Threading.ThreadStateException(am.bkj(1513041097));
				if (theState != TaskState.Running)
					throw new System.ObjectDisposedException(theOwner.GetType().FullName);
				theLocked = true;
			}
		}

		public void Unlock()
		{
			lock (theOwner) {
				theLocked = false;
			}
		}

		/// <summary>
		/// The kid shares theOwner, so one lock guards the whole tree.
		/// </summary>
		public Abortable MakeKid()
		{
			var kid = new Abortable(theOwner);
			lock (theOwner) {
				kid.theParent = this;
				theKids.Add(kid);
			}
			return kid;
		}

		public void Finished()
		{
			lock (theOwner) {
				if (theParent != null)
					theParent.theKids.Remove(this);
				theParent = null;
			}
		}

		public void Abort()
		{
			// Only a Running task aborts its kids and moves to Aborting; calls on an aborting or
			// aborted task do nothing.
			if (theState == TaskState.Running) {
				lock (theOwner) {
					foreach (Abortable kid in theKids)
						kid.Abort();
					theState = TaskState.Aborting;
				}
			}
		}

		/// <summary>
		/// Polls State every 10 ms and gives up once span has passed, so a one-second span allows
		/// about 100 polls; callers must check State afterwards.
		/// </summary>
		public void Abort(System.TimeSpan span)
		{
			Abort();
			var start = System.DateTime.Now;
			while (State != TaskState.Aborted) {
				Thread.Sleep(10); // 10ms
				if (System.DateTime.Now.Subtract(start) > span)
					break;
			}
		}
	}
}
