/*
 * Gives the debugger a flat view of a collection: the constructor rejects null, and each read of
 * Items copies the current contents into a new array, which RootHidden shows as direct children.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Operations.Blocks;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class AtomicArrayElementDebugView<T>
	{
		#region Internal Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<T> collection;

		#endregion

		#region Constructors

		public AtomicArrayElementDebugView(ICollection<T> collection)
		{
			if (collection == null)
				throw new System.ArgumentNullException(Resources.Q(19));
			this.collection = collection;
		}

		#endregion

		#region Public Properties

		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public T[] Items
		{
			get
			{
				T[] items = new T[collection.Count];
				collection.CopyTo(items, 0);

				return items;
			}
		}

		#endregion
	}
}
