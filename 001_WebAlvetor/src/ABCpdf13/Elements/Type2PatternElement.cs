/*
 * Wraps a PDF pattern dictionary whose pattern type must be 2, giving typed access to its shading,
 * matrix and graphics-state entries and checking them in Validate. Each object-valued property
 * getter resolves its entry on first read and keeps the result in a protected field, and
 * ClearCache drops those fields so the next read goes back to the dictionary. GetRequiredEntries
 * and GetEntryVersion add this type's own keys to the base class answers. Validate visits the keys
 * in a fixed order, calling validation.Start with each key before the checks that belong to it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Type 2 pattern.
    /// </summary>
    public class Type2PatternElement : PatternElement
    {
        private static class FactoryHolder
        {
            public static Factory Instance;
        }

        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ShadingElement mEntryShading;
        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryMatrix;
        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected GraphicsStateParameterElement mEntryExtGState;

        ///<summary/>
        public Type2PatternElement() { }
        /// <summary/>
        public Type2PatternElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false result from Assign means the atom could not be bound as this element, so
            // construction fails with ArgumentException rather than leaving an unbound instance.
            if (!Assign(atom, host)) throw new ArgumentException(WebAlvetor.ABCpdf13.am.bkj(1512992882));
        }
        /// <summary/>
        public Type2PatternElement(IndirectObject obj)
            : this()
        {
            // Same rule as the atom constructor, applied to a whole indirect object.
            if (!Assign(obj)) throw new ArgumentException(WebAlvetor.ABCpdf13.am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="relation">The related object from where to grab the compatibility settings and document context.</param>
        /// <param name="options">Specifies if the object is to be indirect or direct.</param>
        public Type2PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default neither branch runs, so Indirect keeps whatever value
            // it already had before Create builds the object in the relation's host.
            if (options == CreationOptions.Indirect) Indirect = true;
            else if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        ///<summary>
        ///Returns a new element with all data and subobjects cloned from this element.
		///This function is useful if you wish to copy an object, taking with it all subobjects.
        ///</summary>
        public override object Clone()
        {
            // Passing the current Indirect flag makes the copy direct or indirect just as this
            // element is.
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the keys read by EntryPatternType and EntryShading are required; the matrix and
            // ExtGState keys stay optional but still get versions in GetEntryVersion.
            entries.AddRange(new string[]
            {
                WebAlvetor.ABCpdf13.am.bkj(1513009548),
                WebAlvetor.ABCpdf13.am.bkj(1512977515),
            });
        }
        /// <summary>
        /// Gets the earliest version of the specification in which this entry was applicable.
        /// </summary>
        /// <param name="entry">The entry key.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A base answer other than None wins, so only keys the base class does not know reach
            // the comparisons below; an unknown key falls through and returns None.
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.None) return ret;

            if (entry == WebAlvetor.ABCpdf13.am.bkj(1513009548))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1512977515))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1512977176))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1512977546))
            {
                return PDFVersion.PDF10;
            }
            return ret;
        }
        /// <summary>
        /// Validates the element and every subelement it references directly.
        /// </summary>
        /// <param name="validation">The object controlling the validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish(this) is called even when
                // Start declines the element.
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513009548));
                Nullable<int> vPATTERNTYPE = EntryPatternType;
                if (!vPATTERNTYPE.HasValue) validation.ReportMissingRequiredEntry();
                // An absent value is reported as missing, while a present one such as 1 is
                // reported as incorrect with the text "1".
                if (vPATTERNTYPE.HasValue && vPATTERNTYPE.GetValueOrDefault() != 2) validation.ReportIncorrectEntryValue(vPATTERNTYPE.ToString());

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1512977515));
                ShadingElement vSHADING = EntryShading;
                if (vSHADING == null) validation.ReportMissingRequiredEntry();
                // The shading is validated with the same Validation object, so its problems are
                // added to this run.
                if (vSHADING != null) vSHADING.Validate(validation);

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1512977176));
                IList<double> vMATRIX = EntryMatrix;
                if (vMATRIX != null)
                {
                    int vMATRIXcount = vMATRIX.Count;
                    // The matrix is optional, but when present it must hold exactly 6 numbers; a
                    // 4-number array is reported as expected 6, found 4, and its items are still
                    // read.
                    if (vMATRIXcount != 6) validation.ReportIncorrectNumberOfEntries(6, vMATRIXcount);
                    try
                    {
                        // Items are read while the array's ValidationContext is set, and the
                        // finally clears it even if a read throws, leaving the outer catch to
                        // report the exception.
                        mEntryMatrix.ValidationContext = ValidationContext;
                        for (int i = 0; i < vMATRIXcount; i++)
                        {
                            double vMATRIXval = vMATRIX[i];
                        }
                    }
                    finally { mEntryMatrix.ValidationContext = null; }
                }

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1512977546));
                GraphicsStateParameterElement vEXTGSTATE = EntryExtGState;
                // ExtGState is optional, so it is validated only when present and its absence is
                // not reported.
                if (vEXTGSTATE != null) vEXTGSTATE.Validate(validation);
            }
            catch (Exception ex)
            {
                // An exception from any check is reported against this element instead of escaping
                // Validate.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets/Sets the PatternType entry.
        /// </summary>
        public Nullable<int> EntryPatternType
        {
            get { return GetNum(WebAlvetor.ABCpdf13.am.bkj(1513009548)); }
            set { SetNum(WebAlvetor.ABCpdf13.am.bkj(1513009548), value); }
        }
        /// <summary>
        /// Gets/Sets the Shading entry.
        /// </summary>
        public ShadingElement EntryShading
        {
            get
            {
                // The resolved shading is cached; if the entry is absent the field stays null and
                // the lookup repeats on the next read.
                if (mEntryShading == null) mEntryShading = GetElement<ShadingElement>(WebAlvetor.ABCpdf13.am.bkj(1512977515), false, ElementFactories.AutodetectFactory);
                return mEntryShading;
            }
            set
            {
                // Storing SetElement's result keeps the cached element in step with the value just
                // written.
                mEntryShading = SetElement<ShadingElement>(WebAlvetor.ABCpdf13.am.bkj(1512977515), false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// Gets/Sets the Matrix entry.
        /// </summary>
        public IList<double> EntryMatrix
        {
            get
            {
                if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1512977176), false, AtomicTypes.Numbers);
                return mEntryMatrix;
            }
            set
            {
                mEntryMatrix = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1512977176), AtomicTypes.Numbers, mEntryMatrix, value);
            }
        }
        /// <summary>
        /// Gets/Sets the ExtGState entry.
        /// </summary>
        public GraphicsStateParameterElement EntryExtGState
        {
            get
            {
                // Unlike the shading, this entry is resolved with no factory.
                if (mEntryExtGState == null) mEntryExtGState = GetElement<GraphicsStateParameterElement>(WebAlvetor.ABCpdf13.am.bkj(1512977546), false, null);
                return mEntryExtGState;
            }
            set
            {
                mEntryExtGState = SetElement<GraphicsStateParameterElement>(WebAlvetor.ABCpdf13.am.bkj(1512977546), false, null, value);
            }
        }

        /// <summary>
        /// Clears all cached information resulting from parses of this table.
        /// </summary>
        public override void ClearCache()
        {
            // Clearing the three fields after the base cache makes every cached entry rebuild from
            // the dictionary on its next read; EntryPatternType reads the dictionary each time, so
            // it has no field to clear.
            base.ClearCache();
            mEntryShading = null;
            mEntryMatrix = null;
            mEntryExtGState = null;
        }
    }
}
