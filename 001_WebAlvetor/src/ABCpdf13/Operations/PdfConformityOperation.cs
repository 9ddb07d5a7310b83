/*
 * Produces a conforming copy of a document, as a file, stream, byte array or returned stream. Each
 * call wraps the source document's internal document in a fresh ReincarnatedDoc and builds a
 * PdfAConformer over it from Conformance, Conformity, ExcludedConformity and Options. The source
 * Doc then writes its output with the conformer's InvokeDelegate, or with no delegate when
 * MakeConformer returns null. Errors and Messages are lists owned by the operation and shared with
 * the conformer, and each call clears them first, so they reflect the latest call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf13.Operations;

/// <summary>
/// Operation to produce conforming PDF files.
/// </summary>
[Category("Component")]
[Description("Operation to produce conforming PDF files.")]
public sealed class PdfConformityOperation : IDisposable
{
    /// <summary>Dispose of the Operation.</summary>
    [Category("Settings")]
    [Description("Dispose of the Operation.")]
    public void Dispose() { }

    /// <summary>
    /// Maps the public Conformance value to the internal level. The PdfA3 values have no arm here,
    /// so they throw an internal-error PDFException in this operation, as does any other unmapped
    /// value.
    /// </summary>
    private PdfALevel GetPdfALevel()
        => Conformance switch { PdfConformance.Pdf => PdfALevel.Pdf, PdfConformance.PdfA1b => PdfALevel.Part1b, PdfConformance.PdfA1a => PdfALevel.Part1a, PdfConformance.PdfA2b => PdfALevel.Part2b, PdfConformance.PdfA2u => PdfALevel.Part2u, PdfConformance.PdfA2a => PdfALevel.Part2a, _ => throw PDFException.Create(EMsg.GENERAL_INTERNALERROR) };

    /// <summary>
    /// The null checks are needed because the lists exist only after the first MakeConformer call.
    /// Clearing rather than replacing them keeps any read-only wrapper already handed out tied to
    /// the live contents.
    /// </summary>
    private void ClearErrorsAndMessages() { Errors_?.Clear(); Messages_?.Clear(); }

    /// <summary>
    /// Returns null when the conformer reports IsNull, after disposing it. Callers then pass a null
    /// delegate.
    /// </summary>
    private PdfAConformer MakeConformer(ABCpdf14.Doc doc) {
        // Created on first use, so Errors and Messages return null until an operation has built a
        // conformer.
        Errors_ ??= new List<string>();
        Messages_ ??= new List<string>();

        var conformer = new PdfAConformer(doc, GetPdfALevel());

        // Excluded bits are masked out before anything is enabled. For example, Conformity =
        // NoJavaScriptAction | NoDocMetadataWithUnknownNamespace with ExcludedConformity =
        // NoJavaScriptAction turns on only the metadata flag here.
        var conformity = Conformity & ~ExcludedConformity;
        if (conformity != 0) {
            if ((conformity & PdfConformity.NoJavaScriptAction) != 0)
                conformer.SetFlag(PdfAConformityName.NoJavaScriptAction, true);
            if ((conformity & PdfConformity.NoDocMetadataWithUnknownNamespace) != 0)
                conformer.SetFlag(PdfAConformityName.NoDocMetadataWithUnknownNamespace, true);
        }
        // Excluded flags are then set to false explicitly, so they override the conformer's own
        // setting for those checks rather than just being left unset.
        if (ExcludedConformity != 0) {
            if ((ExcludedConformity & PdfConformity.NoJavaScriptAction) != 0)
                conformer.SetFlag(PdfAConformityName.NoJavaScriptAction, false);
            if ((ExcludedConformity & PdfConformity.NoDocMetadataWithUnknownNamespace) != 0)
                conformer.SetFlag(PdfAConformityName.NoDocMetadataWithUnknownNamespace, false);
        }
        // KeepDocumentModDate is the only option mapped here; other Options bits have no effect in
        // this method.
        if (Options != 0) {
            if ((Options & PdfConformityOperationOptions.KeepDocumentModDate) != 0)
                conformer.SetFlag(PdfAConformityName.KeepDocModDate, true);
        }
        if (conformer.IsNull) {
            conformer.Dispose();
            return null;
        }
        // The conformer adds entries directly to the operation's lists, which is how results reach
        // Errors and Messages after a save.
        conformer.Errors = Errors_;
        conformer.Messages = Messages_;
        return conformer;
    }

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

    /// <summary>Options related to the changes that may be made to enable PDF conformance.</summary>
    [Category("Settings")]
    [Description("Options related to the changes that may be made to enable PDF conformance.")]
    public PdfConformity Conformity
    {
        get { return conformity_; }
        set { conformity_ = value; }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private PdfConformity conformity_;

    /// <summary>Options related to the changes that may not be made for PDF conformance.</summary>
    [Category("Settings")]
    [Description("Options related to the changes that may not be made for PDF conformance.")]
    public PdfConformity ExcludedConformity
    {
        get { return excludedConformity_; }
        set { excludedConformity_ = value; }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private PdfConformity excludedConformity_;

    /// <summary>Options related to the way that the PDF may be changed as part of the operation.</summary>
    [Category("Settings")]
    [Description("Options related to the way that the PDF may be changed as part of the operation.")]
    public PdfConformityOperationOptions Options
    {
        get { return options_; }
        set { options_ = value; }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private PdfConformityOperationOptions options_;

    /// <summary>The features within the document which could not be made conformant.</summary>
    [Category("Settings")]
    [Description("The features within the document which could not be made conformant.")]
    public IList<string> Errors
    {
        // The wrapper is built once and cached. AsReadOnly wraps the same list, so later clears
        // and additions show through a reference taken earlier.
        get {
            if (Errors_ == null) return null;
            if (ErrorsReadOnly_ == null) ErrorsReadOnly_ = Errors_.AsReadOnly();
            return ErrorsReadOnly_;
        }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private List<string> Errors_;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private IList<string> ErrorsReadOnly_;

    /// <summary>The changes made to make the document conformant.</summary>
    [Category("Settings")]
    [Description("The changes made to make the document conformant.")]
    public IList<string> Messages
    {
        get {
            if (Messages_ == null) return null;
            if (MessagesReadOnly_ == null) MessagesReadOnly_ = Messages_.AsReadOnly();
            return MessagesReadOnly_;
        }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private List<string> Messages_;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private IList<string> MessagesReadOnly_;

    /// <summary>Write the conforming document to a file.</summary>
    [Category("Operation")]
    [Description("Write the conforming document to a file.")]
    public void Save(Doc doc, string path)
    {
        // The conformer works on the reincarnated copy, while the output is written by the
        // original doc through the conformer's delegate. The returned error string is thrown only
        // after both using blocks have disposed the conformer and the copy.
        ClearErrorsAndMessages();
        string error = null;
        using (ReincarnatedDoc newDoc = new ReincarnatedDoc()) {
            newDoc.Reincarnate(doc.mDoc, null);
            using (PdfAConformer conformer = MakeConformer(newDoc))
                error = doc.SaveAsPdf(path, null, conformer != null ? conformer.InvokeDelegate : null);
        }
        if (error != null)
            throw PDFException.Create(error);
    }

    /// <summary>Write the conforming document to a stream.</summary>
    [Category("Operation")]
    [Description("Write the conforming document to a stream.")]
    public void Save(Doc doc, Stream stream)
    {
        // Unlike the path overload, this one does not inspect a returned error from SaveAsPdf.
        ClearErrorsAndMessages();
        using (ReincarnatedDoc newDoc = new ReincarnatedDoc()) {
            newDoc.Reincarnate(doc.mDoc, null);
            using (PdfAConformer conformer = MakeConformer(newDoc))
                doc.SaveAsPdf(null, stream, conformer != null ? conformer.InvokeDelegate : null);
        }
    }

    /// <summary>Get the conforming document as raw data.</summary>
    [Category("Operation")]
    [Description("Get the conforming document as raw data.")]
    public byte[] GetData(Doc doc)
    {
        ClearErrorsAndMessages();
        using (ReincarnatedDoc newDoc = new ReincarnatedDoc()) {
            newDoc.Reincarnate(doc.mDoc, null);
            // Returning from inside the using blocks still disposes the conformer and the copy
            // before the caller receives the data.
            using (PdfAConformer conformer = MakeConformer(newDoc))
                return doc.GetData(conformer != null ? conformer.InvokeDelegate : null);
        }
    }

    /// <summary>Get the conforming document as raw data stream.</summary>
    [Category("Operation")]
    [Description("Get the conforming document as raw data stream.")]
    public Stream GetStream(Doc doc)
    {
        ClearErrorsAndMessages();
        using (ReincarnatedDoc newDoc = new ReincarnatedDoc()) {
            newDoc.Reincarnate(doc.mDoc, null);
            // The stream is obtained before the conformer and the reincarnated copy are disposed,
            // so anything it needs from them must already be produced.
            using (PdfAConformer conformer = MakeConformer(newDoc))
                return doc.GetStream(conformer != null ? conformer.InvokeDelegate : null);
        }
    }
}
