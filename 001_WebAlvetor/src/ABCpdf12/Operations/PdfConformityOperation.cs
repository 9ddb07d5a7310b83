using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf12.Operations {

	/// <summary>
	/// Provides methods to produce conformant PDFs.
	/// </summary>
	[
	Category("Component"),
	Description("Operation to produce conforming PDF files.")
	]
	public sealed class PdfConformityOperation: IDisposable {

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfConformance mConformance;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfConformity mConformity;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfConformity mExcludedConformity;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfConformityOperationOptions mOptions;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<string> mErrors;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IList<string> mReadOnlyErrors;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<string> mMessages;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IList<string> mReadOnlyMessages;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfConformityOperation">PdfConformityOperation</see> class.
		/// </summary>
		public PdfConformityOperation() { }

		/// <summary>
		/// <para>Dispose of the Operation.</para>
		/// </summary>
		[
		Category("Settings"),
		Description("Dispose of the Operation.")
		]
		public void Dispose() { }

		/// <summary>
		/// Gets or sets the PDF conformance.
		/// </summary>
		[
		Category("Settings"),
		Description("The PDF conformance.")
		]
		public PdfConformance Conformance {
			get { return this.mConformance; }
			set { this.mConformance = value; }
		}

		/// <summary>
		/// Gets or sets the PDF conformity options.
		/// </summary>
		[
		Category("Settings"),
		Description("Options related to the changes that may be made to enable PDF conformance.")
		]
		public PdfConformity Conformity {
			get { return this.mConformity; }
			set { this.mConformity = value; }
		}

		/// <summary>
		/// Gets or sets the PDF conformity options that are not to be used.
		/// </summary>
		[
		Category("Settings"),
		Description("Options related to the changes that may not be made for PDF conformance.")
		]
		public PdfConformity ExcludedConformity {
			get { return this.mExcludedConformity; }
			set { this.mExcludedConformity = value; }
		}

		/// <summary>
		/// Gets or sets the PDF conformity operation options.
		/// </summary>
		[
		Category("Settings"),
		Description("Options related to the way that the PDF may be changed as part of the operation.")
		]
		public PdfConformityOperationOptions Options {
			get { return this.mOptions; }
			set { this.mOptions = value; }
		}


		/// <summary>
		/// <para>Contains details of the features within the document which could not be made conformant.</para>
		/// <para>If no <see cref="International">language</see> is specified then the features are reported in the local language.</para>
		/// <para>If no errors occured the list will be empty.</para>
		/// </summary>
		[
		Category("Settings"),
		Description("The features within the document which could not be made conformant.")
		]
		public IList<string> Errors {
			// The read-only wrapper is built once over the live list, so it reflects later clears
			// and additions. It stays null until the first operation creates the list.
			get {
				if(this.mReadOnlyErrors == null && this.mErrors != null) {
					this.mReadOnlyErrors = this.mErrors.AsReadOnly();
				}
				return this.mReadOnlyErrors;
			}
		}

		/// <summary>
		/// <para>Contains details of the changes made to make the document conformant.</para>
		/// <para>If no <see cref="International">language</see> is specified then the features are reported in the local language.</para>
		/// <para>If no changes were made, or no messages were requested, the list will be empty.</para>
		/// </summary>
		[
		Category("Settings"),
		Description("The changes made to make the document conformant.")
		]
		public IList<string> Messages {
			get {
				if(this.mReadOnlyMessages == null && this.mMessages != null) {
					this.mReadOnlyMessages = this.mMessages.AsReadOnly();
				}
				return this.mReadOnlyMessages;
			}
		}

		/// <summary>
		/// Maps the chosen conformance to the internal level. Only plain PDF and the PDF/A-1 and
		/// PDF/A-2 levels are accepted here; any other value, including the PDF/A-3 levels, throws.
		/// </summary>
		private PdfALevel GetPdfALevel() {
			switch(this.mConformance) {
				case PdfConformance.Pdf: return PdfALevel.Pdf;
				case PdfConformance.PdfA1b: return PdfALevel.Part1b;
				case PdfConformance.PdfA1a: return PdfALevel.Part1a;
				case PdfConformance.PdfA2b: return PdfALevel.Part2b;
				case PdfConformance.PdfA2u: return PdfALevel.Part2u;
				case PdfConformance.PdfA2a: return PdfALevel.Part2a;
			}
			throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512987281));
		}

		/// <summary>
		/// Empties the previous run's results without replacing the lists, so read-only views
		/// already handed out stay attached.
		/// </summary>
		private void ClearResults() {
			if(this.mErrors != null) {
				this.mErrors.Clear();
			}
			if(this.mMessages != null) {
				this.mMessages.Clear();
			}
		}

		/// <summary>
		/// Creates the result lists on first use only; later runs reuse them, which keeps the
		/// read-only views from the properties valid.
		/// </summary>
		private PdfAConformer CreateConformer(WebAlvetor.ABCpdf14.Doc doc) {
			if(this.mErrors == null) {
				this.mErrors = new List<string>();
			}
			if(this.mMessages == null) {
				this.mMessages = new List<string>();
			}
			PdfAConformer conf = new PdfAConformer(doc, this.GetPdfALevel());
			// Exclusions win over requests: a flag set in both Conformity and ExcludedConformity
			// is dropped here, so it is never switched on.
			PdfConformity conformity = (PdfConformity)(this.mConformity & ~this.mExcludedConformity);
			if(conformity != 0) {
				if((conformity & PdfConformity.NoJavaScriptAction) != 0) {
					conf.SetFlag(PdfAConformityName.NoJavaScriptAction, true);
				}
				if((conformity & PdfConformity.NoDocMetadataWithUnknownNamespace) != 0) {
					conf.SetFlag(PdfAConformityName.NoDocMetadataWithUnknownNamespace, true);
				}
			}
			// Excluded flags are also switched off explicitly, so the conformer does not keep its
			// own default for them when they are excluded.
			if(this.mExcludedConformity != 0) {
				if((this.mExcludedConformity & PdfConformity.NoJavaScriptAction) != 0) {
					conf.SetFlag(PdfAConformityName.NoJavaScriptAction, false);
				}
				if((this.mExcludedConformity & PdfConformity.NoDocMetadataWithUnknownNamespace) != 0) {
					conf.SetFlag(PdfAConformityName.NoDocMetadataWithUnknownNamespace, false);
				}
			}
			if(this.mOptions != 0) {
				if((this.mOptions & PdfConformityOperationOptions.KeepDocumentModDate) != 0) {
					conf.SetFlag(PdfAConformityName.KeepDocModDate, true);
				}
			}
			// A null conformer yields null, and callers then save with no conformance delegate, so
			// the document is written unchanged.
			if(conf.IsNull) {
				conf.Dispose();
				return null;
			}
			// The conformer writes into these same lists, so Errors and Messages show its results
			// once the save has run.
			conf.Errors = this.mErrors;
			conf.Messages = this.mMessages;
			return conf;
		}

		/// <summary>
		/// Write the conforming document to a file.
		/// </summary>
		/// <param name="doc">The Doc containing our target document.</param>
		/// <param name="path">Path to a new or existing file.</param>
		[
		Category("Operation"),
		Description("Write the conforming document to a file.")
		]
		public void Save(Doc doc, string path) {
			this.ClearResults();
			string message = null;
			// The conformer works on a reincarnated copy bound to the same native document, and
			// that copy is disposed after the save.
			using(var reinDoc = new ReincarnatedDoc()) {
				reinDoc.Reincarnate(doc.mDoc, null);
				using(PdfAConformer conf = this.CreateConformer(reinDoc)) {
					doc.SaveAsPdf(path, conf == null ? null : conf.InvokeDelegate, out message);
				}
			}
			// Failures while writing come back as a message rather than an exception; this turns
			// them into a PDFException after the temporary objects have been disposed.
			if(message != null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(message);
			}
		}

		/// <summary>
		/// Write the conforming document to a stream.
		/// </summary>
		/// <param name="doc">The Doc containing our target document.</param>
		/// <param name="stream">Stream that we can write to.</param>
		[
		Category("Operation"),
		Description("Write the conforming document to a stream.")
		]
		public void Save(Doc doc, Stream stream) {
			this.ClearResults();
			using(var reinDoc = new ReincarnatedDoc()) {
				reinDoc.Reincarnate(doc.mDoc, null);
				using(PdfAConformer conf = this.CreateConformer(reinDoc)) {
					doc.SaveAsPdf(stream, conf == null ? null : conf.InvokeDelegate);
				}
			}
		}

		/// <summary>
		/// Get the conforming document as raw data.
		/// </summary>
		/// <param name="doc">The Doc containing our target document.</param>
		/// <returns>The raw data for the conforming document.</returns>
		[
		Category("Operation"),
		Description("Get the conforming document as raw data.")
		]
		public byte[] GetData(Doc doc) {
			this.ClearResults();
			using(var reinDoc = new ReincarnatedDoc()) {
				reinDoc.Reincarnate(doc.mDoc, null);
				using(PdfAConformer conf = this.CreateConformer(reinDoc)) {
					// The data is produced inside the using blocks, so the conformer is still
					// alive while the delegate runs.
					return doc.GetData(conf == null ? null : conf.InvokeDelegate);
				}
			}
		}

		/// <summary>
		/// Get the conforming document as raw data stream.
		/// </summary>
		/// <param name="doc">The Doc containing our target document.</param>
		/// <returns>A stream containing the raw data for the conforming document.</returns>
		[
		Category("Operation"),
		Description("Get the conforming document as raw data stream.")
		]
		public Stream GetStream(Doc doc) {
			this.ClearResults();
			using(var reinDoc = new ReincarnatedDoc()) {
				reinDoc.Reincarnate(doc.mDoc, null);
				using(PdfAConformer conf = this.CreateConformer(reinDoc)) {
					return doc.GetStream(conf == null ? null : conf.InvokeDelegate);
				}
			}
		}
	}
}
