using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    ///<summary>
    ///Holds data described in PDF: Type 2 Pattern Dictionary.
    ///</summary><remarks>
    ///Type 2 Pattern specifies a shading pattern.
    ///</remarks>
    public class Type2PatternElement : PatternElement
    {
        /// <summary>
        /// Cached Shading child; reset by ClearCache so the next read resolves the entry again.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ShadingElement mEntryShading;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected GraphicsStateParameterElement mEntryExtGState;

        ///<summary>
        ///Initializes a new instance of <see cref="Type2PatternElement"/>.
        ///</summary><remarks>
        ///You create a Type 2 Pattern Dictionary by either setting <see cref="Document.Pattern"/> equal to a new Type2PatternElement or by calling <see cref="Document.AddPattern()"/>.
        ///</remarks>
        public Type2PatternElement()
            : base() { }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2PatternElement"/> and adds the underlying object to <see cref="WebAlvetor.ABCpdf11.Atoms.Atom.Document"/> referenced by host.
        ///</summary>
        ///<param name="atom">
        ///An <see cref="Atoms.Atom"/> containing a reference to or actual instance of <see cref="Objects.IndirectObject"/>.
        ///</param>
        ///<param name="host">
        ///Indirect host used as reference when indirect references are followed.
        ///</param>
        ///<exception cref="ArgumentException">
        ///Thrown when the Type2PatternElement cannot be created from the underlying data.
        ///</exception>
        public Type2PatternElement(Atoms.Atom atom, IndirectObject host)
            : this()
        {
            // If the atom cannot be assigned as a Type 2 pattern, construction fails instead of
            // producing an unbound element.
            if (!Assign(atom, host)) throw new System.ArgumentException("Could not create Type2PatternElement from Atom.");
        }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2PatternElement"/> referencing obj.
        ///</summary>
        ///<param name="obj">
        ///The <see cref="Objects.IndirectObject"/> that will be referenced by the new <see cref="Type2PatternElement"/>.
        ///</param>
        ///<exception cref="ArgumentException">
        ///Thrown when the Type2PatternElement cannot be created from the underlying data.
        ///</exception>
        public Type2PatternElement(IndirectObject obj)
            : this()
        {
            // An object that Assign rejects makes this constructor throw an ArgumentException.
            if (!Assign(obj)) throw new System.ArgumentException("Could not create Type2PatternElement from IndirectObject.");
        }

        ///<summary>
        ///Initializes a new instance of <see cref="Type2PatternElement"/>.
        ///</summary>
        ///<param name="relation">
        ///An existing <see cref="Element"/> which will be used as reference when creating the <see cref="Type2PatternElement"/>.
        ///</param>
        ///<param name="options">
        ///The optional <see cref="CreationOptions"/> of the <see cref="PatternElement"/>.
        ///</param>
        public Type2PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect and Direct override the flag before Create runs; Default keeps the base
            // choice.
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
        /// PatternType and Shading are appended after whatever the base class requires.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new [] { "PatternType", "Shading" });
        }

        ///<summary>
        ///Get minimum required <see cref="PDFVersion"/> of a specified entry.
        ///</summary>
        ///<param name="entry">PDF entry</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base class keep its version; only Unknown results are looked up
            // in the switch below.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.Unknown)
                return result;
            switch (entry)
            {
                case "PatternType":
                case "Shading":
                case "Matrix":
                case "ExtGState":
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
                // An element already validated in this run returns at once, which stops repeated
                // work and loops through shared children.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("PatternType");
                System.Nullable<int> patternType = this.EntryPatternType;
                checked
                {
                    // Missing and wrong PatternType are separate reports; a value other than 2 is
                    // rejected even though 1 is a valid pattern type in general.
                    if (!patternType.HasValue)
                    validation.ReportMissingRequiredEntry();
                    if (patternType.HasValue)
                    {
                        if (patternType.GetValueOrDefault() != 2)
                        validation.ReportIncorrectEntryValue(patternType.ToString());
                    }
                    validation.Start("Shading");
                    ShadingElement shading = EntryShading;
                    // Shading is required, so null is reported; a present shading is validated
                    // recursively within the same run.
                    if(shading == null) validation.ReportMissingRequiredEntry();
                    if(shading != null)
                        shading.Validate(validation);
                    // Variable: Matrix
                    validation.Start("Matrix");
                    IList<double> matrix = EntryMatrix;
                    if (matrix != null)
                    {
                        int matrixCount = matrix.Count;
                        // A wrong count is reported but the loop still reads every value that is
                        // present, so range reports are not lost.
                        if(matrixCount != 6)
                            validation.ReportIncorrectNumberOfEntries(6, matrixCount);
                        try
                        {
                            // The context is attached only while the values are read so that range
                            // reports go to this run; finally always detaches it.
                            mEntryMatrix.ValidationContext = ValidationContext;
                            for(int i = 0; i < matrixCount; i++)
                            {
                                var valuematrix = matrix[i]; // Validated by validation ranges
                            }
                        }
                        finally
                        {
                            mEntryMatrix.ValidationContext = null;
                        }
                    }
                    // ExtGState is optional, so only a present dictionary is validated and absence
                    // is not reported.
                    validation.Start("ExtGState");
                    GraphicsStateParameterElement extGState = EntryExtGState;
                    if(extGState != null)
                        extGState.Validate(validation);
                }
            }
            catch(System.Exception ex)
            {
                // Exceptions from this element or its children are logged as results rather than
                // rethrown.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                // Runs after the context is cleared, on every exit path, closing the Start(this)
                // above.
                validation.Finish(this);
            }
        }

        ///<summary>
        ///PatternType: (Required; 	integer) A code identifying the type of pattern that this dictionary describes.
        ///</summary><remarks>
        ///Valid values are 1, for a tiling pattern, or 2, for a shading pattern.
        ///</remarks>
        public System.Nullable<int> EntryPatternType
        {
            get
            {
                // Read straight from the dictionary each time; no cached field exists for
                // PatternType.
                return GetNum("PatternType");
            }
            set
            {
                SetNum("PatternType", value);
            }
        }

        ///<summary>
        ///Shading: (Required; 	dictionary or stream) A shading object defining the shading pattern's gradient fill.
        ///</summary>
        public ShadingElement EntryShading
        {
            get
            {
                // The shading is resolved once through the autodetect factory, which picks the
                // concrete shading type from the dictionary.
                if (mEntryShading == null)
                mEntryShading = GetElement<ShadingElement>("Shading", false, ElementFactories.AutodetectFactory);
            return mEntryShading;
            }
            set
            {
                // The factory is passed on write as well, so the cached element matches what a
                // later read would build.
                mEntryShading = SetElement<ShadingElement>("Shading", false, ElementFactories.AutodetectFactory, value);
            }
        }

        ///<summary>
        ///Matrix: (Optional; type array of 6 numbers) An array of six numbers specifying the pattern matrix.
        ///</summary><remarks>
        ///If the entry is absent, the identity matrix is used.
        ///</remarks>
        public IList<double> EntryMatrix
        {
            get
            {
                // The matrix wrapper is cached on first read; a null result means the entry is
                // absent.
                if (mEntryMatrix == null)
                    mEntryMatrix = GetAtomicArrayElement<double>("Matrix", false, AtomicTypes.Numbers);
                return mEntryMatrix;
            }
            set
            {
                mEntryMatrix = SetAtomicArrayElement<double>("Matrix", AtomicTypes.Numbers, mEntryMatrix, value);
            }
        }

        ///<summary>
        ///ExtGState: (Optional; dictionary) A graphics state parameter dictionary containing graphics state parameters to be put into effect temporarily while the shading pattern is painted.
        ///</summary><remarks>
        ///Any parameters that are so specified are put into effect before the pattern's shading operator (and corresponding paint operation) is invoked and then restored to their previous values afterward.
        ///<para>Only a subset of graphics state parameters are allowed; these subset of <see cref="GraphicsStateParameterElement"/>. Any other parameters included in the dictionary are ignored.</para>
        ///</remarks>
        public GraphicsStateParameterElement EntryExtGState
        {
            get
            {
                // No factory is given for ExtGState, unlike Shading, because the element type is
                // fixed.
                if (mEntryExtGState == null)
                mEntryExtGState = GetElement<GraphicsStateParameterElement>("ExtGState", false, null);
            return mEntryExtGState;
            }
            set
            {
                mEntryExtGState = SetElement<GraphicsStateParameterElement>("ExtGState", false, null, value);
            }
        }

        ///<summary>
        ///Clear Element cache.
        ///</summary><remarks>
        ///Correct use of <see cref="ClearCache"/> can dramatically increase performance.
        ///</remarks>
        public override void ClearCache()
        {
            // Base caches first, then all three child caches, so every later read goes back to the
            // dictionary.
            base.ClearCache();
            mEntryShading = null;
            mEntryMatrix = null;
            mEntryExtGState = null;
        }
    }
}
