/*
 * Wraps a PoolBase behind a transparent proxy of TInterface, so calls made on Target are routed
 * through the pool rather than straight to an object. Create builds the PoolBase with a factory
 * for TTarget and a cloned start info, and the constructor ties base, proxy and pool together. The
 * settings properties check their values and pass them to the base, which holds all pool state.
 * ToRun and ToRunFunc rebind outside delegates so their calls also go through this pool's base.
 */
using System;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden
{
	internal sealed class Pool<TInterface> : IDisposable
		where TInterface : class
	{
		TInterface _target;
		PoolBase _base;

		/// <summary>
		/// Throws ArgumentException unless TInterface is an interface. The order matters: the base
		/// gets this pool as SyncRoot and the proxy is built over it, then the one transparent
		/// proxy is stored as Target on both base and proxy, and only after that is the factory's
		/// target and method handed to ValidateMethod.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		Pool(PoolBase b)
		{
			if (!typeof(TInterface).IsInterface) {
				throw new ArgumentException(SR.ERR_NotInterface);
			}

			b.SyncRoot = this;
			_base = b;
			Proxy proxy = Proxy.Create<TInterface>(_base);
			_target = (TInterface)proxy.GetTransparentProxy();
			_base.Target = proxy.Target = _target;
			_base.ValidateMethod(null, _base.Factory.Target, _base.Factory.Method, false);
		}

		/// <summary>
		/// The caller's start info is cloned, so later changes to it don't reach the pool. Any
		/// failure, including a null info, disposes the template when ownTemplate is set and then
		/// rethrows, so an owned template is not left open by a failed create.
		/// </summary>
		internal static Pool<TInterface> Create<TTarget>(BasicFormatterCache cache, InstanceStartInfo info, ITemplate template, bool ownTemplate, int poolSize)
			where TTarget : TInterface, new()
		{
			try {
				if (null == info) {
					throw new ArgumentNullException(SR.ERR_Info);
				}
				return new Pool<TInterface>(new PoolBase(cache, InstanceDef.NewObject<TTarget>, info.Clone(), template, ownTemplate, poolSize));
			}
			catch {
				if (ownTemplate && (null != template)) {
					template.Dispose();
				}
				throw;
			}
		}
		
		public void Dispose()
		{
			if (null != _base) {
				_base.Dispose();
			}
		}
		
		internal ITemplate Template {
			get { return _base.Template; }
		}
		
		public TInterface Target {
			get { return _target; }
		}
		
		public int Size {
			get { return _base.Size; }
		}
		
		public bool Sequential {
			get { return _base.Sequential; }
			set { _base.Sequential = value; }
		}
		
		public int? Timeout {
			get { return _base.Timeout; }
			// Null is accepted; any other value must be positive, so 0 or -5 throw
			// ArgumentException.
			set {
				if ((value != null) && (value.Value <= 0)) {
					throw new ArgumentException(SR.ERR_TimeSpan);
				}
				_base.Timeout = value;
			}
		}

		public long? IdleTimeLimit {
			get { return _base.IdleTimeout; }
			set {
				// Null is accepted; otherwise the floor is 1000 ms, or 0 in debug mode: 500 throws
				// normally but is accepted when StartInfo.DebugMode is set, and negatives always
				// throw.
				if ((null != value) && (value < (_base.StartInfo.DebugMode ? 0 : 1000))) {
					throw new ArgumentOutOfRangeException(SR.ERR_TimeSpanMs);
				}
				_base.IdleTimeout = value;
			}
		}
		
		public int AutoRetryCount {
			get { return _base.RetryCount; }
			set {
				// Zero is allowed; only negative counts are rejected.
				if (value < 0) {
					throw new ArgumentOutOfRangeException(SR.ERR_Negative);
				}
				_base.RetryCount = value;
			}
		}

		public long? RecycleInterval {
			get { return _base.RecycleInterval; }
			set {
				// Same floor as IdleTimeLimit: 1000 ms, or 0 in debug mode.
				if ((null != value) && (value < (_base.StartInfo.DebugMode ? 0 : 1000))) {
					throw new ArgumentOutOfRangeException(SR.ERR_TimeSpanMs);
				}
				_base.RecycleInterval = value;
			}
		}
		
		internal int CountNonNull {
			get { return _base.CountNonNull; }
		}
		
		internal int CountStarted {
			get { return _base.CountStarted; }
		}

		internal RunIn Start_RunIn {
			get { return _base.StartInfo.RunIn; }
		}
		
		public event CallRetryEventHandler CallRetry {
			add { _base.CallRetry += value; }
			remove { _base.CallRetry -= value; }
		}

		internal int RecycleInstances(InstanceStateCondition condition)
		{
			return _base.RecycleInstances(condition);
		}

		/// <summary>
		/// Returns a delegate whose calls run through this pool. TDelegate is only constrained to
		/// class, so a null argument gives ArgumentNullException and a non-delegate gives
		/// ArgumentException.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		public TDelegate ToRun<TDelegate>(TDelegate method)
			where TDelegate : class
		{
			System.Delegate dlg = (method as System.Delegate);
			if (null == dlg) {
				throw (null == (object)method) ? new ArgumentNullException(SR.ERR_Method) : new ArgumentException(SR.ERR_Method, SR.ERR_Delegate);
			}
			// Three fast paths return the delegate unchanged: it is bound to this pool's Target,
			// to any proxy whose Def is this base, or to a DelegateProxy of this base.
			if (ReferenceEquals(dlg.Target, _target)) {
				return method;
			}
			Proxy proxy;
			if (null != dlg.Target) {
				proxy = Proxy.GetRealProxy(dlg.Target) as Proxy;
				if ((null != proxy) && ReferenceEquals(proxy.Def, _base)) {
					return method;
				}
			}
			DelegateProxy dlgProxy = dlg.Target as DelegateProxy;
			if (null != dlgProxy) {
				if (ReferenceEquals(dlgProxy.Def, _base)) {
					return method;
				}
			}
			// Otherwise the method's reflected type must be MarshalByRef, because the delegate is
			// rebound to a transparent proxy created over that type.
			if (!dlg.Method.ReflectedType.IsMarshalByRef) {
				throw new ArgumentException(SR.ERR_DlgMethodMarshalByRef, SR.ERR_Method);
			}
			// A DelegateProxy from another pool is unwrapped first, so the new proxy targets the
			// real object and method instead of chaining through the other pool.
			if (null != dlgProxy) {
				proxy = Proxy.Create(dlgProxy.Method.ReflectedType, _base);
				proxy.Target = dlgProxy.Target;
				proxy.ValidateMethod(dlgProxy.Method);
				return (TDelegate)(object)System.Delegate.CreateDelegate(typeof(TDelegate), proxy.GetTransparentProxy(), dlgProxy.Method);
			}
			proxy = Proxy.Create(dlg.Method.ReflectedType, _base);
			proxy.Target = dlg.Target;
			proxy.ValidateMethod(dlg.Method);
			return (TDelegate)(object)System.Delegate.CreateDelegate(typeof(TDelegate), proxy.GetTransparentProxy(), dlg.Method);
		}
		
		/// <summary>
		/// Same fast paths as ToRun, but an outside delegate is wrapped in a DelegateProxy on this
		/// base and returned as its DoFunc, so no MarshalByRef type is required.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		public Func<T1, T2, T3, TResult> ToRunFunc<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> method)
		{
			if (null == method) {
				throw new ArgumentNullException(SR.ERR_Method);
			}
			Delegate dlg = (Delegate)method;
			if (ReferenceEquals(dlg.Target, _target)) {
				return method;
			}
			Proxy proxy;
			if (null != dlg.Target) {
				proxy = Proxy.GetRealProxy(dlg.Target) as Proxy;
				if ((null != proxy) && ReferenceEquals(proxy.Def, _base)) {
					return method;
				}
			}
			DelegateProxy dlgProxy = dlg.Target as DelegateProxy;
			if (null != dlgProxy) {
				if (ReferenceEquals(dlgProxy.Def, _base)) {
					return method;
				}
				return new DelegateProxy(_base, dlgProxy.Target, dlgProxy.Method).DoFunc<T1, T2, T3, TResult>;
			}
			return new DelegateProxy(_base, dlg.Target, dlg.Method).DoFunc<T1, T2, T3, TResult>;
		}
	}
}
