/*
 * Produces a conforming copy of a Doc by saving it through a conformer set to the level chosen by
 * Conformance. Each public operation first clears the previous run's lists and builds a
 * ReincarnatedDoc over the source document's mDoc. It then asks PrepareConformer for a
 * PdfAConformer configured from Conformance, Conformity and Options, and passes the conformer's
 * InvokeDelegate to the source Doc's save or data call. The conformer writes into the shared
 * errorsB and messagesB lists, which Errors and Messages expose read-only. The reincarnated
 * document is disposed in a finally block whatever the outcome, and a non-null conformer is
 * disposed when its using block ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf10.Operations {
    [Category("Component"), Description("Operation to produce conforming PDF files.")]
    public sealed class PdfConformityOperation : IDisposable {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PdfConformance conformance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PdfConformity conformity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PdfConformityOperationOptions options;
        /// <summary>
        /// Backing list the conformer appends to. PrepareConformer creates it on first use, and
        /// later runs reuse and clear it but never replace it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<string> errorsB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IList<string> errors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<string> messagesB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IList<string> messages;
        public PdfConformityOperation() { }
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        public void Dispose() {
        }
        [Category("Settings"), Description("The PDF conformance.")]
        public PdfConformance Conformance {
            get { return conformance; }
            set { conformance = value; }
        }
        [Category("Settings"), Description("Options related to the changes that may be made to enable PDF conformance.")]
        public PdfConformity Conformity {
            get { return conformity; }
            set { conformity = value; }
        }
        [Category("Settings"), Description("Options related to the way that the PDF may be changed as part of the operation.")]
        public PdfConformityOperationOptions Options {
            get { return options; }
            set { options = value; }
        }
        [Category("Settings"), Description("The features within the document which could not be made conformant.")]
        public IList<string> Errors {
            // Returns null until an operation has reached PrepareConformer and created errorsB.
            // The wrapper is built once and wraps the list rather than copying it, so it always
            // shows the latest run.
            get {
                if (errors == null && errorsB != null)
                    errors = errorsB.AsReadOnly();
                return errors;
            }
        }
        [Category("Settings"), Description("The changes made to make the document conformant.")]
        public IList<string> Messages {
            get {
                if (messages == null && messagesB != null)
                    messages = messagesB.AsReadOnly();
                return messages;
            }
        }
        /// <summary>
        /// Maps Conformance to the conformer level: Pdf to Pdf, PdfA1b to Part1b and PdfA1a to
        /// Part1a. Any other value throws a PDFException with the invalid-input resource before a
        /// conformer exists.
        /// </summary>
        PdfALevel CalculatePdfALevel() {
            switch (conformance) {
                case PdfConformance.Pdf: return PdfALevel.Pdf;
                case PdfConformance.PdfA1b: return PdfALevel.Part1b;
                case PdfConformance.PdfA1a: return PdfALevel.Part1a;
                default: throw ABCpdf14.PDFException.Create(Res.E_InvalidInput);
            }
        }
        /// <summary>
        /// Empties the lists in place rather than replacing them, so an Errors or Messages view
        /// taken in an earlier run now reflects the new run.
        /// </summary>
        void ClearErrorsAndMessages() {
            if (errorsB != null) errorsB.Clear();
            if (messagesB != null) messagesB.Clear();
        }
        /// <summary>
        /// Returns null when the conformer reports IsNull. The caller then saves with no delegate,
        /// and the lists stay empty.
        /// </summary>
        PdfAConformer PrepareConformer(ABCpdf14.Doc doc) {
            if (errorsB == null)
                errorsB = new List<string>();
            if (messagesB == null)
                messagesB = new List<string>();
            PdfAConformer conformer = new PdfAConformer(doc, CalculatePdfALevel());
            // Only the NoJavaScriptAction bit of Conformity and the KeepDocumentModDate bit of
            // Options become conformer flags here.
            if (conformity != PdfConformity.None) {
                if ((conformity & PdfConformity.NoJavaScriptAction) != 0)
                    conformer.SetFlag(PdfAConformityName.NoJavaScriptAction, true);
            }
            if (options != PdfConformityOperationOptions.None) {
                if ((options & PdfConformityOperationOptions.KeepDocumentModDate) != 0)
                    conformer.SetFlag(PdfAConformityName.KeepDocModDate, true);
            }
            // The conformer is disposed here because the caller's using block receives null and so
            // cannot dispose it.
            if (conformer.IsNull) {
                conformer.Dispose();
                return null;
            }
            // Handing over the same list instances makes the conformer's additions appear directly
            // through Errors and Messages.
            conformer.Errors = errorsB;
            conformer.Messages = messagesB;
            return conformer;
        }
        [Category("Operation"), Description("Write the conforming document to a file.")]
        public void Save(Doc doc, string path) {
            ClearErrorsAndMessages();
            string failReason = null;
            // The conformer is built on this ReincarnatedDoc over doc.mDoc, while the write itself
            // is still done by the original Doc.
            var productDoc = new ReincarnatedDoc();
            try {
                productDoc.Reincarnate(doc.mDoc, null);
                // A using block over null is legal in C# and skips disposal, which covers a null
                // result from PrepareConformer.
                using (var conformer = PrepareConformer(productDoc)) {
                    doc.SaveAsPdf(path, conformer == null ? null : conformer.InvokeDelegate, out failReason);
                }
            }
            finally {
                ((IDisposable)productDoc).Dispose();
            }
            // The failure reason is raised only after the finally block has released the
            // reincarnated document.
            if (failReason != null)
                throw ABCpdf14.PDFException.Create(failReason);
        }
        [Category("Operation"), Description("Write the conforming document to a stream.")]
        public void Save(Doc doc, Stream stream) {
            ClearErrorsAndMessages();
            var productDoc = new ReincarnatedDoc();
            try {
                productDoc.Reincarnate(doc.mDoc, null);
                using (var conformer = PrepareConformer(productDoc)) {
                    // This overload takes no failure-reason output, so unlike the path overload
                    // there is no check after the call.
                    doc.SaveAsPdf(stream, conformer == null ? null : conformer.InvokeDelegate);
                }
            }
            finally {
                ((IDisposable)productDoc).Dispose();
            }
        }
        [Category("Operation"), Description("Get the conforming document as raw data.")]
        public byte[] GetData(Doc doc) {
            ClearErrorsAndMessages();
            var productDoc = new ReincarnatedDoc();
            try {
                productDoc.Reincarnate(doc.mDoc, null);
                using (var conformer = PrepareConformer(productDoc)) {
                    // Returning from inside the using and try blocks still runs the conformer's
                    // disposal and the finally block before the caller receives the bytes.
                    return doc.GetData(conformer == null ? null : conformer.InvokeDelegate);
                }
            }
            finally {
                ((IDisposable)productDoc).Dispose();
            }
        }
        [Category("Operation"), Description("Get the conforming document as raw data stream.")]
        public Stream GetStream(Doc doc) {
            ClearErrorsAndMessages();
            var productDoc = new ReincarnatedDoc();
            try {
                productDoc.Reincarnate(doc.mDoc, null);
                using (var conformer = PrepareConformer(productDoc)) {
                    return doc.GetStream(conformer == null ? null : conformer.InvokeDelegate);
                }
            }
            finally {
                ((IDisposable)productDoc).Dispose();
            }
        }
    }
}
