/*
 * Invokes methods by reflection on an object that the factory builds in the current process, with
 * an optional timeout. Start must run before Call. Call swaps in the created object whenever the
 * target passed equals the instance target. Its Validity resets progress-stream arguments before a
 * retry.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using am = WebAlvetor.TaskGarden.Internal.R;

namespace WebAlvetor.TaskGarden.Core
{
	internal sealed class InProcCaller : ICaller, IDisposable
	{
		private Func<object> _factory;
		private int _timeout;
		private object _target;
		private bool _started;

		public InProcCaller(Func<object> factory)
		{
			_factory = factory;
			_timeout = -1;
		}

		public void Start()
		{
			_target = _factory();
			_started = true;
		}

		public void Dispose()
		{
			IDisposable d = _target as IDisposable;
			if (d != null)
				d.Dispose();
		}

		/// <summary>
		/// A negative stored value means no timeout and reads back as null; setting null stores -1.
		/// </summary>
		public int? Timeout { get { return _timeout < 0 ? default(int?) : _timeout; } set { _timeout = value ?? -1; } }

		public static ICallValidity ValidateCall(MethodBase method, object[] args)
		{
			return new Validity();
		}

		public object Call(ICallValidity validity, object instTarget, object target, MethodBase method, object[] args, object[] outArgs, out int outArgCount)
		{
			if (!_started)
				throw new InvalidOperationException(am.bkj(1512557873));
			if (target == instTarget)
				target = _target;

			// A value of -1 tells InstanceBase.Call that out arguments were not copied back, so it
			// gathers them from args itself.
			outArgCount = -1;
			if (_timeout >= 0)
			{
				Exception exception = null;
				object ret = null;
				// The call runs on a Task; if it has not finished within _timeout milliseconds,
				// OperationTimedOutException is thrown while the task may still run.
				if (!Task.Factory.StartNew(() => {
					try { ret = method.Invoke(target, args); }
					catch (Exception e) { exception = e; }
				}).Wait(_timeout))
					throw new OperationTimedOutException();
				if (exception is object)
					throw exception is TargetInvocationException ? exception : new CoreException(am.bkj(1512557894) + exception.Message, exception);
				return ret;
			}
			else
				return method.Invoke(target, args);
		}

		private sealed class Validity : ICallValidity
		{
			private IProgressReset[] _list;

			public Validity()
			{
			}

			public void OnRetry(MethodBase method, object[] args)
			{
				var parms = method.GetParameters();

				if (_list == null)
				{
					// Built on the first retry and reused afterwards: it holds each distinct
					// IProgressReset passed for a parameter declared as IProgressStream or
					// IProgressStreamEx, packed from index 0 with nulls after the last entry.
					_list = new IProgressReset[Math.Min(parms.Length, args == null ? 0 : args.Length)];
					for (int i = 0, li = 0; i < _list.Length; i++)
					{
						Type type = parms[i].ParameterType;
						if (type != typeof(IProgressStream) && type != typeof(IProgressStreamEx))
							continue;

						var psr = args[i] as IProgressReset;
						if (psr == null)
							continue;
						if (Array.IndexOf<IProgressReset>(_list, psr, 0, li) >= 0)
							continue;

						_list[li] = psr;
						li++;
					}
				}

				for (int i = 0; i < _list.Length; i++)
				{
					if (_list[i] == null)
						break;
					_list[i].Reset();
				}
			}
		}
	}
}
