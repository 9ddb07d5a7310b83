/*
 * Reads a PDF from a path, byte array or stream and validates it against the chosen Conformance
 * level through PdfADocRead.Read, then returns the loaded document. A DocProvider struct, passed
 * by ref, supplies the target: the operation's Doc when one is set (it is cleared first), or else
 * a Doc created on demand. When validation finishes, the provider calls back into
 * WriteErrorsAndWarnings, which fills the Errors and Warnings lists owned by this operation. Each
 * Read clears those lists first, and read options supply a repair flag, a password and a revision
 * skip count.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf13.Operations;

/// <summary>
/// Operation to validate PDF files.
/// </summary>
[Category("Component")]
[Description("Operation to validate PDF files.")]
public sealed class PdfValidationOperation : IDisposable
{
    /// <summary>Dispose of the Operation.</summary>
    [Category("Settings")]
    [Description("Dispose of the Operation.")]
    public void Dispose() { }

    /// <summary>
    /// Here the PdfA3 levels are mapped as well; any other value throws an internal-error
    /// PDFException.
    /// </summary>
    private PdfALevel GetPdfALevel()
        => Conformance switch { PdfConformance.Pdf => PdfALevel.Pdf, PdfConformance.PdfA1b => PdfALevel.Part1b, PdfConformance.PdfA1a => PdfALevel.Part1a, PdfConformance.PdfA2b => PdfALevel.Part2b, PdfConformance.PdfA2u => PdfALevel.Part2u, PdfConformance.PdfA2a => PdfALevel.Part2a, PdfConformance.PdfA3b => PdfALevel.Part3b, PdfConformance.PdfA3u => PdfALevel.Part3u, PdfConformance.PdfA3a => PdfALevel.Part3a, _ => throw PDFException.Create(EMsg.GENERAL_INTERNALERROR) };

    private void ClearErrorsAndMessages() { Errors_?.Clear(); Warnings_?.Clear(); }

    /// <summary>
    /// When options is null, flags and password keep the values the caller passed in. Repair
    /// assigns 1 instead of OR-ing it into the flags, and the password is copied even when it is
    /// null.
    /// </summary>
    private static void GetFileReadFlags(XReadOptions optionsIn, ref int flags, ref string password) {
        if (optionsIn == null) return;
        if (optionsIn.Repair)
            flags = 1/*REPAIR*/;
        password = optionsIn.Password;
    }

    /// <summary>
    /// Complete is called on the validator before its results are copied out. Entries are appended,
    /// so the clear at the start of each Read is what keeps them limited to one read.
    /// </summary>
    private void WriteErrorsAndWarnings(PdfAValidator val) {
        val.Complete();
        Errors_ ??= new List<string>();
        Warnings_ ??= new List<string>();
        val.AddErrorsTo(Errors_);
        val.AddWarningsTo(Warnings_);
    }

    /// <summary>
    /// Passed by ref to PdfADocRead.Read so that DocOut and DocNew, assigned during reading, stay
    /// visible in the caller's variable that Read returns DocOut from.
    /// </summary>
    private struct DocProvider : PdfADocRead.IDocProvider
    {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public PdfValidationOperation OwnerOperation;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Doc InputDoc;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Doc DocOut;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public ReincarnatedDoc DocNew;
        /// <summary>
        /// Creates DocOut when no target Doc was supplied, so either accessor can be the first to
        /// need it.
        /// </summary>
        public NDoc NDoc => (DocOut ??= new Doc()).mDoc;
        /// <summary>
        /// Reincarnates DocOut's internal document into a new ReincarnatedDoc and returns that copy
        /// as the document the reader works on.
        /// </summary>
        public ABCpdf14.Doc MakeDoc() {
            DocNew = new ReincarnatedDoc();
            DocOut ??= new Doc();
            DocNew.Reincarnate(DocOut.mDoc, null);
            return DocNew;
        }
        public void Complete(PdfAValidator val) => OwnerOperation.WriteErrorsAndWarnings(val);
        public void Final(bool wasSuccessful) {
            // The reincarnated working copy is disposed whenever one was made, whatever the
            // outcome.
            if (DocNew != null)
                DocNew.Dispose();
            if (wasSuccessful && !ReferenceEquals(DocOut, InputDoc) && DocOut != null)
                DocOut.Dispose();
            // Keeps DocOut reachable until this point, while its internal document may still be
            // used through the reincarnated copy.
            GC.KeepAlive(DocOut);
        }
    }

    /// <summary>The target PDF Document.</summary>
    [Category("Settings")]
    [Description("The target PDF Document.")]
    public Doc Doc
    {
        get { return doc_; }
        set { doc_ = value; }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private Doc doc_;

    /// <summary>The PDF conformance.</summary>
    [Category("Settings")]
    [Description("The PDF conformance.")]
    public PdfConformance Conformance
    {
        get { return conformance_; }
        set { conformance_ = value; }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private PdfConformance conformance_;

    /// <summary>The validation errors.</summary>
    [Category("Settings")]
    [Description("The validation errors.")]
    public IList<string> Errors
    {
        get
        {
            if (Errors_ == null)
                return null;
            if (ErrorsReadOnly_ == null)
                ErrorsReadOnly_ = Errors_.AsReadOnly();
            return ErrorsReadOnly_;
        }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private List<string> Errors_;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private IList<string> ErrorsReadOnly_;

    /// <summary>The validation warnings.</summary>
    [Category("Settings")]
    [Description("The validation warnings.")]
    public IList<string> Warnings
    {
        get
        {
            if (Warnings_ == null)
                return null;
            if (WarningsReadOnly_ == null)
                WarningsReadOnly_ = Warnings_.AsReadOnly();
            return WarningsReadOnly_;
        }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private List<string> Warnings_;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private IList<string> WarningsReadOnly_;

    /// <summary>Read and validate an existing document from file.</summary>
    [Category("Operation")]
    [Description("Read and validate an existing document from file.")]
    public Doc Read(string path, XReadOptions options)
    {
        ClearErrorsAndMessages();

        PdfALevel pdfALevel = GetPdfALevel();
        // SkipRevisions defaults to 0 when options is null, and XUtils.SkipRevsToStart turns it
        // into the starting revision for the source.
        var source = new PdfADocRead.FilePathSource() { StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0), Path = path };
        GetFileReadFlags(optionsIn: options, ref source.Flags, ref source.Password);

        // A supplied Doc is cleared so the read replaces its contents. InputDoc records it so that
        // Final can tell it apart from a Doc created by the provider.
        if (Doc != null) Doc.Clear();
        var provider = new DocProvider() { OwnerOperation = this, InputDoc = Doc, DocOut = Doc };

        // Errors and Warnings are filled through the provider callback during this call. A
        // reported error string is then thrown as a PDFException.
        PdfADocRead.Read(ref provider, ref source, pdfALevel, out string error);
        if (error != null)
            throw PDFException.Create(error);

        // Returns the operation's own Doc when one was set, otherwise the Doc the provider
        // created.
        return provider.DocOut;
    }
    /// <summary>Read and validate an existing document from data.</summary>
    [Category("Operation")]
    [Description("Read and validate an existing document from data.")]
    public Doc Read(byte[] data, XReadOptions options)
    {
        ClearErrorsAndMessages();

        PdfALevel pdfALevel = GetPdfALevel();
        // Same sequence as the path overload, with the bytes as the source.
        var source = new PdfADocRead.DataSource { StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0), Data = data };
        GetFileReadFlags(optionsIn: options, ref source.Flags, ref source.Password);

        if (Doc != null) Doc.Clear();
        var provider = new DocProvider() { OwnerOperation = this, InputDoc = Doc, DocOut = Doc };

        PdfADocRead.Read(ref provider, ref source, pdfALevel, out string error);
        if (error != null)
            throw PDFException.Create(error);

        return provider.DocOut;
    }
    /// <summary>Read and validate an existing document from stream.</summary>
    [Category("Operation")]
    [Description("Read and validate an existing document from stream.")]
    public Doc Read(Stream stream, XReadOptions options)
    {
        ClearErrorsAndMessages();

        PdfALevel pdfALevel = GetPdfALevel();
        // Same sequence as the path overload, reading from the caller's stream.
        var source = new PdfADocRead.StreamSource { StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0), Stream = stream };
        GetFileReadFlags(optionsIn: options, ref source.Flags, ref source.Password);

        if (Doc != null) Doc.Clear();
        var provider = new DocProvider() { OwnerOperation = this, InputDoc = Doc, DocOut = Doc };

        PdfADocRead.Read(ref provider, ref source, pdfALevel, out string error);
        if (error != null)
            throw PDFException.Create(error);

        return provider.DocOut;
    }
}
