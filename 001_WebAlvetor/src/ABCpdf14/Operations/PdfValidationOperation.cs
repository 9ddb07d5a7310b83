/*
 * Validates a PDF read from a file path, byte array or stream against the PDF/A level chosen by
 * Conformance, and gathers the validator's errors and warnings. Each Read overload clears old
 * results, maps Conformance to a PdfALevel, builds a source with the revision start, flags and
 * password, and empties the target Doc if one is set. It then passes a DocProvider by ref to
 * PdfADocRead.Read. The provider hands out the target Doc or creates one, sends the validator back
 * to CollectResults, and in Final disposes a Doc it created when told to discard. Errors and
 * Warnings expose read-only views of the lists that each read clears and refills.
 */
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
    ///     <p>Operation to validate PDF files.</p>
    /// </summary>
    [Category("Component")]
    [Description("Operation to validate PDF files.")]
    public sealed class PdfValidationOperation : IDisposable
    {
        /// <summary>
        /// The target Doc is reused across reads. Each Read clears it first, and when it is set the
        /// provider hands it out instead of creating a new Doc.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Doc doc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private PdfConformance conformance;
        /// <summary>
        /// Created on the first CollectResults call and afterwards only cleared, never replaced, so
        /// the cached read-only wrapper below stays tied to this list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<string> errors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IList<string> errorsReadOnly;
        /// <summary>
        /// Same lifetime as errors: created once, then cleared in place before each read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<string> warnings;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IList<string> warningsReadOnly;

        /// <summary>
        /// <p>PdfValidationOperation Constructor</p>
        /// </summary>
        public PdfValidationOperation() { }

        /// <summary>
        /// <p>Dispose of the Operation.</p>
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        public void Dispose()
        {
        }


        /// <summary>
        /// Called at the start of each Read, so an unmapped Conformance value throws before the
        /// target Doc is cleared or a source is built.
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
            case PdfConformance.PdfA3b:
                return PdfALevel.Part3b;
            case PdfConformance.PdfA3u:
                return PdfALevel.Part3u;
            case PdfConformance.PdfA3a:
                return PdfALevel.Part3a;
            default:
                throw PDFException.Create(am.bkj(1512987281));
            }
        }

        /// <summary>
        /// Empties the lists in place rather than reallocating them, so wrappers already returned
        /// by Errors and Warnings show the cleared contents. Before the first read both lists are
        /// null and nothing happens.
        /// </summary>
        private void ClearResults()
        {
            if (errors != null)
            {
                errors.Clear();
            }
            if (warnings != null)
            {
                warnings.Clear();
            }
        }

        /// <summary>
        /// Writes read settings into fields of the caller's source struct. A null options leaves
        /// flags and password at the values the source was created with. Repair sets flags to 1
        /// outright, replacing any earlier value rather than combining bits. Password is copied as
        /// is, including null.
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
        /// Runs only when PdfADocRead calls the provider's Complete. If that never happens, the
        /// lists keep the empty state that ClearResults left them in.
        /// </summary>
        private void CollectResults(PdfAValidator validator)
        {
            validator.Complete();
            if (errors == null)
            {
                errors = new List<string>();
            }
            if (warnings == null)
            {
                warnings = new List<string>();
            }
            // Both calls append to the existing lists, so without ClearResults at the start of
            // Read the entries from one read would pile up on those of the previous read.
            validator.AddErrorsTo(errors);
            validator.AddWarningsTo(warnings);
        }

