/*
 * Maps the shading's Coords, Domain, Function and Extend entries to typed properties. Each is
 * backed by a field that is filled on the first read and replaced on write. Number and boolean
 * arrays go through the atomic array helpers with AtomicTypes.Numbers or AtomicTypes.Booleans.
 * Function uses an ArrayElement of FunctionElement built with the autodetect factory. A null field
 * makes the next get look the entry up again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public partial class Type2ShadingElement
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCoords = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDomain = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<bool> mEntryExtend = null;

        #endregion
        #region Entry Coords

        // PDF Spec 1.7 pg 311 Type 2 Shading

        public IList<double> EntryCoords
        {
            get
            {
                // Validate requires this array and expects exactly 4 numbers. The getter itself
                // accepts any length.
                if (mEntryCoords == null) mEntryCoords = GetAtomicArrayElement<double>(am.bkj(1513016998), false, AtomicTypes.Numbers);
                return mEntryCoords;
            }
            set { mEntryCoords = SetAtomicArrayElement<double>(am.bkj(1513016998), AtomicTypes.Numbers, mEntryCoords, value); }
        }

        #endregion
        #region Entry Domain

        // PDF Spec 1.7 pg 311 Type 2 Shading

        public IList<double> EntryDomain
        {
            get
            {
                // Optional. Validate checks a present Domain for exactly 2 numbers and reports
                // nothing when it is absent.
                if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<double>(am.bkj(1513007200), false, AtomicTypes.Numbers);
                return mEntryDomain;
            }
            set { mEntryDomain = SetAtomicArrayElement<double>(am.bkj(1513007200), AtomicTypes.Numbers, mEntryDomain, value); }
        }

        #endregion
        #region Entry Function

        // PDF Spec 1.7 pg 311 Type 2 Shading

        public ArrayElement<FunctionElement> EntryFunction
        {
            get
            {
                // The getter and setter pass the same three flags and the same factory, so a
                // written array is read back under the same settings.
                if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
                return mEntryFunction;
            }
            set { mEntryFunction = SetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value); }
        }

        #endregion
        #region Entry Extend

        // PDF Spec 1.7 pg 311 Type 2 Shading

        public IList<bool> EntryExtend
        {
            get
            {
                // Read as booleans through AtomicTypes.Booleans. Validate expects exactly 2 items
                // when the array is present.
                if (mEntryExtend == null) mEntryExtend = GetAtomicArrayElement<bool>(am.bkj(1513017011), false, AtomicTypes.Booleans);
                return mEntryExtend;
            }
            set { mEntryExtend = SetAtomicArrayElement<bool>(am.bkj(1513017011), AtomicTypes.Booleans, mEntryExtend, value); }
        }

        #endregion
    }
}
