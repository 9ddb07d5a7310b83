using System;
using System.Collections.Generic;
using System.IO;
#if WPF
#endif
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Matrices;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Objects.Data;

namespace WebAlvetor.ABCpdf11.Operations
{
    /// <summary>
    /// Operation to produce conforming PDF files.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("Operation to produce conforming PDF files.")]
    public sealed class PdfConformityOperation : IDisposable
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PdfConformance mConformance;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PdfConformity mConformity;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PdfConformityOperationOptions mOptions;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<string> mErrors;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IList<string> mErrorsReadOnly;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<string> mMessages;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IList<string> mMessagesReadOnly;

        /// <summary>
        /// PdfConformityOperation constructor.
        /// </summary>
        public PdfConformityOperation()
        {
        }

        /// <summary>
        /// Dispose of the Operation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Dispose of the Operation.")]
        public void Dispose()
        {
        }

        /// <summary>
        /// The PDF conformance.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The PDF conformance.")]
        public PdfConformance Conformance
        {
            get
            {
                return mConformance;
            }
            set
            {
                mConformance = value;
            }
        }
        /// <summary>
        /// Options related to the changes that may be made to enable PDF conformance.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Options related to the changes that may be made to enable PDF conformance.")]
        public PdfConformity Conformity
        {
            get
            {
                return mConformity;
            }
            set
            {
                mConformity = value;
            }
        }
        /// <summary>
        /// Options related to the way that the PDF may be changed as part of the operation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Options related to the way that the PDF may be changed as part of the operation.")]
        public PdfConformityOperationOptions Options
        {
            get
            {
                return mOptions;
            }
            set
            {
                mOptions = value;
            }
        }
        /// <summary>
        /// The features within the document which could not be made conformant.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The features within the document which could not be made conformant.")]
        public IList<string> Errors
        {
            get
            {
                if (mErrorsReadOnly == null && mErrors != null) { mErrorsReadOnly = mErrors.AsReadOnly(); }
                return mErrorsReadOnly;
            }
        }
        /// <summary>
        /// The changes made to make the document conformant.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The changes made to make the document conformant.")]
        public IList<string> Messages
        {
            get
            {
                if (mMessagesReadOnly == null && mMessages != null) { mMessagesReadOnly = mMessages.AsReadOnly(); }
                return mMessagesReadOnly;
            }
        }

        private PdfALevel GetPdfALevel()
        {
            switch (mConformance)
            {
                case PdfConformance.Pdf: { return PdfALevel.Pdf; }
                case PdfConformance.PdfA1b: { return PdfALevel.Part1b; }
                case PdfConformance.PdfA1a: { return PdfALevel.Part1a; }
                case PdfConformance.PdfA2b: { return PdfALevel.Part2b; }
                case PdfConformance.PdfA2u: { return PdfALevel.Part2u; }
                case PdfConformance.PdfA2a: { return PdfALevel.Part2a; }
                default: { throw PDFException.Create(am.bkj(1512987281)); }
            }
        }
        private void ClearResults()
        {
            if (mErrors != null) { mErrors.Clear(); }
            if (mMessages != null) { mMessages.Clear(); }
        }
        private PdfAConformer CreateConformer(WebAlvetor.ABCpdf14.Doc a)
        {
            if (mErrors == null) { mErrors = new List<string>(); }
            if (mMessages == null) { mMessages = new List<string>(); }
            var conformer = new PdfAConformer(a, GetPdfALevel());
            if (mConformity != 0 && (mConformity & PdfConformity.NoJavaScriptAction) != 0) { conformer.SetFlag(PdfAConformityName.NoJavaScriptAction, true); }
            if (mOptions != 0 && (mOptions & PdfConformityOperationOptions.KeepDocumentModDate) != 0) { conformer.SetFlag(PdfAConformityName.KeepDocModDate, true); }
            if (conformer.IsNull) { conformer.Dispose(); return null; }
            conformer.Errors = mErrors;
            conformer.Messages = mMessages;
            return conformer;
        }

        /// <summary>
        /// Write the conforming document to a file.
        /// </summary>
        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Write the conforming document to a file.")]
        public void Save(Doc doc, string path)
        {
            ClearResults();
            string error = null;
            using (ReincarnatedDoc reinc = new ReincarnatedDoc())
            {
                reinc.Reincarnate(doc.mDoc, null);
                using (var conformer = CreateConformer(reinc))
                {
                    doc.SaveAsPdf(path, (conformer == null) ? null : conformer.InvokeDelegate, out error);
                }
            }
            if (error != null) { throw PDFException.Create(error); }
        }
        /// <summary>
        /// Write the conforming document to a stream.
        /// </summary>
        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Write the conforming document to a stream.")]
        public void Save(Doc doc, System.IO.Stream stream)
        {
            ClearResults();
            using (ReincarnatedDoc reinc = new ReincarnatedDoc())
            {
                reinc.Reincarnate(doc.mDoc, null);
                using (var conformer = CreateConformer(reinc))
                {
                    doc.SaveAsPdf(stream, (conformer == null) ? null : conformer.InvokeDelegate);
                }
            }
        }
        /// <summary>
        /// Get the conforming document as raw data.
        /// </summary>
        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Get the conforming document as raw data.")]
        public byte[] GetData(Doc doc)
        {
            ClearResults();
            using (ReincarnatedDoc reinc = new ReincarnatedDoc())
            {
                reinc.Reincarnate(doc.mDoc, null);
                using (var conformer = CreateConformer(reinc))
                {
                    return doc.GetData((conformer == null) ? null : conformer.InvokeDelegate);
                }
            }
        }
        /// <summary>
        /// Get the conforming document as raw data stream.
        /// </summary>
        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Get the conforming document as raw data stream.")]
        public System.IO.Stream GetStream(Doc doc)
        {
            ClearResults();
            using (ReincarnatedDoc reinc = new ReincarnatedDoc())
            {
                reinc.Reincarnate(doc.mDoc, null);
                using (var conformer = CreateConformer(reinc))
                {
                    return doc.GetStream((conformer == null) ? null : conformer.InvokeDelegate);
                }
            }
        }
    }
}
