using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A <b>WatermarkAnnotation</b> element wraps a Dictionary atom with specific helper properties and methods for manipulating watermarks annotations in a PDF document. 
    /// </summary>
    /// <example>
    /// <code source="..\..\Examples\Doc\Watermarks.cs" lang="cs">ABCpdf examples</code>
    /// </example>
    /// <remarks>
    /// <para>
    /// To obtain the WatermarkAnnotationElement from a document page use the <see cref="Page.Annotations">Annotations</see> property.
    /// </para>
    /// </remarks>
    public class WatermarkAnnotationElement : AnnotationElement
    {
        #region Construction
        /// <summary>Create empty watermark annotation element.</summary>
        public WatermarkAnnotationElement()
            : base() 
        {
            // Watermark annotations default to indirect objects; the Direct creation option can
            // still override this.
            Indirect = true; 
        }
        #endregion
        #region Assignment
        /// <summary>Create a new watermark annotation element attached to an existing atom.</summary>
        /// <param name="atom">An existing atom.</param>
        /// <param name="host">Owner of the atom.</param>
        public WatermarkAnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>Create a new watermark annotation element attached to an existing indirect object.</summary>
        /// <param name="obj">An indirect object.</param>
        public WatermarkAnnotationElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>Create a new empty watermark annotation element.</summary>
        /// <param name="relation">Element in which the result will live.</param>
        /// <param name="options">Whether the element should be direct or indirect.</param>
        public WatermarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only an explicit option changes the indirect default set by the parameterless
            // constructor.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }

        #endregion
        #region Clone
        /// <summary>
        /// Create a deep copy of an element.
        /// </summary>
        /// <returns>An element identical to the method target, but independent of it.</returns>
        public override object Clone()
        {
            return Element.Clone<WatermarkAnnotationElement>(this, Indirect);
        }
        #endregion
        #region GetRequiredEntries
        /// <summary>
        /// Get the list of required entries for this set of attributes.
        /// </summary>
        /// <param name="entries">List that the required entries should be added to.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is added to the entries the base annotation already requires.
            entries.AddRange(new string[] {
                "Subtype"
                });
        }
        #endregion
        #region Version
        /// <summary>
        /// Gets the version in which the entry was introduced to the PDF specification.
        /// </summary>
        /// <param name="entry">Name of the entry to identify.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base annotation entries take precedence; only Subtype and FixedPrint are answered
            // here.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch (entry)
            {
                case "Subtype":
                case "FixedPrint":
                    return PDFVersion.PDF10;
                default:
                    return PDFVersion.None;
            }
        }
        #endregion
        #region Validation
        /// <summary>
        ///<para>Validate a WatermarkAnnotation dictionary.</para>
        /// </summary> 
       /// <remarks>
        /// <para>
        /// See section 12.5.6.22 of the PDF specification for more information. 
        /// </para>
        /// </remarks>
        /// <param name="validation">Validation logger.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Subtype");
                // A missing Subtype is reported as a missing required entry, and any name other
                // than the one accepted here is reported as incorrect.
                switch (this.EntrySubtype)
                {
                    case "Watermark":
                        break;
                    case null:
                        validation.ReportMissingRequiredEntry();
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntrySubtype);
                        break;
                }

                

                validation.Start("FixedPrint");
                // FixedPrint is optional; it is validated only when present.
                FixedPrintElement el = this.EntryFixedPrint;
                if (el != null)
                {
                    el.Validate(validation);
                }

            }
            catch(Exception ex)
            {
                // Exceptions are logged against this annotation rather than thrown.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Cleared before Finish so later reads do not report into a finished validation.
                ValidationContext = null;
                validation.Finish(this);

            }

        }
        #endregion
        #region Data Accessors

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FixedPrintElement mEntryFixedPrint;
        /// <summary>
        /// <para>
        /// A <see cref="FixedPrintElement">FixedPrint</see> dictionary allows for a subset of MatrixElement (only translation) transform to be saved as part of the the annotation. 
        /// </para>
        /// </summary>
        public FixedPrintElement EntryFixedPrint
        {
            get
            {
                if (this.mEntryFixedPrint == null)
                {
                    // Loaded once and cached until ClearCache or the setter replaces it.
                    this.mEntryFixedPrint = this.GetElement<FixedPrintElement>("FixedPrint", false);
                
                }
                return this.mEntryFixedPrint;
            }
            set
            {mEntryFixedPrint=this.SetElement<FixedPrintElement>("FixedPrint",false,(Factory)null, value);}
        }

        #endregion

        #region Cache
        /// <summary>
        /// Clear all cached information.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryFixedPrint = null;
        }
        #endregion
    }
}
