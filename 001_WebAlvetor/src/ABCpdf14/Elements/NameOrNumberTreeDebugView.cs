/*
 * Presents a name or number tree collection to the debugger as a flat array, copying the
 * collection afresh on each read so the view reflects its current contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class NameOrNumberTreeDebugView<TVal>
    {
        #region Fields (1)
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<TVal> mCollection;
        #endregion 'Fields'

        #region Ctor (1)
        public NameOrNumberTreeDebugView(ICollection<TVal> collection)
        {

            // A null collection is rejected here, so Items can rely on mCollection being set.
            if (collection == null)
            {
                throw new ArgumentNullException(am.bkj(1513040640));
            }
            mCollection = collection;
        }
        #endregion 'Ctor'

        #region Properties (1)
        /// <summary>
        /// RootHidden makes the debugger list the array's elements directly instead of under an
        /// Items node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public TVal[] Items
        {
            get
            {
                // Count and CopyTo are read separately, so the collection must not change size
                // between the two calls.
                TVal[] array = new TVal[mCollection.Count];
                mCollection.CopyTo(array, 0);
                return array;
            }
        }
        #endregion 'Properties'
    }
}
