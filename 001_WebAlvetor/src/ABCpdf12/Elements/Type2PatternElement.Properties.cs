/*
 * Exposes the entries of a Type 2 pattern dictionary as typed properties. The pattern type number
 * is read uncached. The shading element, matrix array and graphics state element are cached in
 * fields. Each cached getter fills its field on first use and then reuses it. Each setter stores
 * what SetElement or SetAtomicArrayElement returns, which keeps the cache in step with the written
 * value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public partial class Type2PatternElement
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ShadingElement mEntryShading = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected GraphicsStateParameterElement mEntryExtGState = null;

        #endregion
        #region Entry Pattern Type

        public int? EntryPatternType
        {
            // Read through GetNum on every access. Validate treats null as missing and any value
            // other than 2 as incorrect.
            get { return GetNum(am.bkj(1513009548)); }
            set { SetNum(am.bkj(1513009548), value); }
        }

        #endregion
        #region Entry Shading

        // PDF Spec 1.7 pg 395

        public ShadingElement EntryShading
        {
            get
            {
                // The shading is fetched with ElementFactories.AutodetectFactory, while ExtGState
                // below passes a null factory. Getter and setter pass the same factory.
                if (mEntryShading == null) mEntryShading = GetElement<ShadingElement>(am.bkj(1512977515), false, ElementFactories.AutodetectFactory);
                return mEntryShading;
            }
            set { mEntryShading = SetElement<ShadingElement>(am.bkj(1512977515), false, ElementFactories.AutodetectFactory, value); }
        }

        #endregion
        #region Entry Matrix

        // PDF Spec 1.7 pg 395

        public IList<double> EntryMatrix
        {
            get
            {
                // The getter accepts an array of any length. Only Validate expects exactly 6
                // numbers.
                if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<double>(am.bkj(1512977176), false, AtomicTypes.Numbers);
                return mEntryMatrix;
            }
            set { mEntryMatrix = SetAtomicArrayElement<double>(am.bkj(1512977176), AtomicTypes.Numbers, mEntryMatrix, value); }
        }

        #endregion
        #region Entry ExtGState

        // PDF Spec 1.7 pg 395

        public GraphicsStateParameterElement EntryExtGState
        {
            get
            {
                // The null literal is cast to Element.Factory so the call binds to the GetElement
                // overload that takes a factory. The setter repeats the same cast.
                if (mEntryExtGState == null) mEntryExtGState = GetElement<GraphicsStateParameterElement>(am.bkj(1512977546), false, (WebAlvetor.ABCpdf12.Elements.Element.Factory)(null));
                return mEntryExtGState;
            }
            set { mEntryExtGState = SetElement<GraphicsStateParameterElement>(am.bkj(1512977546), false, (WebAlvetor.ABCpdf12.Elements.Element.Factory)(null), value); }
        }

        #endregion
    }
}
