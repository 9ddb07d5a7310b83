using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    ///<summary>
    ///Holds data described in PDF: Type 2 Shading Dictionary.
    ///</summary><remarks>
    ///Type 2 Shading specifies an axial shading.
    ///</remarks>
    public class Type2ShadingElement : ShadingElement
    {
        /// <summary>
        /// Cached Coords array; null until first read and reset by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCoords;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDomain;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<bool> mEntryExtend;

        ///<summary>
        ///Initializes a new instance of <see cref="Type2ShadingElement"/>.
        ///</summary><remarks>
        ///You create a Type 2 Shading Dictionary by either setting <see cref="Document.Shading"/> equal to a new Type2ShadingElement or by calling <see cref="Document.AddShading()"/>.
        ///</remarks>
        public Type2ShadingElement()
            : base() { }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2ShadingElement"/> and adds the underlying object to <see cref="WebAlvetor.ABCpdf11.Atoms.Atom.Document"/> referenced by host.
        ///</summary>
        ///<param name="atom">
        ///An <see cref="Atoms.Atom"/> containing a reference to or actual instance of <see cref="Objects.IndirectObject"/>.
        ///</param>
        ///<param name="host">
        ///Indirect host used as reference when indirect references are followed.
        ///</param>
        ///<exception cref="ArgumentException">
        ///Thrown when the Type2ShadingElement cannot be created from the underlying data.
        ///</exception>
        public Type2ShadingElement(Atoms.Atom atom, IndirectObject host)
            : this()
        {
            // Construction throws when the atom cannot be assigned as this shading type.
            if (!Assign(atom, host)) throw new System.ArgumentException("Could not create Type2ShadingElement from Atom.");
        }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2ShadingElement"/> referencing obj.
        ///</summary>
        ///<param name="obj">
        ///The <see cref="Objects.IndirectObject"/> that will be referenced by the new <see cref="Type2ShadingElement"/>.
        ///</param>
        ///<exception cref="ArgumentException">
        ///Thrown when the Type2ShadingElement cannot be created from the underlying data.
        ///</exception>
        public Type2ShadingElement(IndirectObject obj)
            : this()
        {
            // Construction throws when the object cannot be assigned as this shading type.
            if (!Assign(obj)) throw new System.ArgumentException("Could not create Type2ShadingElement from IndirectObject.");
        }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2ShadingElement"/>.
        ///</summary>
        ///<param name="relation">
        ///An existing <see cref="Element"/> which will be used as reference when creating the <see cref="Type2ShadingElement"/>.
        ///</param>
        ///<param name="options">
        ///The optional <see cref="CreationOptions"/> of the <see cref="ShadingElement"/>.
        ///</param>
        public Type2ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the two explicit options change Indirect; this must happen before Create builds
            // the object.
            if (options == CreationOptions.Indirect)
            {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                this.Indirect = false;
            }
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
        /// ShadingType, Coords and Function are added after the base class's required entries.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new [] { "ShadingType", "Coords", "Function" });
        }

        ///<summary>
        ///Get minimum required <see cref="PDFVersion"/> of a specified entry.
        ///</summary>
        ///<param name="entry">PDF entry</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base-owned entries keep the version the base class reports; the switch covers only
            // Type 2 shading names.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.Unknown)
                return result;
            switch (entry)
            {
                case "ShadingType":
                case "Coords":
                case "Domain":
                case "Function":
                case "Extend":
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
                // Returns early when this shading was already validated in this run, such as when
                // several patterns share it.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("ShadingType");
                System.Nullable<int> shadingType = this.EntryShadingType;
                // One counter is shared by the Coords, Domain and Extend loops; each loop resets
                // it to zero, so the order of the loops does not matter.
                int i;
                checked
                {
                    if (!shadingType.HasValue)
                    validation.ReportMissingRequiredEntry();
                    if (shadingType.HasValue)
                    {
                        if (shadingType.GetValueOrDefault() != 2)
                        validation.ReportIncorrectEntryValue(shadingType.ToString());
                    }
                    // Variable: Coords
                    validation.Start("Coords");
                    IList<double> coords = EntryCoords;
                    // Coords is required: null is reported as missing, and a present array must
                    // hold exactly 4 numbers, for example x0 y0 x1 y1.
                    if(coords == null) validation.ReportMissingRequiredEntry();
                    if (coords != null)
                    {
                        int coordsCount = coords.Count;
                        // The count is reported when wrong, but every present value is still read
                        // for its range check.
                        if(coordsCount != 4)
                            validation.ReportIncorrectNumberOfEntries(4, coordsCount);
                        try
                        {
                            mEntryCoords.ValidationContext = ValidationContext;
                            for(i = 0; i < coordsCount; i++)
                            {
                                var valuecoords = coords[i]; // Validated by validation ranges
                            }
                        }
                        finally
                        {
                            mEntryCoords.ValidationContext = null;
                        }
                    }
                    // Variable: Domain
                    validation.Start("Domain");
                    IList<double> domain = EntryDomain;
                    // Domain is optional, so absence is not reported; a present Domain must hold
                    // exactly 2 numbers.
                    if (domain != null)
                    {
                        int domainCount = domain.Count;
                        if(domainCount != 2)
                            validation.ReportIncorrectNumberOfEntries(2, domainCount);
                        try
                        {
                            mEntryDomain.ValidationContext = ValidationContext;
                            for(i = 0; i < domainCount; i++)
                            {
                                var valuedomain = domain[i]; // Validated by validation ranges
                            }
                        }
                        finally
                        {
                            mEntryDomain.ValidationContext = null;
                        }
                    }
                    // Variable: Function
                    validation.Start("Function");
                    ArrayElement<FunctionElement> function = EntryFunction;
                    // Function is required; each non-null function in the array is validated in
                    // turn, and null members are skipped without a report.
                    if(function == null) validation.ReportMissingRequiredEntry();
                    if (function != null)
                    {
                        int functionCount = function.Count;
                        try
                        {
                            mEntryFunction.ValidationContext = ValidationContext;
                            // The loop uses != rather than <, which ends at the same point because
                            // j starts at zero and goes up by one.
                            for(int j = 0; j != functionCount; j++)
                            {
                                FunctionElement valuefunction = function[j];
                                if (valuefunction != null)
                                    valuefunction.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryFunction.ValidationContext = null;
                        }
                    }
                    // Variable: Extend
                    validation.Start("Extend");
                    IList<bool> extend = EntryExtend;
                    // Extend is optional; a present array must hold exactly 2 booleans, one for
                    // each end of the axis.
                    if (extend != null)
                    {
                        int extendCount = extend.Count;
                        if(extendCount != 2)
                            validation.ReportIncorrectNumberOfEntries(2, extendCount);
                        try
                        {
                            mEntryExtend.ValidationContext = ValidationContext;
                            for(i = 0; i < extendCount; i++)
                            {
                                var valueextend = extend[i]; // Validated by validation ranges
                            }
                        }
                        finally
                        {
                            mEntryExtend.ValidationContext = null;
                        }
                    }
                }
            }
            catch(System.Exception ex)
            {
                // An exception from any entry or child function is logged against this shading and
                // ends its validation.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                // Always paired with Start(this), even after an early return or an exception.
                validation.Finish(this);
            }
        }

        ///<summary>
        ///Coords: (Required; array) An array of four numbers giving the starting and ending coordinates of the axis, expressed in the shading's target coordinate space.
        ///</summary>
        public IList<double> EntryCoords
        {
            get
            {
                if (mEntryCoords == null)
                    mEntryCoords = GetAtomicArrayElement<double>("Coords", false, AtomicTypes.Numbers);
                return mEntryCoords;
            }
            set
            {
                mEntryCoords = SetAtomicArrayElement<double>("Coords", AtomicTypes.Numbers, mEntryCoords, value);
            }
        }

        ///<summary>
        ///Domain: (Optional; type array) An array of two numbers specifying the limiting values of a parametric variable t.
        ///</summary><remarks>
        ///The variable is considered to vary linearly between these two values as the color gradient varies between the starting and ending points of the axis.
        ///<para>
        ///The variable t becomes the input argument to the color function(s).
        ///</para>
        ///<para>
        ///Default value: [0.0 1.0].
        ///</para>
        ///</remarks>
        public IList<double> EntryDomain
        {
            get
            {
                if (mEntryDomain == null)
                    mEntryDomain = GetAtomicArrayElement<double>("Domain", false, AtomicTypes.Numbers);
                return mEntryDomain;
            }
            set
            {
                mEntryDomain = SetAtomicArrayElement<double>("Domain", AtomicTypes.Numbers, mEntryDomain, value);
            }
        }

        ///<summary>
        ///Function: (Required; function or array of functions) A 1-in,
        ///<term>n</term>-out function or an array of <term>n</term> 1-in, 1-out functions
        ///</summary>
        public ArrayElement<FunctionElement> EntryFunction
        {
            get
            {
                // The arguments passed here let the Function entry be read as an array of
                // functions; each member is built by the autodetect factory.
                if (mEntryFunction == null)
                mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
            return mEntryFunction;
            }
            set
            {
                // Written with the same arguments as the read, so the cached array stays in step
                // with the dictionary.
                mEntryFunction = SetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory, value);
            }
        }

        ///<summary>
        ///Extend: (Optional; type array of two booleans) An array of two boolean values specifying whether to extend the shading beyond the starting and ending points of the axis, respectively (see “Extending Shadings” on page 350).
        ///</summary><remarks>
        ///Default value: [false false].
        ///</remarks>
        public IList<bool> EntryExtend
        {
            get
            {
                // The Extend array is read as booleans, not numbers, and is cached like the
                // numeric arrays.
                if (mEntryExtend == null)
                    mEntryExtend = GetAtomicArrayElement<bool>("Extend", false, AtomicTypes.Booleans);
                return mEntryExtend;
            }
            set
            {
                mEntryExtend = SetAtomicArrayElement<bool>("Extend", AtomicTypes.Booleans, mEntryExtend, value);
            }
        }

        ///<summary>
        ///Clear Element cache.
        ///</summary><remarks>
        ///Correct use of <see cref="ClearCache"/> can dramatically increase performance.
        ///</remarks>
        public override void ClearCache()
        {
            // Base caches first, then all four entry caches; cached child functions are dropped
            // with the array.
            base.ClearCache();
            mEntryCoords = null;
            mEntryDomain = null;
            mEntryFunction = null;
            mEntryExtend = null;
        }
    }
}
