/*
 * Wraps a PDF axial shading dictionary (shading type 2), giving typed access to its coordinates,
 * domain, function list and extend flags, and checking them in Validate. Each array property is
 * resolved from the dictionary on first read and cached in a protected field until its setter or
 * ClearCache replaces it. GetRequiredEntries names the shading-type, coords and function keys as
 * required, and GetEntryVersion covers those plus the optional domain and extend keys. Validate
 * checks the keys in order, validating each function in the function array with the same
 * Validation object.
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
    /// Shading Type 2 - Axial.
    /// </summary>
    public class Type2ShadingElement : ShadingElement
    {
        private static class FactoryHolder
        {
            public static Factory Instance;
        }

        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryCoords;
        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryDomain;
        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FunctionElement> mEntryFunction;
        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<bool> mEntryExtend;

        ///<summary/>
        public Type2ShadingElement() { }
        /// <summary/>
        public Type2ShadingElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false result from Assign means the atom could not be bound as this element, so
            // construction fails with ArgumentException.
            if (!Assign(atom, host)) throw new ArgumentException(WebAlvetor.ABCpdf13.am.bkj(1512992882));
        }
        /// <summary/>
        public Type2ShadingElement(IndirectObject obj)
            : this()
        {
            // Same rule for an indirect object.
            if (!Assign(obj)) throw new ArgumentException(WebAlvetor.ABCpdf13.am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="relation">The related object from where to grab the compatibility settings and document context.</param>
        /// <param name="options">Specifies if the object is to be indirect or direct.</param>
        public Type2ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default neither branch runs, so Indirect keeps its current
            // value before Create builds the object in the relation's host.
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
            // The clone keeps this element's direct or indirect form.
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Three keys are required here: those read by EntryShadingType, EntryCoords and
            // EntryFunction, added after the base class entries.
            entries.AddRange(new string[]
            {
                WebAlvetor.ABCpdf13.am.bkj(1513009554),
                WebAlvetor.ABCpdf13.am.bkj(1513016998),
                WebAlvetor.ABCpdf13.am.bkj(1513017025),
            });
        }
        /// <summary>
        /// Gets the earliest version of the specification in which this entry was applicable.
        /// </summary>
        /// <param name="entry">The entry key.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Keys known to the base class keep its version; only the five keys tested below are
            // answered here, and any other key returns None.
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.None) return ret;

            if (entry == WebAlvetor.ABCpdf13.am.bkj(1513009554))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1513016998))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1513007200))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1513017025))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1513017011))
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
                // Returning here still runs the finally block, so ValidationContext is reset and
                // Finish(this) is called.
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513009554));
                Nullable<int> vSHADINGTYPE = EntryShadingType;
                if (!vSHADINGTYPE.HasValue) validation.ReportMissingRequiredEntry();
                // An absent shading type is reported as missing; a present value other than 2,
                // such as 3, is reported as incorrect with the text "3".
                if (vSHADINGTYPE.HasValue && vSHADINGTYPE.GetValueOrDefault() != 2) validation.ReportIncorrectEntryValue(vSHADINGTYPE.ToString());

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513016998));
                IList<double> vCOORDS = EntryCoords;
                // Coords is required, so null is reported as missing and the count check below is
                // skipped.
                if (vCOORDS == null) validation.ReportMissingRequiredEntry();
                if (vCOORDS != null)
                {
                    int vCOORDScount = vCOORDS.Count;
                    // Coords must hold exactly 4 numbers; a 6-number array is reported as expected
                    // 4, found 6, and all 6 items are still read.
                    if (vCOORDScount != 4) validation.ReportIncorrectNumberOfEntries(4, vCOORDScount);
                    try
                    {
                        // The array's ValidationContext is set only while its items are read and
                        // is cleared in finally even if a read throws.
                        mEntryCoords.ValidationContext = ValidationContext;
                        for (int i = 0; i < vCOORDScount; i++)
                        {
                            double vCOORDSval = vCOORDS[i];
                        }
                    }
                    finally { mEntryCoords.ValidationContext = null; }
                }

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513007200));
                IList<double> vDOMAIN = EntryDomain;
                if (vDOMAIN != null)
                {
                    int vDOMAINcount = vDOMAIN.Count;
                    // Domain is optional but, when present, must have exactly 2 numbers; an empty
                    // array is reported as expected 2, found 0.
                    if (vDOMAINcount != 2) validation.ReportIncorrectNumberOfEntries(2, vDOMAINcount);
                    try
                    {
                        mEntryDomain.ValidationContext = ValidationContext;
                        for (int i = 0; i < vDOMAINcount; i++)
                        {
                            double vDOMAINval = vDOMAIN[i];
                        }
                    }
                    finally { mEntryDomain.ValidationContext = null; }
                }

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513017025));
                ArrayElement<FunctionElement> vFUNCTION = EntryFunction;
                // The function array is required, but no length is enforced here, so a one-item
                // array and a longer one pass the same checks.
                if (vFUNCTION == null) validation.ReportMissingRequiredEntry();
                if (vFUNCTION != null)
                {
                    int vFUNCTIONcount = vFUNCTION.Count;
                    try
                    {
                        mEntryFunction.ValidationContext = ValidationContext;
                        for (int i = 0; i < vFUNCTIONcount; i++)
                        {
                            FunctionElement vFUNCTIONval = vFUNCTION[i];
                            // Null items are skipped; each non-null function is validated
                            // recursively, so problems in functions join this run.
                            if (vFUNCTIONval != null) vFUNCTIONval.Validate(validation);
                        }
                    }
                    finally { mEntryFunction.ValidationContext = null; }
                }

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513017011));
                IList<bool> vEXTEND = EntryExtend;
                if (vEXTEND != null)
                {
                    int vEXTENDcount = vEXTEND.Count;
                    // Extend is optional but, when present, must hold exactly 2 booleans.
                    if (vEXTENDcount != 2) validation.ReportIncorrectNumberOfEntries(2, vEXTENDcount);
                    try
                    {
                        mEntryExtend.ValidationContext = ValidationContext;
                        for (int i = 0; i < vEXTENDcount; i++)
                        {
                            bool vEXTENDval = vEXTEND[i];
                        }
                    }
                    finally { mEntryExtend.ValidationContext = null; }
                }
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
        /// Gets/Sets the Coords entry.
        /// </summary>
        public IList<double> EntryCoords
        {
            get
            {
                // If the entry is absent the field stays null and the lookup repeats on the next
                // read.
                if (mEntryCoords == null) mEntryCoords = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1513016998), false, AtomicTypes.Numbers);
                return mEntryCoords;
            }
            set
            {
                mEntryCoords = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1513016998), AtomicTypes.Numbers, mEntryCoords, value);
            }
        }
        /// <summary>
        /// Gets/Sets the Domain entry.
        /// </summary>
        public IList<double> EntryDomain
        {
            get
            {
                // Domain is cached the same way, as an array of numbers.
                if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1513007200), false, AtomicTypes.Numbers);
                return mEntryDomain;
            }
            set
            {
                mEntryDomain = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1513007200), AtomicTypes.Numbers, mEntryDomain, value);
            }
        }
        /// <summary>
        /// Gets/Sets the Function entry.
        /// </summary>
        public ArrayElement<FunctionElement> EntryFunction
        {
            get
            {
                // Items are built through AutodetectFactory, so each function's concrete element
                // type is chosen by that factory.
                if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(WebAlvetor.ABCpdf13.am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
                return mEntryFunction;
            }
            set
            {
                // The setter passes the same flags and factory as the getter and caches whatever
                // SetArrayElement returns.
                mEntryFunction = SetArrayElement<FunctionElement>(WebAlvetor.ABCpdf13.am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// Gets/Sets the Extend entry.
        /// </summary>
        public IList<bool> EntryExtend
        {
            get
            {
                // Extend is read as booleans rather than numbers, so its items are bool values.
                if (mEntryExtend == null) mEntryExtend = GetAtomicArrayElement<bool>(WebAlvetor.ABCpdf13.am.bkj(1513017011), false, AtomicTypes.Booleans);
                return mEntryExtend;
            }
            set
            {
                mEntryExtend = SetAtomicArrayElement<bool>(WebAlvetor.ABCpdf13.am.bkj(1513017011), AtomicTypes.Booleans, mEntryExtend, value);
            }
        }

        /// <summary>
        /// Clears all cached information resulting from parses of this table.
        /// </summary>
        public override void ClearCache()
        {
            // Clearing all four fields after the base cache makes every array rebuild from the
            // dictionary on next access; EntryShadingType has no cached field to clear.
            base.ClearCache();
            mEntryCoords = null;
            mEntryDomain = null;
            mEntryFunction = null;
            mEntryExtend = null;
        }
    }
}
