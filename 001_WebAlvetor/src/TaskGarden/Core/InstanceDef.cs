/*
 * Base for instance definitions. It holds the factory, the start info, an optional formatter cache
 * and an optional template, and declares the validate and call operations that subclasses
 * implement. The template is disposed only when this definition owns it, either because the
 * constructor was told so or because EnsureTemplate created it.
 */
using System;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
	internal abstract class InstanceDef : IDisposable
	{
		private BasicFormatterCache _cache;
		public readonly Func<object> Factory;
		public readonly InstanceStartInfo StartInfo;
		private ITemplate _template;
		private bool _ownTemplate;

		public abstract IMethodValidity ValidateMethod(IMethodValidity oldValidity, object target, MethodBase method, bool doParameters);

		public abstract object Call(IMethodValidity validity, object target, MethodBase method, object[] args, out int outArgCount);

		protected InstanceDef(BasicFormatterCache cache, Func<object> factory, InstanceStartInfo info, ITemplate template, bool ownTemplate)
		{
			_cache = cache;
			Factory = factory;
			StartInfo = info;
			_template = template;
			_ownTemplate = ownTemplate;
		}

		public static object NewObject<T>() where T : new()
		{
			return new T();
		}

		public virtual void Dispose()
		{
			if (_ownTemplate)
			{
				// Cleared before disposing, so a second Dispose does not dispose the template
				// again.
				_ownTemplate = false;
				if (_template != null)
					_template.Dispose();
			}
		}

		public ITemplate Template { get { return _template; } }

		public BasicFormatterCache Cache { get { return _cache; } }

		public void EnsureTemplate()
		{
			if (_template == null)
			{
				_template = new Template();
				_ownTemplate = true;
			}
		}

		public void EnsureCache()
		{
			if (_cache == null)
				_cache = new BasicFormatterCache();
		}
	}
}
