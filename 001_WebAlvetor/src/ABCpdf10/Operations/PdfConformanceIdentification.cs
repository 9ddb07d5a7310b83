/*
 * Wraps a conformance identifier read from a document and exposes its part, amendment and
 * conformance strings, mapping them to a PdfConformance value. FromDoc accepts only the two
 * PDF/A-1 levels, fills the identifier from the document's inner object and rethrows any exception
 * that call returns. The string properties read and write the same identifier, so
 * EffectiveConformance reflects any values set afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// The PDF conformance identification.
    /// </summary>
    [System.ComponentModel.Category("Settings"),
    System.ComponentModel.Description("The PDF conformance identification.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated as an output parameter of Doc.ConformanceOut")]
    public sealed class PdfConformanceIdentification
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ABCpdf14.Internal.PdfA.ConformanceIdentifier identifier;
        public PdfConformanceIdentification() { }
        /// <summary>
        /// Gets the conformance identification from a document.
        /// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Gets the conformance identification from a document.")]
		public static PdfConformanceIdentification FromDoc(Doc doc, PdfConformance conformance)
        {
            // Any other value throws before the document is read.
            if (conformance != PdfConformance.PdfA1a && conformance != PdfConformance.PdfA1b)
            {
                throw new System.ArgumentException("Must be set to PdfA1a or PdfA1b", nameof(conformance));
            }
            PdfConformanceIdentification pair = new PdfConformanceIdentification();
            // The requested conformance is not passed on; both accepted values lead to the same
            // call with 'a'.
            Exception ex = pair.identifier.FromDoc(doc.mDoc, 'a');
            // Keeps doc reachable until the call on its inner mDoc has returned.
            GC.KeepAlive(doc);
            if (ex != null)
            {
                // Failures come back as a returned exception rather than being thrown, so they are
                // rethrown here and the partly filled object is not returned.
                throw ex;
            }
            return pair;
        }

        /// <summary>
        /// Conformance version identifier.
        /// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Conformance version identifier.")]
		public string Part
        {
            get
            {
                return this.identifier.Part;
            }
            set
            {
                this.identifier.Part = value;
            }
        }

        /// <summary>
        /// Conformance amendment identifier.
        /// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Conformance amendment identifier.")]
		public string Amd
        {
            get
            {
                return this.identifier.Amd;
            }
            set
            {
                this.identifier.Amd = value;
            }
        }

        /// <summary>
        /// Conformance level.
        /// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Conformance level.")]
		public string Conformance
        {
            get
            {
                return this.identifier.Conformance;
            }
            set
            {
                this.identifier.Conformance = value;
            }
        }

        /// <summary>
        /// The effective PdfConformance value.
        /// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The effective PdfConformance value.")]
		public PdfConformance EffectiveConformance
        {
            // Part "1" with Conformance "A" gives PdfA1a. Part "1" with any other level, including
            // null, gives PdfA1b. Any other part, such as "2", gives Pdf. The comparisons are
            // case-sensitive, so "a" maps to PdfA1b.
            get
            {
                if (this.identifier.Part == "1")
                {
                    if (this.identifier.Conformance == "A")
                    {
                        return PdfConformance.PdfA1a;
                    }
                    return PdfConformance.PdfA1b;
                }
                return PdfConformance.Pdf;
            }
        }
    }
}
