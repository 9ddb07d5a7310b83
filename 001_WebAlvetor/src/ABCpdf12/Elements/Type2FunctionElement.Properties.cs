/*
 * Exposes two number arrays and a real-valued entry of the function dictionary as typed
 * properties. The array properties load lazily. The first get builds a wrapper and stores it in a
 * field, later gets reuse that field, and a set replaces it with whatever SetAtomicArrayElement
 * returns. ClearCache empties these fields.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public partial class Type2FunctionElement
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC0 = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC1 = null;

        #endregion
        #region Entry C0

        public IList<double> EntryC0
        {
            get
            {
                // If GetAtomicArrayElement returns null, the field stays null and every later get
                // repeats the lookup. Validate relies on this null to skip the optional array.
                if (mEntryC0 == null) mEntryC0 = GetAtomicArrayElement<double>(am.bkj(1513017040), false, AtomicTypes.Numbers);
                return mEntryC0;
            }
            set { mEntryC0 = SetAtomicArrayElement<double>(am.bkj(1513017040), AtomicTypes.Numbers, mEntryC0, value); }
        }

        #endregion
        #region Entry C1

        public IList<double> EntryC1
        {
            get
            {
                if (mEntryC1 == null) mEntryC1 = GetAtomicArrayElement<double>(am.bkj(1513017001), false, AtomicTypes.Numbers);
                return mEntryC1;
            }
            set { mEntryC1 = SetAtomicArrayElement<double>(am.bkj(1513017001), AtomicTypes.Numbers, mEntryC1, value); }
        }

        #endregion
        #region Entry N

        public double? EntryN
        {
            // EntryN is not cached. Each get and set goes straight through GetReal and SetReal,
            // and Validate treats a null here as a missing required entry.
            get { return GetReal(am.bkj(1512993842)); }
            set { SetReal(am.bkj(1512993842), value); }
        }

        #endregion
    }
}
