using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    public sealed partial class ObjectSoup
    {
        /// <summary>
        /// Maps object IDs to their managed wrappers so each native object gets a single
        /// IndirectObject instance.
        /// </summary>
        private struct ObjectCache : XUtils.ObjMap<IndirectObject, ObjectSoup>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly Dictionary<int, IndirectObject> Map;

            /// <summary>
            /// Map is readonly. A default instance has a null Map, and nbd() is checked before Map
            /// is enumerated in Dispose.
            /// </summary>
            public ObjectCache(Dictionary<int, IndirectObject> inMap)
            {
                this.Map = inMap;
            }
        }
    }
}
