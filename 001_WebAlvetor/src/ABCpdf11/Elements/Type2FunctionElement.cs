using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    ///<summary>
    ///Holds data described in PDF: Type 2 Function Dictionary.
    ///</summary><remarks>
    ///Type 2 Function Dictionaries describe an exponential interpolation.
    ///</remarks>
    public class Type2FunctionElement : FunctionElement
    {
        /// <summary>
        /// Cached view of the C0 array; stays null until EntryC0 is first read, and ClearCache
        /// resets it so the next read goes back to the dictionary.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC1;

        ///<summary>
        ///Initializes a new instance of <see cref="Type2FunctionElement"/>.
        ///</summary><remarks>
        ///You create a Type 2 Function Dictionary by either setting <see cref="Document.Function"/> equal to a new Type2FunctionElement or by calling <see cref="Document.AddFunction()"/>.
        ///</remarks>
        public Type2FunctionElement()
            : base() { }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2FunctionElement"/> and adds the underlying object to <see cref="WebAlvetor.ABCpdf11.Atoms.Atom.Document"/> referenced by host.
        ///</summary>
        ///<param name="atom">
        ///An <see cref="Atoms.Atom"/> containing a reference to or actual instance of <see cref="Objects.IndirectObject"/>.
        ///</param>
        ///<param name="host">
        ///Indirect host used as reference when indirect references are followed.
        ///</param>
        ///<exception cref="ArgumentException">
        ///Thrown when the Type2FunctionElement cannot be created from the underlying data.
        ///</exception>
        public Type2FunctionElement(Atoms.Atom atom, IndirectObject host)
            : this()
        {
            // Assign returning false means the atom could not be bound as this element, so the
            // constructor throws rather than leave an element with no underlying object.
            if (!Assign(atom, host)) throw new System.ArgumentException("Could not create Type2FunctionElement from Atom.");
        }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2FunctionElement"/> referencing obj.
        ///</summary>
        ///<param name="obj">
        ///The <see cref="Objects.IndirectObject"/> that will be referenced by the new <see cref="Type2FunctionElement"/>.
        ///</param>
        ///<exception cref="ArgumentException">
        ///Thrown when the Type2FunctionElement cannot be created from the underlying data.
        ///</exception>
        public Type2FunctionElement(IndirectObject obj)
            : this()
        {
            // Same rule as the atom constructor: an object that cannot be assigned makes
            // construction fail with an ArgumentException.
            if (!Assign(obj)) throw new System.ArgumentException("Could not create Type2FunctionElement from IndirectObject.");
        }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2FunctionElement"/>.
        ///</summary>
        ///<param name="relation">
        ///An existing <see cref="Element"/> which will be used as reference when creating the <see cref="Type2FunctionElement"/>.
        ///</param>
        ///<param name="options">
        ///The optional <see cref="CreationOptions"/> of the <see cref="PatternElement"/>.
        ///</param>
        public Type2FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect and Direct force the flag; Default leaves whatever the base
            // constructor chose, and the flag must be set before Create so the new object is made
            // in that form.
            if (options == CreationOptions.Indirect)
            {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                this.Indirect = false;
            }
            // The new dictionary is created in the same host as relation, so relation must already
            // belong to a document.
            Create(relation.Host);
        }

        ///<summary>
        ///Returns a copy of this <see cref="Element"/>.
        ///</summary>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Adds to the base list rather than replacing it, so the base class's required entries
        /// stay in front of FunctionType and N.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new [] { "FunctionType", "N" });
        }

        ///<summary>
        ///Get minimum required <see cref="PDFVersion"/> of a specified entry.
        ///</summary>
        ///<param name="entry">PDF entry</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first for entries it owns; only names it reports as Unknown
            // fall through to the Type 2 function entries.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.Unknown)
                return result;
            // Any name not listed here stays Unknown, which tells callers the entry is not defined
            // for this dictionary.
            switch (entry)
            {
                case "C0":
                case "C1":
                case "FunctionType":
                case "N":
                    result = PDFVersion.PDF10;
                    break;
            }
            return result;
        }

        ///<summary>
        ///Validates underlying data and all children.
        ///</summary><remarks>
        ///Validation of <see cref="Document"/> may take a long time depending on the complexity of the element structure (i.e. links between elements).
        ///<para>
        ///The same element may be validated several times. This is the case if two separate element chains share the same element.
        ///</para>
        ///<para>
        ///To speed up the validation process the result of each element validation is written to <see cref="Validation.Cache"/> This is done by calling <see cref="Validation.SetValidationResult(Element, long)"/>.
        ///If the same element is validated again we can force <see cref="Validation"/> return immediately by returning false using <see cref="Validation.Start(Element)"/>.
        ///Use a new <see cref="Validation"/> instance or remove elements from <see cref="Validation.Cache"/> if it is done because elements may have changed since last validation.
        ///</para>
        ///<para>
        ///Some validators may require <see cref="Validation"/> to be setup before prior to validation. This should be done for <see cref="ElementFactory"/> using
        ///<see cref="Validation.SetElementFactory(ElementFactory)"/> and for flatten filters using <see cref="Validation.SetFilters(FilterSet)"/>.
        ///<para>
        ///</para>
        ///Each <see cref="Element"/>  fills out a number of validation strings which cover the entire spectrum from PDF syntax to technical issues.
        ///<para>
        ///Validation strings are lowercase without spaces. They build a taxonomic structure of the element. I.e. to get the to the value of min length of
        ///wrapped annotation use "wrappedannotation.content.length.min". For validation strings see <see cref="Validation"/>
        ///</para>
        ///</remarks>
        ///<param name="validation">
        ///The instance of <see cref="Validation"/> where the result of the validation will be applied to.
        ///</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element was already validated in this run, so
                // shared elements are checked once and cycles end here.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after the base validation so the base class cannot clear it, and cleared in
                // the finally block so no later access reports into this run.
                ValidationContext = validation;
                validation.Start("FunctionType");
                System.Nullable<int> functionType = this.EntryFunctionType;
                checked
                {
                    // A missing FunctionType is reported as missing, and a present one that is not
                    // 2 is reported as wrong; the two checks never both fire.
                    if (!functionType.HasValue)
                    validation.ReportMissingRequiredEntry();
                    if (functionType.HasValue)
                    {
                        if (functionType.GetValueOrDefault() != 2)
                        validation.ReportIncorrectEntryValue(functionType.ToString());
                    }
                    // Variable: C0
                    validation.Start("C0");
                    // C0 is optional, so a null array adds no report; only the values of a present
                    // array are read.
                    IList<double> c0 = EntryC0;
                    if (c0 != null)
                    {
                        int c0Count = c0.Count;
                        try
                        {
                            // While the context is set, reading each element lets the array report
                            // out-of-range values; the finally block detaches it even if a read
                            // throws.
                            mEntryC0.ValidationContext = ValidationContext;
                            for(int i = 0; i < c0Count; i++)
                            {
                                // The value is read only for the range check that the read
                                // triggers; nothing else uses it.
                                var valuec0 = c0[i]; // Validated by validation ranges
                            }
                        }
                        finally
                        {
                            mEntryC0.ValidationContext = null;
                        }
                    }
                    // Variable: C1
                    validation.Start("C1");
                    // Unlike C0 and C1 elsewhere, no length check ties C1 to C0 here; only each
                    // value is read.
                    IList<double> c1 = EntryC1;
                    if (c1 != null)
                    {
                        int c1Count = c1.Count;
                        try
                        {
                            // Attached only for the loop and detached in finally, so later reads
                            // of C1 outside validation do not report.
                            mEntryC1.ValidationContext = ValidationContext;
                            for(int j = 0; j < c1Count; j++)
                            {
                                var valuec1 = c1[j]; // Validated by validation ranges
                            }
                        }
                        finally
                        {
                            mEntryC1.ValidationContext = null;
                        }
                    }
                    validation.Start("N");
                    // N is the only required entry read without a range loop; absence is the only
                    // failure reported for it.
                    System.Nullable<double> n = EntryN;
                    if (!n.HasValue)
                    validation.ReportMissingRequiredEntry();
                }
            }
            catch(System.Exception ex)
            {
                // Any exception during validation is recorded against this element instead of
                // escaping, so validation of other elements can go on.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                // Finish runs on every path, including the early return when Start declined, so
                // each Start(this) is paired with a Finish.
                validation.Finish(this);
            }
        }

        ///<summary>
        ///C0: (Optional; type number[] or colorant-value) An array of <term>n</term> numbers defining the interval represented by the domain value 0.0 (see <see cref="EntryDomain"/>).
        ///</summary><remarks>
        ///These are the color component values to be produced by the function when x is 0. The length of the array must be the same as that of <see cref="EntryC1"/>.
        ///</remarks>
        public IList<double> EntryC0
        {
            get
            {
                // The wrapper is fetched once and cached; the false argument is passed on every
                // read of this entry.
                if (mEntryC0 == null)
                    mEntryC0 = GetAtomicArrayElement<double>("C0", false, AtomicTypes.Numbers);
                return mEntryC0;
            }
            set
            {
                // The setter stores the wrapper SetAtomicArrayElement returns, so the cache and
                // the dictionary stay in step after a write.
                mEntryC0 = SetAtomicArrayElement<double>("C0", AtomicTypes.Numbers, mEntryC0, value);
            }
        }

        ///<summary>
        ///C1: (Recommended; type number[] or colorant-value) An array of <term>n</term> numbers defining the interval represented by the domain value 1.0 (see <see cref="EntryDomain"/>).
        ///</summary><remarks>
        ///These are the color component values to be produced by the function when x is 1.
        ///<para>C1 is recommended but not required; it does not have a default value.</para>
        ///</remarks>
        public IList<double> EntryC1
        {
            get
            {
                if (mEntryC1 == null)
                    mEntryC1 = GetAtomicArrayElement<double>("C1", false, AtomicTypes.Numbers);
                return mEntryC1;
            }
            set
            {
                mEntryC1 = SetAtomicArrayElement<double>("C1", AtomicTypes.Numbers, mEntryC1, value);
            }
        }

        ///<summary>
        ///N: (Required; type number) The interpolation exponent.
        ///</summary><remarks>
        ///Each input value x will return n values, given by yj = C0j + xN × (C1j - C0j), for 0 <= j < n.
        ///</remarks>
        public System.Nullable<double> EntryN
        {
            get
            {
                // Not cached: every read and write goes straight to the dictionary, so ClearCache
                // has nothing to reset for N.
                return GetReal("N");
            }
            set
            {
                SetReal("N", value);
            }
        }

        ///<summary>
        ///Clear Element cache.
        ///</summary><remarks>
        ///Correct use of <see cref="ClearCache"/> can dramatically increase performance.
        ///</remarks>
        public override void ClearCache()
        {
            // Base caches are cleared first, then the C0 and C1 wrappers, so the next read of
            // either entry fetches it again.
            base.ClearCache();
            mEntryC0 = null;
            mEntryC1 = null;
        }
    }
}
