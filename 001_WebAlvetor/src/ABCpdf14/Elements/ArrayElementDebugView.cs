using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Provides debugger support for the <see cref="ArrayElement"/> class.
    /// </summary>
    public class ArrayElementDebugView<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<T> _collection;

        /// <summary>
        /// Initializes a new instance of the <see cref='ArrayElementDebugView{T}'/> class.
        /// </summary>
        public ArrayElementDebugView(ICollection<T> collection)
        {
            // A null collection is refused at construction so Items never has to check for it.
            if(collection == null)
                throw new ArgumentNullException(am.bkj(1513040476));

            _collection = collection;
        }

        /// <summary>
        /// Returns a list of items from the collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public T[] Items 
        {
            get 
            { 
                // The array is sized from Count just before copying; a collection that changes
                // size between the two calls makes CopyTo fail.
                T[] items = new T[_collection.Count];
                _collection.CopyTo(items, 0);
                return items;
            }
        }
    } 
}
