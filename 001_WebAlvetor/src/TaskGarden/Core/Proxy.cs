/*
 * Gives an interface a runtime-generated implementation whose calls all land in Proxy.Invoke.
 * There the method is validated through Def, its validity is cached per method, and the call goes
 * to Def.Call with the current Target. The generated object and its Proxy point at each other, so
 * either can be found from the other.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// Routes the calls made on a transparent proxy of an interface to an instance or a pool
	/// (InstanceDef). The transparent proxy is a System.Reflection.DispatchProxy.
	/// </summary>
	internal sealed class Proxy
	{
		internal readonly InstanceDef Def;
		internal object Target;
		readonly object _transparent;
		readonly ConcurrentDictionary<MethodBase, IMethodValidity> _validities = new ConcurrentDictionary<MethodBase, IMethodValidity>();

		Proxy(Type type, InstanceDef def)
		{
			Def = def;
			// The generated object derives from TransparentProxy, so the cast below holds, and
			// Owner is linked before any call can reach it.
			_transparent = DispatchProxy.Create(type, typeof(TransparentProxy));
			((TransparentProxy)_transparent).Owner = this;
		}

		public static Proxy Create<T>(InstanceDef def)
		{
			return Create(typeof(T), def);
		}

		public static Proxy Create(Type type, InstanceDef def)
		{
			return new Proxy(type, def);
		}

		public static Proxy GetRealProxy(object transparentProxy)
		{
			TransparentProxy proxy = transparentProxy as TransparentProxy;
			return proxy == null ? null : proxy.Owner;
		}

		public object GetTransparentProxy()
		{
			return _transparent;
		}

		public void ValidateMethod(MethodBase method)
		{
			IMethodValidity old;
			_validities.TryGetValue(method, out old);
			// Def receives the earlier validity (null on first use) so it can keep or replace it,
			// and Invoke reads the stored result.
			_validities[method] = Def.ValidateMethod(old, Target, method, true);
		}

		object Invoke(MethodInfo method, object[] args)
		{
			ValidateMethod(method);
			int outArgCount;
			return Def.Call(_validities[method], Target, method, args, out outArgCount);
		}

		public class TransparentProxy : DispatchProxy
		{
			internal Proxy Owner;

			protected override object Invoke(MethodInfo targetMethod, object[] args)
			{
				return Owner.Invoke(targetMethod, args);
			}
		}
	}
}
