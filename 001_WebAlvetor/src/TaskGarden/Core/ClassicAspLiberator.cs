/*
 * Runs a delegate on a dedicated thread, optionally in a chosen COM apartment state, blocks until
 * it finishes and rethrows any failure wrapped in CoreException. The thread-static IsRunning flag
 * marks threads started here. A nested Run on such a thread calls the delegate directly when the
 * requested state is Unknown or already matches. ActionStart and FunctionStart carry the delegate,
 * and FunctionStart also keeps its return value.
 */
using System;
using System.Threading;
using am = WebAlvetor.TaskGarden.Internal.R;

namespace WebAlvetor.TaskGarden.Core
{
	internal abstract class ClassicAspLiberator
	{
		[ThreadStatic]
		private static bool IsRunning;

		private Exception Exception;

		protected abstract void Start();

		private ClassicAspLiberator()
		{
		}

		private void ThreadStart()
		{
			IsRunning = true;
			try
			{
				Start();
			}
			catch (Exception exception)
			{
				Exception = exception;
			}
		}

		private void Run(ApartmentState state)
		{
			Thread thread = new Thread(ThreadStart);
			if (state != ApartmentState.Unknown)
				thread.SetApartmentState(state);
			thread.Start();
			// Join makes Run synchronous, so Exception and Value are read only after the worker
			// thread has ended.
			thread.Join();
			if (Exception != null)
				throw new CoreException(am.bkj(1512557894) + Exception.Message, Exception);
		}

		public static void Run(Action method)
		{
			Run(method, ApartmentState.Unknown, true);
		}

		public static void Run(Action method, ApartmentState state, bool liberate)
		{
			// When liberate is false, the delegate runs inline on the caller's thread whatever
			// state was requested.
			if (!liberate || (IsRunning && (state == ApartmentState.Unknown || state == Thread.CurrentThread.GetApartmentState())))
				method();
			else
				new ActionStart(method).Run(state);
		}

		public static T Run<T>(Func<T> method)
		{
			return Run(method, ApartmentState.Unknown, true);
		}

		public static T Run<T>(Func<T> method, ApartmentState state, bool liberate)
		{
			if (!liberate || (IsRunning && (state == ApartmentState.Unknown || state == Thread.CurrentThread.GetApartmentState())))
				return method();

			var start = new FunctionStart<T>(method);
			start.Run(state);
			return start.Value;
		}

		private sealed class ActionStart : ClassicAspLiberator
		{
			private Action Method;

			public ActionStart(Action method)
			{
				Method = method;
			}

			protected override void Start()
			{
				Method();
			}
		}

		private sealed class FunctionStart<T> : ClassicAspLiberator
		{
			private Func<T> Method;
			public T Value;

			public FunctionStart(Func<T> method)
			{
				Method = method;
			}

			protected override void Start()
			{
				Value = Method();
			}
		}
	}
}
