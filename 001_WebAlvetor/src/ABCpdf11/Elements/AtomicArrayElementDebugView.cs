/*
 * Debugger proxy that shows a collection as a flat array of its items, hiding the wrapped
 * collection field. It rejects a null collection when constructed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class AtomicArrayElementDebugView<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<T> items;
        public AtomicArrayElementDebugView(ICollection<T> collection)
        {
            if (collection == null) {
                throw new ArgumentNullException(XA.DA[940979742]);
            }
            items = collection;
        }

        /// <summary>
        /// RootHidden shows the array elements directly, without an intermediate node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public T[] Items
        {
            get {
                // Builds a fresh snapshot copy each time the debugger reads this property.
                T[] res = new T[items.Count];
                items.CopyTo(res, 0);
                return res;
            }
        }
    }
}