#region PdfValidationOperation_Operand

        /// <summary>
        /// <p>Read and validate an existing document from file.</p>
        /// </summary>
        /// <param name="path">The path of the PDF file to be read and validated.</param>
        /// <param name="options">XReadOptions settings that control things such as external fonts and logging.</param>
        [Category("Operation")]
        [Description("Read and validate an existing document from file.")]
        public Doc Read(string path, XReadOptions options)
        {
            ClearResults();
            PdfALevel pdfALevel = GetPdfALevel();
            PdfADocRead.FilePathSource filePathSource = new PdfADocRead.FilePathSource()
            {
                StartAtRevision = XUtils.SkipRevsToStart((options != null ? options.SkipRevisions : 0)),
                Path = path
            };
            // Flags and Password are fields of the local source struct, passed by ref so that
            // ApplyReadOptions changes this copy rather than a temporary.
            ApplyReadOptions(options, ref filePathSource.Flags, ref filePathSource.Password);
            // An existing target is emptied so validation reads into it fresh. When Doc is null,
            // the provider creates a Doc on demand instead.
            if (doc != null)
            {
                doc.Clear();
            }
            // InputDoc and OutputDoc start as the same reference, and Final compares them to tell
            // a Doc created during the read from the caller's target. DocProvider is a struct, so
            // it is passed by ref, and a Doc created through MakeDoc or NDoc shows up in
            // proxy.OutputDoc after the call.
            DocProvider proxy = new DocProvider() { Operation = this, InputDoc = doc, OutputDoc = doc };
            string error = null;
            PdfADocRead.Read(ref proxy, ref filePathSource, pdfALevel, out error);
            // A non-null error string from the reader becomes a PDFException, so no Doc is
            // returned on failure.
            if (error != null)
            {
                throw PDFException.Create(error);
            }
            // Either the caller's target Doc or the Doc the provider created because the target
            // was null.
            return proxy.OutputDoc;
        }

        /// <summary>
        /// <p>Read and validate an existing document from data.</p>
        /// </summary>
        /// <param name="data">The byte array containing the data to open.</param>
        /// <param name="options">XReadOptions settings that control things such as external fonts and logging.</param>
        [Category("Operation")]
        [Description("Read and validate an existing document from data.")]
        public Doc Read(byte[] data, XReadOptions options)
        {
            ClearResults();
            PdfALevel pdfALevel = GetPdfALevel();
            // Same steps as the file-path overload, with the byte array as the source.
            PdfADocRead.DataSource dataSource = new PdfADocRead.DataSource()
            {
                StartAtRevision = XUtils.SkipRevsToStart((options != null ? options.SkipRevisions : 0)),
                Data = data
            };
            ApplyReadOptions(options, ref dataSource.Flags, ref dataSource.Password);
            if (doc != null)
            {
                doc.Clear();
            }
            // Passed by ref for the same reason as in the file-path overload: it lets a Doc
            // created during the read come back in ptrProvider.OutputDoc.
            DocProvider ptrProvider = new DocProvider() { Operation = this, InputDoc = doc, OutputDoc = doc };
            string error = null;
            PdfADocRead.Read(ref ptrProvider, ref dataSource, pdfALevel, out error);
            if (error != null)
            {
                throw PDFException.Create(error);
            }
            return ptrProvider.OutputDoc;
        }

        /// <summary>
        /// <p>Read and validate an existing document from stream.</p>
        /// </summary>
        /// <param name="stream">A System.IO.Stream containing PDF data.</param>
        /// <param name="options">XReadOptions settings that control things such as external fonts and logging.</param>
        [Category("Operation")]
        [Description("Read and validate an existing document from stream.")]
        public Doc Read(Stream stream, XReadOptions options)
        {
            ClearResults();
            PdfALevel pdfALevel = GetPdfALevel();
            // Same steps as the file-path overload, with the stream as the source.
            PdfADocRead.StreamSource streamSource = new PdfADocRead.StreamSource()
            {
                StartAtRevision = XUtils.SkipRevsToStart((options != null ? options.SkipRevisions : 0)),
                Stream = stream
            };
            ApplyReadOptions(options, ref streamSource.Flags, ref streamSource.Password);
            if (doc != null)
            {
                doc.Clear();
            }
            DocProvider ptrProvider = new DocProvider() { Operation = this, InputDoc = doc, OutputDoc = doc };
            string error = null;
            PdfADocRead.Read(ref ptrProvider, ref streamSource, pdfALevel, out error);
            if (error != null)
            {
                throw PDFException.Create(error);
            }
            return ptrProvider.OutputDoc;
        }

#endregion

        /// <summary>
        /// Callback object given to PdfADocRead.Read. It supplies the output Doc, receives the
        /// validator at completion and tidies up at the end.
        /// </summary>
        private struct DocProvider : PdfADocRead.IDocProvider
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public PdfValidationOperation Operation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Doc InputDoc;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Doc OutputDoc;

            public NDoc NDoc
            {
                get
                {
                    // Creates the output Doc on first access when no target was set, and stores it
                    // so later calls and the Read caller see the same instance.
                    return (OutputDoc ?? (OutputDoc = new Doc())).mDoc;
                }
            }

            public Doc MakeDoc()
            {
                return OutputDoc ?? (OutputDoc = new Doc());
            }

            public void Complete(PdfAValidator validator)
            {
                Operation.CollectResults(validator);
            }

            /// <summary>
            /// Disposes the output Doc only when discard is true and OutputDoc differs from
            /// InputDoc. That is only the case for a Doc made here by NDoc or MakeDoc, so the
            /// caller's own target is never disposed by this method. KeepAlive holds OutputDoc
            /// reachable up to this point.
            /// </summary>
            public void Final(bool discard)
            {
                if (discard && !ReferenceEquals(OutputDoc, InputDoc) && OutputDoc != null)
                {
                    OutputDoc.Dispose();
                }
                GC.KeepAlive(OutputDoc);
            }
        }

#region PdfValidationOperation_Property

        /// <summary>
        /// <p>The target PDF Document.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The target PDF Document.")]
        public Doc Doc
        {
            get
            {
                return doc;
            }
            // Setting null makes each later Read return a newly created Doc instead of filling a
            // target.
            set
            {
                doc = value;
            }
        }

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
        /// <p>The validation errors.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The validation errors.")]
        public IList<string> Errors
        {
            get
            {
                // The wrapper is built once the list exists and is then cached. Because the list
                // is only cleared afterwards, the same wrapper reflects every later read. Returns
                // null until a validation has completed.
                if (errorsReadOnly == null && errors != null)
                {
                    errorsReadOnly = errors.AsReadOnly();
                }
                return errorsReadOnly;
            }
        }

        /// <summary>
        /// <p>The validation warnings.</p>
        /// </summary>
        [Category("Settings")]
        [Description("The validation warnings.")]
        public IList<string> Warnings
        {
            get
            {
                // Same caching as Errors: null before the first completed validation, then one
                // wrapper over the reused list.
                if (warningsReadOnly == null && warnings != null)
                {
                    warningsReadOnly = warnings.AsReadOnly();
                }
                return warningsReadOnly;
            }
        }

#endregion

    }
}
