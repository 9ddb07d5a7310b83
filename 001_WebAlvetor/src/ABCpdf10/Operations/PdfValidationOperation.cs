/*
 * Reads a PDF from a file path, byte array or stream while validating it against the level chosen
 * by Conformance, and returns the resulting Doc. Each Read overload clears the previous results
 * and maps Conformance to a PdfALevel. It then fills a PdfADocRead source with the revision start,
 * flags and password, and hands PdfADocRead.Read a DocProvider that supplies target documents,
 * collects results and cleans up. The provider calls back into CompleteValidation, which appends
 * the validator's errors and warnings to the lists behind Errors and Warnings. A set Doc is
 * cleared and reused as the target; otherwise the provider creates a new Doc.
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
    [Category("Component"), Description("Operation to validate PDF files.")]
    public sealed class PdfValidationOperation : IDisposable {
        /// <summary>
        /// Optional target document. When it is set, each Read clears it and reads into it instead
        /// of creating a new Doc.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Doc doc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PdfConformance conformance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<string> errorsB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IList<string> errors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<string> messagesB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IList<string> messages;
        public PdfValidationOperation() { }
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        public void Dispose() {
        }
        [Category("Settings"), Description("The target PDF Document.")]
        public Doc Doc {
            get { return doc; }
            set { doc = value; }
        }
        [Category("Settings"), Description("The PDF conformance.")]
        public PdfConformance Conformance {
            get { return conformance; }
            set { conformance = value; }
        }
        [Category("Settings"), Description("The validation errors.")]
        public IList<string> Errors {
            get {
                if (errors == null && errorsB != null)
                    errors = errorsB.AsReadOnly();
                return errors;
            }
        }
        [Category("Settings"), Description("The validation warnings.")]
        public IList<string> Warnings {
            get {
                if (messages == null && messagesB != null)
                    messages = messagesB.AsReadOnly();
                return messages;
            }
        }
        PdfALevel CalculatePdfALevel() {
            switch (conformance) {
                case PdfConformance.Pdf: return PdfALevel.Pdf;
                case PdfConformance.PdfA1b: return PdfALevel.Part1b;
                case PdfConformance.PdfA1a: return PdfALevel.Part1a;
                default: throw ABCpdf14.PDFException.Create(Res.E_InvalidInput);
            }
        }
        void ClearErrorsAndMessages() {
            if (errorsB != null) errorsB.Clear();
            if (messagesB != null) messagesB.Clear();
        }
        /// <summary>
        /// ExtraChecks sets Flags to 1, and the password is copied as is. With null options, both
        /// keep whatever values they already had.
        /// </summary>
        static void GetOptionsLegacy(XReadOptions options, ref int flags, ref string password) {
            if (options == null)
                return;
            if (options.ExtraChecks)
                flags = 1;
            password = options.Password;
        }
        /// <summary>
        /// Complete is called on the validator before its errors and warnings are appended to the
        /// lazily created lists. ClearErrorsAndMessages empties those lists at the start of each
        /// Read.
        /// </summary>
        void CompleteValidation(PdfAValidator validator) {
            validator.Complete();
            if (errorsB == null)
                errorsB = new List<string>();
            if (messagesB == null)
                messagesB = new List<string>();
            validator.AddErrorsTo(errorsB);
            validator.AddWarningsTo(messagesB);
        }
        /// <summary>
        /// The provider is passed by reference to PdfADocRead.Read. A productDoc created during
        /// reading therefore remains in the caller's copy afterwards, where a by-value struct copy
        /// would lose it.
        /// </summary>
        struct DocProvider : PdfADocRead.IDocProvider {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public PdfValidationOperation @this;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Doc mDoc, productDoc;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ReincarnatedDoc rDoc;
            /// <summary>
            /// Creates productDoc on first access when no target Doc was supplied, then returns its
            /// mDoc.
            /// </summary>
            public NDoc NDoc { get { return (productDoc == null ? productDoc = new Doc() : productDoc).mDoc; } }
            /// <summary>
            /// Keeps the wrapper in rDoc so that Final can dispose it.
            /// </summary>
            public ABCpdf14.Doc MakeDoc() {
                rDoc = new ReincarnatedDoc();
                if (productDoc == null)
                    productDoc = new Doc();
                rDoc.Reincarnate(productDoc.mDoc, null);
                return rDoc;
            }
            public void Complete(PdfAValidator validator) { @this.CompleteValidation(validator); }
            /// <summary>
            /// Disposes the wrapper if one was made. On error it also disposes productDoc, but only
            /// when that is not the caller's own Doc, so a supplied Doc is never disposed here.
            /// </summary>
            public void Final(bool isError) {
                if (rDoc != null) rDoc.Dispose();
                if (isError && !ReferenceEquals(productDoc, mDoc)) { if (productDoc != null) productDoc.Dispose(); }
                // Keeps productDoc reachable up to this call, after the wrapper built over its
                // mDoc has been released.
                GC.KeepAlive(productDoc);
            }
        }
        [Category("Operation"), Description("Read and validate an existing document from file.")]
        public Doc Read(string path, XReadOptions options) {
            ClearErrorsAndMessages();
            // Computed before the target Doc is cleared, so an invalid Conformance throws without
            // touching the existing document.
            PdfALevel mode = CalculatePdfALevel();
            // SkipRevisions counts as 0 when no options are given; XUtils.SkipRevsToStart turns it
            // into the starting revision.
            var args = new PdfADocRead.FilePathSource() {
                StartAtRevision = XUtils.SkipRevsToStart(options == null ? 0 : options.SkipRevisions),
                Path = path
            };
            GetOptionsLegacy(options, ref args.Flags, ref args.Password);
            if (this.doc != null)
                this.doc.Clear();
            // mDoc records the caller's Doc so that Final can tell it apart from a Doc the
            // provider created. productDoc starts as the same Doc, or as null.
            var provider = new DocProvider() { @this = this, mDoc = this.doc, productDoc = this.doc };
            string failReason = null;
            PdfADocRead.Read<DocProvider, PdfADocRead.FilePathSource>(ref provider, ref args, mode, out failReason);
            if (failReason != null)
                throw ABCpdf14.PDFException.Create(failReason);
            // Either the caller's Doc or one the provider created during reading.
            return provider.productDoc;
        }
        [Category("Operation"), Description("Read and validate an existing document from data.")]
        public Doc Read(byte[] data, XReadOptions options) {
            ClearErrorsAndMessages();
            PdfALevel mode = CalculatePdfALevel();
            var args = new PdfADocRead.DataSource() {
                StartAtRevision = XUtils.SkipRevsToStart(options == null ? 0 : options.SkipRevisions),
                Data = data
            };
            GetOptionsLegacy(options, ref args.Flags, ref args.Password);
            if (this.doc != null)
                this.doc.Clear();
            var provider = new DocProvider() { @this = this, mDoc = this.doc, productDoc = this.doc };
            string failReason = null;
            PdfADocRead.Read<DocProvider, PdfADocRead.DataSource>(ref provider, ref args, mode, out failReason);
            if (failReason != null)
                throw ABCpdf14.PDFException.Create(failReason);
            return provider.productDoc;
        }
        [Category("Operation"), Description("Read and validate an existing document from stream.")]
        public Doc Read(Stream stream, XReadOptions options) {
            ClearErrorsAndMessages();
            PdfALevel mode = CalculatePdfALevel();
            var args = new PdfADocRead.StreamSource() {
                StartAtRevision = XUtils.SkipRevsToStart(options == null ? 0 : options.SkipRevisions),
                Stream = stream
            };
            GetOptionsLegacy(options, ref args.Flags, ref args.Password);
            if (this.doc != null)
                this.doc.Clear();
            var provider = new DocProvider() { @this = this, mDoc = this.doc, productDoc = this.doc };
            string failReason = null;
            PdfADocRead.Read<DocProvider, PdfADocRead.StreamSource>(ref provider, ref args, mode, out failReason);
            if (failReason != null)
                throw ABCpdf14.PDFException.Create(failReason);
            return provider.productDoc;
        }
    }
}
