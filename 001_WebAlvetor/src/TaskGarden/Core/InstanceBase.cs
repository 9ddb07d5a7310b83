/*
 * Lazily picks and starts a caller: an RpcCaller when StartInfo.RunIn is NewProcess, otherwise an
 * InProcCaller around the factory. Call starts the instance on first use and hands the call to
 * that caller. If the caller reports no out-argument count, Call copies by-ref and out arguments
 * from args into outArgs. Validation is routed by the caller already chosen, or by StartInfo
 * before one exists. Timeout is stored here and pushed to the caller under the same lock Start
 * holds.
 */
using System;
using System.Reflection;
using am = WebAlvetor.TaskGarden.Internal.R;

namespace WebAlvetor.TaskGarden.Core
{
	internal sealed class InstanceBase : InstanceDef
	{
		internal object Target;

		private ICaller _caller;
		private int _timeout;
		private bool _validateFactory;
		private volatile bool _started;

		public InstanceBase(BasicFormatterCache cache, Func<object> factory, InstanceStartInfo info, ITemplate template, bool ownTemplate)
			: base(cache, factory, info, template, ownTemplate)
		{
			_timeout = -1;
		}

		public override void Dispose()
		{
			if (_caller != null)
				_caller.Dispose();
			base.Dispose();
		}

		public int? Timeout { get { return _timeout < 0 ? default(int?) : _timeout; } set { _timeout = value ?? -1; lock (this) { if (_caller != null) _caller.Timeout = _timeout; } } }

		public void ValidateFactoryOnStart()
		{
			_validateFactory = true;
		}

		public bool Started
		{
			get
			{
				// The fast path reads the volatile flag; the lock makes a reader wait for a Start
				// in progress to finish.
				if (_started)
					return true;

				lock (this)
					return _started;
			}
		}

		public void Start()
		{
			if (_started)
				return;

			// Factory validation runs outside the lock and is skipped only after it succeeds. A
			// failure is rethrown as ArgumentException and leaves the flag set for the next Start.
			if (_validateFactory)
			{
				try
				{
                    ValidateMethod(null, Factory.Target, Factory.GetMethodInfo(), false);
				}
				catch (Exception e)
				{
					throw new ArgumentException(am.bkj(1512557855), e);
				}
				_validateFactory = false;
			}

			lock (this)
			{
				// Rechecked under the lock so that concurrent Start calls create only one caller.
				if (_started)
					return;

				if (StartInfo == null)
					throw new NullReferenceException(am.bkj(1512555238));

				switch (StartInfo.RunIn)
				{
					case RunIn.NewProcess:
						// The out-of-process path needs a formatter cache and a template, which
						// are created here if none were supplied.
						EnsureCache();
						EnsureTemplate();
						_caller = new RpcCaller(this);
						break;
					default:
						_caller = new InProcCaller(Factory);
						break;
				}

				_caller.Timeout = _timeout;
				_caller.Start();

				_started = true;
			}
		}

		public static IMethodValidity ValidateMethod(IMethodValidity oldValidity, InstanceDef def, object instTarget, object target, MethodBase method, bool doParameters)
		{
			if (def.StartInfo.RunIn != RunIn.NewProcess)
				return default(IMethodValidity);
			return RpcCaller.ValidateMethod(oldValidity, instTarget, target, method, doParameters);
		}

		public override IMethodValidity ValidateMethod(IMethodValidity oldValidity, object target, MethodBase method, bool doParameters)
		{
			if (_caller != null)
				return _caller is RpcCaller ? RpcCaller.ValidateMethod(oldValidity, Target, target, method, doParameters) : default(IMethodValidity);
			return ValidateMethod(oldValidity, this, Target, target, method, doParameters);
		}

		public static ICallValidity ValidateCall(IMethodValidity validity, InstanceDef def, object instTarget, MethodBase method, object[] args)
		{
			if (def.StartInfo.RunIn != RunIn.NewProcess)
				return InProcCaller.ValidateCall(method, args);
			return RpcCaller.ValidateCall(validity, instTarget, method, args);
		}

		public override object Call(IMethodValidity validity, object target, MethodBase method, object[] args, out int outArgCount)
		{
			ICallValidity tmpValidity = _caller == null ? ValidateCall(validity, this, Target, method, args) :
				_caller is RpcCaller ? RpcCaller.ValidateCall(validity, Target, method, args) : InProcCaller.ValidateCall(method, args);
			return Call(tmpValidity, Target, target, method, args, args, out outArgCount);
		}
		
		public object Call(ICallValidity validity, object instTarget, object target, MethodBase method, object[] args, object[] outArgs, out int outArgCount)
		{
			if (!_started)
				Start();

			var ret = _caller.Call(validity, instTarget, target, method, args, outArgs, out outArgCount);
			// Example: for (int a, out int b, ref int c), entries 1 and 2 are copied and
			// outArgCount becomes 2.
			if (outArgCount < 0)
			{
				var parms = method.GetParameters();
				int count = 0;
				for (int i = 0; i < parms.Length; i++)
				{
					if (!parms[i].IsOut && !parms[i].ParameterType.IsByRef)
						continue;
					outArgs[i] = args[i];
					count++;
				}
				outArgCount = count;
			}
			return ret;
		}
	}
}
