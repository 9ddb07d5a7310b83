using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf14.Operations
{
    /// <summary>
    ///     <p>Operation to produce conforming PDF files.</p>
    /// </summary>
    [Category("Component")]
    [Description("Operation to produce conforming PDF files.")]
    public sealed class PdfConformityOperation : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private PdfConformance conformance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private PdfConformity conformity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private PdfConformity excludedConformity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private PdfConformityOperationOptions options;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<string> errors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IList<string> errorsReadOnly;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<string> messages;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IList<string> messagesReadOnly;

        /// <summary>
        /// <p>PdfConformityOperation Constructor</p>
        /// </summary>
        public PdfConformityOperation() { }

        /// <summary>
        /// <p>Dispose of the Operation.</p>
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        public void Dispose()
        {
        }


        /// <summary>
        /// Only the PDF and PDF/A parts 1 and 2 levels are accepted here; any other Conformance
        /// value, including the part 3 levels, throws when an operation runs, not when the property
        /// is set.
        /// </summary>
        private PdfALevel GetPdfALevel()
        {
            switch (conformance)
            {
            case PdfConformance.Pdf:
                return PdfALevel.Pdf;
            case PdfConformance.PdfA1b:
                return PdfALevel.Part1b;
            case PdfConformance.PdfA1a:
                return PdfALevel.Part1a;
            case PdfConformance.PdfA2b:
                return PdfALevel.Part2b;
            case PdfConformance.PdfA2u:
                return PdfALevel.Part2u;
            case PdfConformance.PdfA2a:
                return PdfALevel.Part2a;
            default:
                throw PDFException.Create(am.bkj(1512987281));
            }
        }

        /// <summary>
        /// Clears in place rather than replacing the lists, because the read-only views returned
        /// earlier wrap these same instances.
        /// </summary>
        private void ClearResults()
        {
            if (errors != null)
            {
                errors.Clear();
            }
            if (messages != null)
            {
                messages.Clear();
            }
        }

        /// <summary>
        /// Lists are created lazily on first use and then reused, so wrappers handed out by Errors
        /// and Messages keep seeing later results.
        /// </summary>
        private PdfAConformer CreateConformer(Doc inputDoc)
        {
            if (errors == null)
            {
                errors = new List<string>();
            }
            if (messages == null)
            {
                messages = new List<string>();
            }
            PdfAConformer pdfaConformer = new PdfAConformer(inputDoc, GetPdfALevel());
            // Only flags that are requested and not excluded are switched on; if a flag appears in
            // both Conformity and ExcludedConformity, the exclusion wins.
            PdfConformity x = conformity & ~excludedConformity;
            if (x != 0)
            {
                if ((x & PdfConformity.NoJavaScriptAction) != 0)
                {
                    pdfaConformer.SetFlag(PdfAConformityName.NoJavaScriptAction, true);
                }
                if ((x & PdfConformity.NoDocMetadataWithUnknownNamespace) != 0)
                {
                    pdfaConformer.SetFlag(PdfAConformityName.NoDocMetadataWithUnknownNamespace, true);
                }
            }
            // Excluded flags are set to false explicitly rather than just left unset, so any
            // default the conformer applies for the level is overridden as well.
            if (excludedConformity != 0)
            {
                if ((excludedConformity & PdfConformity.NoJavaScriptAction) != 0)
                {
                    pdfaConformer.SetFlag(PdfAConformityName.NoJavaScriptAction, false);
                }
                if ((excludedConformity & PdfConformity.NoDocMetadataWithUnknownNamespace) != 0)
                {
                    pdfaConformer.SetFlag(PdfAConformityName.NoDocMetadataWithUnknownNamespace, false);
                }
            }
            // The options != 0 test is redundant with the bit test; both are needed to be true for
            // KeepDocModDate to be set.
            if (options != 0 && (options & PdfConformityOperationOptions.KeepDocumentModDate) != 0)
            {
                pdfaConformer.SetFlag(PdfAConformityName.KeepDocModDate, true);
            }
            // When the conformer reports IsNull it is disposed here and null is returned; every
            // caller then passes a null delegate, so the document is saved without conformance
            // processing.
            if (pdfaConformer.IsNull)
            {
                pdfaConformer.Dispose();
                return null;
            }
            // The conformer appends into the operation's own lists, so results appear in Errors
            // and Messages without copying, and the read-only wrappers stay valid.
            pdfaConformer.Errors = errors;
            pdfaConformer.Messages = messages;
            return pdfaConformer;
        }

#region PdfConformityOperation_Operand

        /// <summary>
        /// <p>Perform the operation on the given Doc element and write to a file.</p>
        /// </summary>
        /// <param name="doc">The Doc containing the input PDF document.</param>
        /// <param name="path">The path to save the conforming file.</param>
        [Category("Operation")]
        [Description("Write the conforming document to a file.")]
        public void Save(Doc doc, string path)
        {
            // Results are cleared before the conformer is created, so Errors and Messages always
            // describe only the most recent operation.
            ClearResults();
            string str = null;
            using (PdfAConformer pdfaConformer = CreateConformer(doc))
            {
                // The conformer is disposed only after SaveAsPdf returns, since its delegate is
                // invoked during the save.
                str = doc.SaveAsPdf(path, null, (pdfaConformer == null ? null : pdfaConformer.InvokeDelegate));
            }
            // A non-null string from SaveAsPdf is an error message and is turned into an exception
            // after the conformer has been disposed.
            if (str != null)
            {
                throw PDFException.Create(str);
            }
        }

        /// <summary>
        /// <p>Perform the operation on the given Doc element and write to a stream.</p>
        /// </summary>
        /// <param name="doc">The Doc containing the input PDF document.</param>
        /// <param name="stream">The .NET stream to contain the conforming document.</param>
        [Category("Operation")]
        [Description("Write the conforming document to a stream.")]
        public void Save(Doc doc, Stream stream)
        {
            ClearResults();
            using (PdfAConformer pdfaConformer = CreateConformer(doc))
            {
                // Unlike the path overload, this one ignores any value returned by SaveAsPdf, so
                // no exception is raised from it here.
                doc.SaveAsPdf(null, stream, (pdfaConformer == null ? null : pdfaConformer.InvokeDelegate));
            }
        }

        /// <summary>
        /// <p>Perform the operation on the given Doc element and get the output data.</p>
        /// </summary>
        /// <param name="doc">The Doc containing the input PDF document.</param>
        [Category("Operation")]
        [Description("Get the conforming document as raw data.")]
        public byte[] GetData(Doc doc)
        {
            ClearResults();
            byte[] data;
            using (PdfAConformer pdfaConformer = CreateConformer(doc))
            {
                // The data is produced while the conformer is still alive, before the using block
                // disposes it.
                data = doc.GetData((pdfaConformer == null ? null : pdfaConformer.InvokeDelegate));
            }
            return data;
        }

        /// <summary>
        /// <p>Perform the operation on the given Doc element and get the output data as a stream.</p>
        /// </summary>
        /// <param name="doc">The Doc containing the input PDF document.</param>
        [Category("Operation")]
        [Description("Get the conforming document as raw data stream.")]
        public Stream GetStream(Doc doc)
        {
            ClearResults();
            Stream stream;
            using (PdfAConformer pdfaConformer = CreateConformer(doc))
            {
                // The stream is obtained inside the using block because the conformer's delegate
                // must be usable while it is produced.
                stream = doc.GetStream((pdfaConformer == null ? null : pdfaConformer.InvokeDelegate));
            }
            return stream;
        }

#endregion

#region PdfConformityOperation_Property

        /// <summary>
        /// <p>The PDF conformance.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The PDF conformance.")]
        public PdfConformance Conformance
        {
            get
            {
                return conformance;
            }
            set
            {
                conformance = value;
            }
        }

        /// <summary>
        /// <p>Options related to the changes that may be made to enable PDF conformance.</p>
        /// </summary>
        [Category("Settings")]
        [Description("Options related to the changes that may be made to enable PDF conformance.")]
        public PdfConformity Conformity
        {
            get
            {
                return conformity;
            }
            set
            {
                conformity = value;
            }
        }

        /// <summary>
        /// <p>Options related to the changes that may not be made for PDF conformance.</p>
        /// </summary>
        [Category("Settings")]
        [Description("Options related to the changes that may not be made for PDF conformance.")]
        public PdfConformity ExcludedConformity
        {
            get
            {
                return excludedConformity;
            }
            set
            {
                excludedConformity = value;
            }
        }

        /// <summary>
        /// <p>Options related to the way that the PDF may be changed as part of the operation.</p>
        /// </summary>
        [Category("Settings")]
        [Description("Options related to the way that the PDF may be changed as part of the operation.")]
        public PdfConformityOperationOptions Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
            }
        }

        /// <summary>
        /// <p>The features within the document which could not be made conformant.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The features within the document which could not be made conformant.")]
        public IList<string> Errors
        {
            get
            {
                // Returns null until an operation has created the list; after that the same
                // read-only view is returned every time.
                if (errorsReadOnly == null && errors != null)
                {
                    errorsReadOnly = errors.AsReadOnly();
                }
                return errorsReadOnly;
            }
        }

        /// <summary>
        /// <p>The changes made to make the document conformant.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The changes made to make the document conformant.")]
        public IList<string> Messages
        {
            get
            {
                // Returns null until an operation has run; the wrapper is created once and
                // reflects later clears and additions.
                if (messagesReadOnly == null && messages != null)
                {
                    messagesReadOnly = messages.AsReadOnly();
                }
                return messagesReadOnly;
            }
        }

#endregion

    }
}
