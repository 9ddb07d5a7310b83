/*
 * Keeps per-object validation state: a queue of distinct contexts in which the object still has to
 * be validated, two resource lists, and a bitmask of resource signals. Contexts are consumed in
 * order with NextContext followed by SetNextValidated. Each added context is completed exactly
 * once: when it is dropped as a duplicate, when it is validated, or by ClearContext.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Internal.PdfValidation;
	using WebAlvetor.ABCpdf14.Objects;

	internal sealed class ValidationObject
	{
		public readonly IndirectObject Object;

		public readonly Atom Atom;

		private List<ValidationContext> _contexts;

		/// <summary>
		/// Index of the next context to validate; entries before it are already completed.
		/// </summary>
		private int _contextIndex;

		private bool _resourcesUnique;

		private bool _resourcesInheritable;

		private ResourcesList _pageResources;

		private ResourcesList _resources;

		private int _signaledResources;

		public ValidationObject(IndirectObject obj)
		{
			Object = obj;
			Atom = obj.Atom;
		}

		public void ClearContext()
		{
			if (_contexts is not null && _contexts.Count > 0)
			{
				// Completes only contexts not yet validated, because SetNextValidated already
				// completed the earlier ones.
				for (int i = _contextIndex; i < _contexts.Count; ++i)
					_contexts[i].Complete();
				_contexts.Clear();
				_contextIndex = 0;
			}
		}

		public bool NextContext(out ValidationContext outContext)
		{
			if (_contexts is null || _contextIndex >= _contexts.Count)
			{
				outContext = null;
				return false;
			}
			outContext = _contexts[_contextIndex];
			return true;
		}

		public void AddContext(ValidationContext context)
		{
			if (_contexts is null)
			{
				_contexts = new List<ValidationContext>();
				_contexts.Add(context);
				return;
			}
			// Duplicates are checked against every stored context, validated or not, and are
			// completed at once because they are dropped.
			if (_contexts.Exists(new ValidationContext.ValidationComparer(context).EqualTo))
				context.Complete();
			else
				_contexts.Add(context);
		}

		public void SetNextValidated()
		{
			// Requires a pending context, as reported by NextContext; otherwise the indexer
			// throws.
			_contexts[_contextIndex].Complete();
			++_contextIndex;
		}

		public bool ResourcesUnique
		{
			get
			{
				return _resourcesUnique;
			}
		}

		public bool ResourcesIndependent
		{
			get
			{
				return _resourcesInheritable;
			}
		}

		public ResourcesList PageResourcesList
		{
			get
			{
				return _pageResources;
			}
		}

		public ResourcesList ResourcesList
		{
			get
			{
				return _resources;
			}
		}

		public void MakeResourcesLists(bool resourcesUnique)
		{
			if (_pageResources is null)
			{
				_pageResources = new ResourcesList();
				_resources = new ResourcesList();
			}
			else if (resourcesUnique)
				_resources.Clear();
			if (resourcesUnique)
				_resourcesUnique = true;
		}

		public void SetResourcesIndependent()
		{
			if (_resourcesInheritable)
				return;
			// Runs only once, and empties both lists if they exist.
			_resourcesInheritable = true;
			if (_pageResources is not null)
			{
				_pageResources.Clear();
				_resources.Clear();
			}
		}

		private static bool IndexIsResourceSignal(int index)
		{
			return index == 0 || index == 1 || index == 2;
		}

		/// <remarks>
		/// Only global signals are candidates.
		/// </remarks>
		public static bool IsResourceSignal(Signal signal)
		{
			return signal.Global && IndexIsResourceSignal(signal.Index);
		}

		public void SignalResources(Signal signal)
		{
			// Example: Index 2 sets bit value 4. Shift counts are taken modulo 32, so only indexes
			// 0 to 31 get distinct bits.
			_signaledResources |= 1 << signal.Index;
		}

		public bool SignaledResources(int index)
		{
			return (_signaledResources & (1 << index)) != 0;
		}
	}
}
