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
    /// Function Type 2 - Exponential Interpolation.
    /// </summary>
    public class Type2FunctionElement : FunctionElement
    {
        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC0;
        ///<summary/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC1;

        ///<summary/>
        public Type2FunctionElement() { }
        /// <summary/>
        public Type2FunctionElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(WebAlvetor.ABCpdf13.am.bkj(1512992882));
        }
        /// <summary/>
        public Type2FunctionElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(WebAlvetor.ABCpdf13.am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="relation">The related object from where to grab the compatibility settings and document context.</param>
        /// <param name="options">Specifies if the object is to be indirect or direct.</param>
        public Type2FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves Indirect unchanged, so the base class's default is used. This must be
            // set before Create.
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
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These are added on top of the base class's required keys. They are the keys checked
            // for absence in Validate.
            entries.AddRange(new string[]
            {
                WebAlvetor.ABCpdf13.am.bkj(1513009593),
                WebAlvetor.ABCpdf13.am.bkj(1512993842),
            });
        }
        /// <summary>
        /// Gets the earliest version of the specification in which this entry was applicable.
        /// </summary>
        /// <param name="entry">The entry key.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base class take its version. Only keys it reports as None are
            // looked up here. Unknown keys also return None.
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.None) return ret;

            if (entry == WebAlvetor.ABCpdf13.am.bkj(1513009593))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1513017040))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1513017001))
            {
                return PDFVersion.PDF10;
            }
            else if (entry == WebAlvetor.ABCpdf13.am.bkj(1512993842))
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
            // Any exception during validation is reported instead of being thrown to the caller.
            // The finally block always clears the context and finishes this element, even after an
            // early return.
            try
            {
                // Start returning false means this element should not be validated, for example
                // because it has already been visited. The finally block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);

                // This is set after base validation, so the base class never sees this context. It
                // is cleared in the finally block.
                ValidationContext = validation;

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513009593));
                // A missing value and a wrong value are reported separately, so an absent entry
                // never also reports an incorrect value. Only the value 2 is accepted for this
                // function type.
                Nullable<int> vFUNCTIONTYPE = EntryFunctionType;
                if (!vFUNCTIONTYPE.HasValue) validation.ReportMissingRequiredEntry();
                if (vFUNCTIONTYPE.HasValue && vFUNCTIONTYPE.GetValueOrDefault() != 2) validation.ReportIncorrectEntryValue(vFUNCTIONTYPE.ToString());

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513017040));
                IList<double> vC0 = EntryC0;
                // This entry is optional, so a null array reports nothing. Its length is not
                // checked here.
                if (vC0 != null)
                {
                    int vC0count = vC0.Count;
                    try
                    {
                        // The array carries the validation context only while its items are read,
                        // so any problem found while reading an item is reported to this
                        // validation. The finally block removes the context even if a read throws.
                        mEntryC0.ValidationContext = ValidationContext;
                        for (int i = 0; i < vC0count; i++)
                        {
                            double vC0val = vC0[i];
                        }
                    }
                    finally { mEntryC0.ValidationContext = null; }
                }

                // This entry is handled the same way as the previous one: it is optional, any
                // length is accepted, and each item is read with the context attached.
                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1513017001));
                IList<double> vC1 = EntryC1;
                if (vC1 != null)
                {
                    int vC1count = vC1.Count;
                    try
                    {
                        mEntryC1.ValidationContext = ValidationContext;
                        for (int i = 0; i < vC1count; i++)
                        {
                            double vC1val = vC1[i];
                        }
                    }
                    finally { mEntryC1.ValidationContext = null; }
                }

                validation.Start(WebAlvetor.ABCpdf13.am.bkj(1512993842));
                // This entry is required, so its absence is reported. Any numeric value is
                // accepted, and no range check is made.
                if (!EntryN.HasValue) validation.ReportMissingRequiredEntry();
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets/Sets the C0 entry.
        /// </summary>
        public IList<double> EntryC0
        {
            get
            {
                // The wrapper is cached on first read and reused. ClearCache drops it so the next
                // read parses the dictionary again.
                if (mEntryC0 == null) mEntryC0 = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1513017040), false, AtomicTypes.Numbers);
                return mEntryC0;
            }
            set
            {
                // The setter stores whatever wrapper the helper returns, so the cache stays in
                // step with the dictionary.
                mEntryC0 = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1513017040), AtomicTypes.Numbers, mEntryC0, value);
            }
        }
        /// <summary>
        /// Gets/Sets the C1 entry.
        /// </summary>
        public IList<double> EntryC1
        {
            get
            {
                if (mEntryC1 == null) mEntryC1 = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1513017001), false, AtomicTypes.Numbers);
                return mEntryC1;
            }
            set
            {
                mEntryC1 = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf13.am.bkj(1513017001), AtomicTypes.Numbers, mEntryC1, value);
            }
        }
        /// <summary>
        /// Gets/Sets the N entry.
        /// </summary>
        public Nullable<double> EntryN
        {
            get { return GetReal(WebAlvetor.ABCpdf13.am.bkj(1512993842)); }
            set { SetReal(WebAlvetor.ABCpdf13.am.bkj(1512993842), value); }
        }

        /// <summary>
        /// Clears all cached information resulting from parses of this table.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Cached array wrappers are dropped so the next property read rebuilds them from the
            // current dictionary.
            mEntryC0 = null;
            mEntryC1 = null;
        }
    }
}
