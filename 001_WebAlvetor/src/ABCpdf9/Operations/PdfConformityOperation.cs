/*
 * PdfConformanceIdentification reads a ConformanceIdentifier from a document and maps its part and
 * conformance strings to a PdfConformance value. PdfConformityOperation writes or exports a Doc
 * with a PdfAConformer attached to the output. Each output method first clears the previous
 * results, then reincarnates the document's inner doc into a ReincarnatedDoc and builds a
 * conformer for it at the level chosen by Conformance. It then passes the conformer's delegate to
 * the Doc's own save or data call. The conformer appends to error and message lists that the
 * Errors and Messages properties expose read-only.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace WebAlvetor.ABCpdf9.Operations
{
	[Category("Settings")]
	[Description("The PDF conformance identification.")]
	public sealed class PdfConformanceIdentification
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ConformanceIdentifier mIdentifier;
		
		public PdfConformanceIdentification()
		{
		}

		[Category("Settings")]
		[Description("Conformance version identifier.")]
		public string Part {
			get {
				return mIdentifier.Part;
			}
			set {
				mIdentifier.Part = value;
			}
		}

		[Category("Settings")]
		[Description("Conformance amendment identifier.")]
		public string Amd {
			get {
				return mIdentifier.Amd;
			}
			set {
				mIdentifier.Amd = value;
			}
		}
		

		[Category("Settings")]
		[Description("Conformance level.")]
		public string Conformance {
			get {
				return mIdentifier.Conformance;
			}
			set {
				mIdentifier.Conformance = value;
			}
		}
		

		[Category("Settings")]
		[Description("The effective PdfConformance value.")]
		public PdfConformance EffectiveConformance {
			// A part matching one fixed string gives PdfA1a when the conformance matches a second
			// fixed string, and PdfA1b otherwise. Any other part gives Pdf.
			get
			{
				if (mIdentifier.Part == am.bkj(1512979699))
				{
					if (mIdentifier.Conformance == am.bkj(1512987307))
					{
						return PdfConformance.PdfA1a;
					}
					return PdfConformance.PdfA1b;
				}
				return PdfConformance.Pdf;
			}
		}

        [Category("Settings")]
        [Description("Gets the conformance identification from a document.")]
        public static PdfConformanceIdentification FromDoc(Doc doc, PdfConformance conformance)
		{
			// The unsigned cast rejects every value except 1 and 2. For example, 0 becomes -1,
			// which wraps to 4294967295 and throws, while 2 becomes 1 and passes.
			if ((uint)(conformance - 1) > 1u)
			{
				throw new ArgumentException(am.bkj(1512987299), am.bkj(1512670236));
			}
			PdfConformanceIdentification result = new PdfConformanceIdentification();
			// The conformance argument is used only by the check above; the identifier is always
			// read with 'a'.
			Exception error = result.mIdentifier.FromDoc(doc.mDoc, 'a');
			GC.KeepAlive(doc);
			if (error != null)
			{
				// FromDoc returns its error instead of throwing, so it is raised here after the
				// document has been kept alive.
				throw error;
			}
			return result;
		}
	}

	[Category("Component")]
	[Description("Operation to produce conforming PDF files.")]
	public sealed class PdfConformityOperation : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PdfConformance mConformance;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PdfConformity mConformity;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<string> mErrors;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<string> mReadOnlyErrors;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<string> mMessages;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<string> mReadOnlyMessages;


		public PdfConformityOperation()
		{
		}

		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		public void Dispose()
		{
		}

		[Category("Settings")]
		[Description("The PDF conformance.")]
		public PdfConformance Conformance {
			get {
				return mConformance;
			}
			set {
				mConformance = value;
			}
		}
		

		[Category("Settings")]
		[Description("The PDF conformance.")]
		public PdfConformity Conformity {
			get {
				return mConformity;
			}
			set {
				mConformity = value;
			}
		}
		

		/// <summary>
		/// Stays null until the first output call creates the lists. AsReadOnly wraps the same
		/// list, so the wrapper reflects later clears and additions.
		/// </summary>
		[Category("Settings")]
		[Description("The conformity errors.")]
		public IList<string> Errors {
			get
			{
				if (mReadOnlyErrors == null && mErrors != null)
				{
					mReadOnlyErrors = mErrors.AsReadOnly();
				}
				return mReadOnlyErrors;
			}
		}
		

		[Category("Settings")]
		[Description("The conformity messages.")]
		public IList<string> Messages {
			get
			{
				if (mReadOnlyMessages == null && mMessages != null)
				{
					mReadOnlyMessages = mMessages.AsReadOnly();
				}
				return mReadOnlyMessages;
			}
		}

		/// <summary>
		/// Conformance values outside the three handled cases throw.
		/// </summary>
		PdfALevel GetPdfALevel()
		{
			switch (mConformance)
			{
				case PdfConformance.Pdf:
					return PdfALevel.Pdf;
				case PdfConformance.PdfA1b:
					return PdfALevel.Part1b;
				case PdfConformance.PdfA1a:
					return PdfALevel.Part1a;
				default:
					throw PDFException.Create(am.bkj(1512987281));
			}
		}

		/// <summary>
		/// The lists are cleared rather than replaced, so wrappers handed out earlier through
		/// Errors and Messages stay current.
		/// </summary>
		void ClearResults()
		{
			if (mErrors != null)
			{
				mErrors.Clear();
			}
			if (mMessages != null)
			{
				mMessages.Clear();
			}
		}

		/// <summary>
		/// Returns null when the conformer is null, and callers then write without a delegate.
		/// </summary>
		WebAlvetor.ABCpdf14.Internal.PdfA.PdfAConformer CreateConformer(WebAlvetor.ABCpdf14.Doc doc)
		{
			if (mErrors == null) {
				mErrors = new List<string>();
			}
			if (mMessages == null) {
				mMessages = new List<string>();
			}
            var conformer = new PdfAConformer(doc, GetPdfALevel());
			// Of the mConformity bits, only NoJavaScriptAction is forwarded to the conformer here.
			if (mConformity != 0 && (mConformity & PdfConformity.NoJavaScriptAction) != 0)
			{
				conformer.SetFlag(PdfAConformityName.NoJavaScriptAction, true);
			}
			if (conformer.IsNull)
			{
				conformer.Dispose();
				return null;
			}
			conformer.Errors = mErrors;
			conformer.Messages = mMessages;
			return conformer;
		}

		[Category("Operation")]
		[Description("Write the conforming document to a file.")]
		public void Save(WebAlvetor.ABCpdf9.Doc doc, string path)
		{
			ClearResults();
			string additionalErrors = null;
			using (WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc reincarnated = new ReincarnatedDoc())
			{
				reincarnated.Reincarnate(doc.mDoc, null);
				using (WebAlvetor.ABCpdf14.Internal.PdfA.PdfAConformer conformer = CreateConformer((WebAlvetor.ABCpdf14.Doc)reincarnated))
				{
					doc.SaveAsPdf(path, (conformer == null) ? null : conformer.InvokeDelegate, out additionalErrors);
				}
			}
			// Errors reported through SaveAsPdf's out parameter are raised only after the
			// conformer and the reincarnated doc are disposed. The stream overload has no such
			// parameter.
			if (additionalErrors != null)
			{
				throw PDFException.Create(additionalErrors);
			}
		}

		[Category("Operation")]
		[Description("Write the conforming document to a stream.")]
		public void Save(WebAlvetor.ABCpdf9.Doc doc, Stream stream)
		{
			ClearResults();
			using (WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc reincarnated = new ReincarnatedDoc())
			{
				reincarnated.Reincarnate(doc.mDoc, null);
				using (WebAlvetor.ABCpdf14.Internal.PdfA.PdfAConformer conformer = CreateConformer((WebAlvetor.ABCpdf14.Doc)reincarnated))
				{
                    doc.SaveAsPdf(stream, (conformer == null) ? null : conformer.InvokeDelegate);
				}
			}
		}

		[Category("Operation")]
		[Description("Get the conforming document as raw data.")]
		public byte[] GetData(WebAlvetor.ABCpdf9.Doc doc)
		{
			ClearResults();
			using (WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc reincarnated = new ReincarnatedDoc())
			{
				reincarnated.Reincarnate(doc.mDoc, null);
				using (WebAlvetor.ABCpdf14.Internal.PdfA.PdfAConformer conformer = CreateConformer((WebAlvetor.ABCpdf14.Doc)reincarnated))
				{
                    // Returning inside the using blocks disposes the conformer and the
                    // reincarnated doc after GetData has produced its result.
                    return doc.GetData((conformer == null) ? null : conformer.InvokeDelegate);
				}
			}
		}

		[Category("Operation")]
		[Description("Get the conforming document as raw data stream.")]
		public Stream GetStream(WebAlvetor.ABCpdf9.Doc doc)
		{
			ClearResults();
			using (WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc reincarnated = new ReincarnatedDoc())
			{
				reincarnated.Reincarnate(doc.mDoc, null);
				using (WebAlvetor.ABCpdf14.Internal.PdfA.PdfAConformer conformer = CreateConformer((WebAlvetor.ABCpdf14.Doc)reincarnated))
				{
					// As in GetData, the stream is returned after the conformer and the
					// reincarnated doc are disposed.
					return doc.GetStream((conformer == null) ? null : conformer.InvokeDelegate);
				}
			}
		}
	}
}
