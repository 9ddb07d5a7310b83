/*
 * Reads a PDF from a path, a byte array or a stream and validates it against the chosen
 * Conformance level. It keeps the errors and warnings of the latest run. Each Read overload
 * follows the same steps: it empties earlier results, maps Conformance to a PdfALevel, and builds
 * a source struct holding the start revision, flags and password. It then clears the target Doc if
 * one is set and passes a DocProvider to PdfADocRead.Read. The provider makes or reuses the
 * working Doc, sends validator results back into this instance's lists, and disposes what it
 * created. A message returned by the reader is thrown as PDFException; otherwise the provider's
 * Doc is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
    /// <summary>Operation to validate PDF files.</summary>

    [Category("Component")]
    [Description("Operation to validate PDF files.")]
    public sealed class PdfValidationOperation : IDisposable
    {
        /// <summary>
        /// Caller-supplied target document. Each Read clears it and fills it again; when it is
        /// null, the provider creates a new Doc instead, and that new Doc is not stored back here.
        /// </summary>
        private Doc mDoc;
        private PdfConformance mConformance;
        /// <summary>
        /// Stays null until the first CollectResults call. After that the same list is reused and
        /// is only emptied between reads.
        /// </summary>
        private List<string> mErrors;
        /// <summary>
        /// Cached read-only wrapper over mErrors. AsReadOnly wraps the list rather than copying it,
        /// so a wrapper handed out earlier shows later clears and additions.
        /// </summary>
        private IList<string> mReadOnlyErrors;
        private List<string> mWarnings;
        private IList<string> mReadOnlyWarnings;

        /// <summary>PdfValidationOperation constructor.</summary>
        public PdfValidationOperation()
        {
        }

        /// <summary>Dispose of the Operation.</summary>

        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        public void Dispose()
        {
        }

        /// <summary>The target PDF Document.</summary>

        [Category("Settings")]
        [Description("The target PDF Document.")]
        public Doc Doc
        {
            get { return mDoc; }
            set { mDoc = value; }
        }

        /// <summary>The PDF conformance.</summary>

        [Category("Settings")]
        [Description("The PDF conformance.")]
        public PdfConformance Conformance
        {
            get { return mConformance; }
            set { mConformance = value; }
        }

        /// <summary>The validation errors.</summary>

        [Category("Settings")]
        [Description("The validation errors.")]
        public IList<string> Errors
        {
            get
            {
                // Before any validation has completed, mErrors is null, so this returns null
                // rather than an empty list.
                if (mReadOnlyErrors == null && mErrors != null)
                {
                    mReadOnlyErrors = mErrors.AsReadOnly();
                }
                return mReadOnlyErrors;
            }
        }

        /// <summary>The validation warnings.</summary>

        [Category("Settings")]
        [Description("The validation warnings.")]
        public IList<string> Warnings
        {
            get
            {
                if (mReadOnlyWarnings == null && mWarnings != null)
                {
                    mReadOnlyWarnings = mWarnings.AsReadOnly();
                }
                return mReadOnlyWarnings;
            }
        }

        /// <summary>
        /// Maps the public conformance setting to the validator's level. Any value other than the
        /// three listed cases throws, so an unsupported setting fails before a document is read or
        /// cleared.
        /// </summary>
        private PdfALevel GetPdfALevel()
        {
            switch (mConformance)
            {
                case PdfConformance.Pdf:
                    return PdfALevel.Pdf;
                case PdfConformance.PdfA1b:
                    return PdfALevel.Part1b;
                case PdfConformance.PdfA1a:
                    return PdfALevel.Part1a;
            }
            throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512987281));
        }

        /// <summary>
        /// Clears the lists in place rather than replacing them, so read-only views already
        /// returned stay attached to the current results.
        /// </summary>
        private void ClearResults()
        {
            if (mErrors != null)
            {
                mErrors.Clear();
            }
            if (mWarnings != null)
            {
                mWarnings.Clear();
            }
        }

        /// <summary>
        /// With null options, flags and password keep the values the source struct already holds.
        /// Repair sets flags to 1; when Repair is false, flags is left as it was. The password is
        /// copied as-is, even when it is null.
        /// </summary>
        private static void ApplyReadOptions(XReadOptions options, ref int flags, ref string password)
        {
            if (options == null)
            {
                return;
            }
            if (options.Repair)
            {
                flags = 1;
            }
            password = options.Password;
        }

        /// <summary>
        /// Complete is called on the validator before its results are read. The lists are created
        /// lazily, and results are appended to them; ClearResults has already emptied them at the
        /// start of the read.
        /// </summary>
        private void CollectResults(PdfAValidator validator)
        {
            validator.Complete();
            if (mErrors == null)
            {
                mErrors = new List<string>();
            }
            if (mWarnings == null)
            {
                mWarnings = new List<string>();
            }
            validator.AddErrorsTo(mErrors);
            validator.AddWarningsTo(mWarnings);
        }

        /// <summary>Read and validate an existing document from file.</summary>

        [Category("Operation")]
        [Description("Read and validate an existing document from file.")]
        public Doc Read(string path, XReadOptions options)
        {
            // Results are emptied first, so a read that later throws leaves no stale errors or
            // warnings from an earlier run.
            this.ClearResults();
            PdfALevel pdfALevel = this.GetPdfALevel();
            // When options is null, SkipRevisions is taken as 0 before XUtils.SkipRevsToStart
            // converts it into a start revision.
            PdfADocRead.FilePathSource filePathSource = new PdfADocRead.FilePathSource()
            {
                StartAtRevision = XUtils.SkipRevsToStart((options != null ? options.SkipRevisions : 0)),
                Path = path
            };
            // The struct's fields are passed by reference, so the helper writes directly into
            // filePathSource.
            ApplyReadOptions(options, ref filePathSource.Flags, ref filePathSource.Password);
            // Emptying the target document makes the read replace its content rather than add to
            // it.
            if (this.mDoc != null)
            {
                this.mDoc.Clear();
            }
            // mOriginalDoc records the caller's document so Final can tell it apart from a Doc the
            // provider creates itself.
            PdfValidationOperation.DocProvider docProvider = new PdfValidationOperation.DocProvider()
            {
                mOperation = this,
                mOriginalDoc = this.mDoc,
                mDoc = this.mDoc
            };
            string str = null;
            // The provider is a struct, so it is passed by ref; without that, a Doc created inside
            // MakeDoc or NDoc would be lost from docProvider.mDoc.
            PdfADocRead.Read<PdfValidationOperation.DocProvider, PdfADocRead.FilePathSource>(ref docProvider, ref filePathSource, pdfALevel, out str);
            if (str != null)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create(str);
            }
            // The result is either the caller's Doc or a Doc created during the read.
            return docProvider.mDoc;
        }

        /// <summary>Read and validate an existing document from data.</summary>

        [Category("Operation")]
        [Description("Read and validate an existing document from data.")]
        public Doc Read(byte[] data, XReadOptions options)
        {
            this.ClearResults();
            PdfALevel pdfALevel = this.GetPdfALevel();
            PdfADocRead.DataSource dataSource = new PdfADocRead.DataSource()
            {
                StartAtRevision = XUtils.SkipRevsToStart((options != null ? options.SkipRevisions : 0)),
                Data = data
            };
            ApplyReadOptions(options, ref dataSource.Flags, ref dataSource.Password);
            if (this.mDoc != null)
            {
                this.mDoc.Clear();
            }
            PdfValidationOperation.DocProvider docProvider = new PdfValidationOperation.DocProvider()
            {
                mOperation = this,
                mOriginalDoc = this.mDoc,
                mDoc = this.mDoc
            };
            string str = null;
            // Same flow as the path overload, with the byte array as the source.
            PdfADocRead.Read<PdfValidationOperation.DocProvider, PdfADocRead.DataSource>(ref docProvider, ref dataSource, pdfALevel, out str);
            if (str != null)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create(str);
            }
            return docProvider.mDoc;
        }

        /// <summary>Read and validate an existing document from stream.</summary>

        [Category("Operation")]
        [Description("Read and validate an existing document from stream.")]
        public Doc Read(Stream stream, XReadOptions options)
        {
            this.ClearResults();
            PdfALevel pdfALevel = this.GetPdfALevel();
            PdfADocRead.StreamSource streamSource = new PdfADocRead.StreamSource()
            {
                StartAtRevision = XUtils.SkipRevsToStart((options != null ? options.SkipRevisions : 0)),
                Stream = stream
            };
            ApplyReadOptions(options, ref streamSource.Flags, ref streamSource.Password);
            if (this.mDoc != null)
            {
                this.mDoc.Clear();
            }
            PdfValidationOperation.DocProvider docProvider = new PdfValidationOperation.DocProvider()
            {
                mOperation = this,
                mOriginalDoc = this.mDoc,
                mDoc = this.mDoc
            };
            string str = null;
            // Same flow as the path overload, with the stream as the source.
            PdfADocRead.Read<PdfValidationOperation.DocProvider, PdfADocRead.StreamSource>(ref docProvider, ref streamSource, pdfALevel, out str);
            if (str != null)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create(str);
            }
            return docProvider.mDoc;
        }

        /// <summary>
        /// Value-type callback object. Its assignments to mDoc and mReincarnatedDoc reach the
        /// caller only because Read receives it by ref.
        /// </summary>
        private struct DocProvider : PdfADocRead.IDocProvider
        {
            public PdfValidationOperation mOperation;
            public Doc mOriginalDoc;
            public Doc mDoc;
            public ReincarnatedDoc mReincarnatedDoc;
            public NDoc NDoc
            {
                // Creates a Doc on first access when none was supplied, and returns its inner
                // mDoc.
                get { return (this.mDoc ?? (this.mDoc = new Doc())).mDoc; }
            }
            public WebAlvetor.ABCpdf14.Doc MakeDoc()
            {
                // Makes a new ReincarnatedDoc over the inner document of mDoc, creating mDoc first
                // if needed.
                this.mReincarnatedDoc = new ReincarnatedDoc();
                if (this.mDoc == null)
                {
                    this.mDoc = new Doc();
                }
                this.mReincarnatedDoc.Reincarnate(this.mDoc.mDoc, null);
                return this.mReincarnatedDoc;
            }
            /// <summary>
            /// Forwards the finished validator to the owning operation, which gathers its errors
            /// and warnings.
            /// </summary>
            public void Complete(PdfAValidator a)
            {
                this.mOperation.CollectResults(a);
            }
            /// <summary>
            /// Always disposes the ReincarnatedDoc if one was made. When the flag is true, it also
            /// disposes mDoc, but only if the provider created it; the caller's original Doc is
            /// never disposed here. GC.KeepAlive keeps mDoc reachable until this point.
            /// </summary>
            public void Final(bool a)
            {
                if (this.mReincarnatedDoc != null)
                {
                    this.mReincarnatedDoc.Dispose();
                }
                if (a && ((object)this.mDoc != (object)this.mOriginalDoc && this.mDoc != null))
                {
                    this.mDoc.Dispose();
                }
                GC.KeepAlive((object)this.mDoc);
            }
        }
    }
}
