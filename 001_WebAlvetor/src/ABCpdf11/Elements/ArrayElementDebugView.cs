/*
 * Gives the debugger a flat view of a collection by copying its current contents into a new array
 * on each read of Items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class ArrayElementDebugView<T> 
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private ICollection<T> collection;
		public ArrayElementDebugView( ICollection<T> collection )
		{
			// Rejecting null here means Items can call Count and CopyTo without a check.
			if( collection == null ) throw new ArgumentNullException( "collection" );

			this.collection = collection;
		}

		/// <summary>
		/// RootHidden shows the array's elements directly in place of an Items node.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.RootHidden )]
		public T[] Items
		{
			get
			{
				T[] items = new T[ this.collection.Count ];
				this.collection.CopyTo( items, 0 );
				return items;
			}
		}
	}
}
