/*
 * Shows a generic collection in the debugger as a flat array. The constructor stores the
 * collection and rejects null. Items copies the collection's current contents into a new array
 * each time it is read, so the view follows later changes.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Defines a view for examining dictionaries in debugger.
	/// </summary>
	public class DictionaryElementDebugView<TVal>
	{
		/// <summary>
		/// <see cref="DictionaryElementDebugView"/>
		/// </summary>
		public DictionaryElementDebugView(ICollection<TVal> collection)
		{
			// Rejecting null here means Items never has to handle a null collection.
			if (collection == null)
			{
				throw new ArgumentNullException(iv("G3FVBwgFSCQSHE1X5WLqSwBnWhNLpchb/WdxJXIe0wOxqY4i8/rvAequMqOQxQtfde9I7pAngO6mJxzyRkus2I50o41dxowuHFxMm1qQQlFG699YmQpe9qX18lB34D/x9jm7ERmqxXPVnaonqeuiaQtfBYfdzB+XijA/zTdEbK6ohewyXUHD3KTn0t3oPFfiNlYc2mWytt1V52Ot4C+3rhaFiN73o3//HGi3TzO9/e5fUYpwFoOOVzgRm2BqDTBttOlX8gk3Y11v7tD8Qn59mTWtlktR4qjLh1XhIxTcux6N7e06Q5OHKq4iGV9v0bXR3MwBI9xRP2/rIp/PZ6zZ6ZOI2ZW5A/ReAs6gbHvFFWg1T5240Wi4Y9cYm3A7MkNPHfxIuq2YB2wUN5UG8vK0UOsIId9YO/cHxcJ4YbAE6CM2bvAN3V4WoqIck8QgktyCIf4Pv62zcf2aMAsNvqqw/xWqyyqg9EMT8WNbWMsZB3CpABioByvl6ddAkgeF3DGI/blh86QIIgBCoCHC06gEyojLj7keOUYC8lMcPiCKfGY+lptJ9HVUmPMUwHd3Fm4aThvZs8LnGxZxoYQbLnxiISSyDHhfU324by7rUbQQM13Imtq2U5ba5xmKSbpfd9aiEXwUvO2v27fieJlLBOvmsZNGfgxeL+ofDQaaL+YMD4Wf2/qkL2puLo7SKu26sQJY4gI3NjLwUCaQxG4DOTHYOsRjxQveE3L8q6qPKBi9A3wHEp6HI4+IloSLm+3vIMs+/nAb0YFiRC"));
			}
			mCollection = collection;
		}

		/// <summary>
		/// Items.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items
		{
			get
			{
				// The array is sized from Count at read time. An empty collection gives a
				// zero-length array.
				TVal[] array = new TVal[mCollection.Count];
				// Fills from index 0, so a collection of 3 items fills slots 0 to 2.
				mCollection.CopyTo(array, 0);
				return array;
			}
		}

		/// <summary>
		/// Hidden so the debugger shows only the copied Items.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<TVal> mCollection;
	}
}
