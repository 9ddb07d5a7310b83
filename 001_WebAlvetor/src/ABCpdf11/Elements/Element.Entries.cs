/*
 * Caches the element read from the dictionary's Metadata entry so repeated reads skip the lookup.
 * ClearCache drops the cache, and the setter stores whatever SetElement returns.
 */
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    public partial class Element
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MetadataStreamElement mEntryMetadata;

        public virtual void ClearCache()
        {
            mEntryMetadata = null;
        }

        public MetadataStreamElement EntryMetadata
        {
            get
            {
                // A null result is not cached, so a missing entry is looked up again on each read.
                if (mEntryMetadata == null)
                    mEntryMetadata = GetElement<MetadataStreamElement>("Metadata", true, null);
                return mEntryMetadata;
            }
            set
            {
                mEntryMetadata = SetElement<MetadataStreamElement>("Metadata", true, null, value);
            }
        }
    }
}
