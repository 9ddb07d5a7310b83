/*
 * Adapts the soup's dictionary of IndirectObject wrappers to the XUtils.ObjMap interface. This
 * lets the shared XUtils.GetObject and GetTrailer helpers look up, create and reuse wrappers for
 * an ObjectSoup, keeping one wrapper per underlying object.
 */
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    public sealed partial class ObjectSoup
    {
        private struct ObjectCache : XUtils.ObjMap<IndirectObject, ObjectSoup>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public readonly Dictionary<int, IndirectObject> Map;

            public ObjectCache(Dictionary<int, IndirectObject> inMap)
            {
                this.Map = inMap;
            }

            /// <summary>
            /// Objs and Map are the same dictionary. A default instance, which ObjectSoup.Dispose
            /// leaves behind, has neither.
            /// </summary>
            public Dictionary<int, IndirectObject> Objs { get { return Map; } }

            public IndirectObject CreateObj(NIndirectObject p, ObjectSoup soup) { return IndirectObjectFactory.Create(p, soup); }

            public NIndirectObject GetN(IndirectObject obj) { return obj.mIndirectObject; }

            public ObjectType GetCreationType(IndirectObject obj) { return obj.mCreationType; }

            /// <summary>
            /// The map type that XUtils.GetObject is given.
            /// </summary>
            public XUtils.ObjMap<IndirectObject, ObjectSoup> nbc() { return this; }

            /// <summary>
            /// True for a default instance, which has no map.
            /// </summary>
            public bool nbd() { return Map == null; }
        }
    }
}
