/*
 * Binds a target and method to an InstanceDef and forwards three-argument calls through
 * InstanceDef.Call, casting the result to TResult. The method is validated at construction and
 * again before every call, each time passing the previous validity back to the definition.
 */
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
	internal sealed class DelegateProxy
	{
		internal readonly InstanceDef Def;
		internal readonly object Target;
		internal readonly MethodInfo Method;

		private IMethodValidity _validity;

		public DelegateProxy(InstanceDef def, object target, MethodInfo method)
		{
			Def = def;
			Target = target;
			Method = method;

			ValidateMethod();
		}

		private void ValidateMethod()
		{
			_validity = Def.ValidateMethod(_validity, Target, Method as MethodBase, true);
		}

		public TResult DoFunc<T1, T2, T3, TResult>(T1 arg1, T2 arg2, T3 arg3)
        {
			ValidateMethod();
			int x;
			return (TResult)Def.Call(_validity, Target, Method, new object[] { arg1, arg2, arg3 }, out x);
		}
	}
}
