using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf12.Operations {
	
	/// <summary>
	/// Provides methods to validate PDFs.
	/// </summary>
	[
	Category("Component"),
	Description("Operation to validate PDF files.")
	]
	public sealed class PdfValidationOperation: IDisposable {

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc mTargetDoc;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfConformance mConformance;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<string> mErrors;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IList<string> mReadOnlyErrors;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<string> mWarnings;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IList<string> mReadOnlyWarnings;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfValidationOperation">PdfValidationOperation</see> class.
		/// </summary>
		public PdfValidationOperation() { }

		/// <summary>
		/// <para>Dispose of the Operation.</para>
		/// </summary>
		[
		Category("Settings"),
		Description("Dispose of the Operation.")
		]
		public void Dispose() { }


		/// <summary>
		/// Gets or sets the target <see cref="Doc">Doc</see>. If supplied this object will receive the result of each <see cref="Read">Read</see> operation.
		/// </summary>
		[
		Category("Settings"),
		Description("The target PDF Document.")
		]
		public Doc Doc {
			get { return this.mTargetDoc; }
			set { this.mTargetDoc = value; }
		}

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
		/// <para>Contains a list of seriously non-conformant areas.</para>
		/// <para>If no <see cref="International">language</see> is specified then the features are reported in the local language.</para>
		/// <para>If no errors are found then the list will be empty, and if there was no validation then <see langword="null" /> will be returned.</para>
		/// </summary>
		[
		Category("Settings"),
		Description("The validation errors.")
		]
		public IList<string> Errors {
			get {
				if(this.mReadOnlyErrors == null && this.mErrors != null) {
					this.mReadOnlyErrors = this.mErrors.AsReadOnly();
				}
				return this.mReadOnlyErrors;
			}
		}

		/// <summary>
		/// <para>Contains a list of minor non-conformant areas.</para>
		/// <para>If no <see cref="International">language</see> is specified then the features are reported in the local language.</para>
		/// <para>If no warnings are found then the list will be empty, and if there was no validation then <see langword="null" /> will be returned.</para>
		/// </summary>
		[
		Category("Settings"),
		Description("The validation warnings.")
		]
		public IList<string> Warnings {
			get {
				if(this.mReadOnlyWarnings == null && this.mWarnings != null) {
					this.mReadOnlyWarnings = this.mWarnings.AsReadOnly();
				}
				return this.mReadOnlyWarnings;
			}
		}

		/// <summary>
		/// Unlike the conformity operation, validation also accepts the PDF/A-3 levels. Other
		/// values throw.
		/// </summary>
		private PdfALevel GetPdfALevel() {
			switch(this.mConformance) {
				case PdfConformance.Pdf: return PdfALevel.Pdf;
				case PdfConformance.PdfA1b: return PdfALevel.Part1b;
				case PdfConformance.PdfA1a: return PdfALevel.Part1a;
				case PdfConformance.PdfA2b: return PdfALevel.Part2b;
				case PdfConformance.PdfA2u: return PdfALevel.Part2u;
				case PdfConformance.PdfA2a: return PdfALevel.Part2a;
				case PdfConformance.PdfA3b: return PdfALevel.Part3b;
				case PdfConformance.PdfA3u: return PdfALevel.Part3u;
				case PdfConformance.PdfA3a: return PdfALevel.Part3a;
			}
			throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512987281));
		}

		/// <summary>
		/// Lists are cleared rather than replaced, so views returned earlier see the new results.
		/// </summary>
		private void ClearResults() {
			if(this.mErrors != null) {
				this.mErrors.Clear();
			}
			if(this.mWarnings != null) {
				this.mWarnings.Clear();
			}

		}

		/// <summary>
		/// With null options, flags and password keep the values the caller passed in. Repair sets
		/// the flags to 1, and the password is always overwritten with the options' value, even if
		/// that value is null.
		/// </summary>
		private static void ApplyReadOptions(XReadOptions options, ref int flags, ref string password) {
			if(options == null) {
				return;
			}
			if(options.Repair) {
				flags = 1;
			}
			password = options.Password;
		}

		/// <summary>
		/// Complete runs before the results are copied, so they include everything found. The lists
		/// are created here, so Errors and Warnings stay null until a validation reaches this
		/// point.
		/// </summary>
		private void CollectResults(PdfAValidator validator) {
			validator.Complete();
			if(this.mErrors == null) {
				this.mErrors = new List<string>();
			}
			if(this.mWarnings == null) {
				this.mWarnings = new List<string>();
			}
			validator.AddErrorsTo(this.mErrors);
			validator.AddWarningsTo(this.mWarnings);
		}



		/// <summary>
		/// Read and validate an existing document from file.
		/// </summary>
		/// <param name="path">Path to file <strong>(E-H)</strong>.</param>
		/// <param name="options">Options for the read operation, may be <see langword="null" />.</param>
		/// <returns>Returns the <see cref="Doc">Doc</see> that was used during the read operation.</returns>
		[
		Category("Operation"),
		Description("Read and validate an existing document from file.")
		]
		public Doc Read(string path, XReadOptions options) {
			this.ClearResults();
			PdfALevel pdfaLevel = this.GetPdfALevel();
			// The starting revision is derived from SkipRevisions. With no options, zero revisions
			// are skipped.
			PdfADocRead.FilePathSource docSource = new PdfADocRead.FilePathSource() {
				StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0),
				Path = path,
			};
			ApplyReadOptions(options, ref docSource.Flags, ref docSource.Password);
			// An assigned target Doc is cleared before each read, so it receives only this read's
			// content.
			if(this.mTargetDoc != null) {
				this.mTargetDoc.Clear();
			}
			PhonyDocProvider docProvider = new PhonyDocProvider() {
				Owner = this,
				Target = this.mTargetDoc,
				Doc = this.mTargetDoc,
			};
			string message = null;
			// The provider is passed by ref because it is a struct. It may create a Doc during the
			// read, and that Doc is read back from this same variable.
			PdfADocRead.Read(ref docProvider, ref docSource, pdfaLevel, out message);
			if(message != null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(message);
			}
			// This is the target Doc when one was assigned, otherwise a Doc created during the
			// read.
			return docProvider.Doc;
		}

		/// <summary>
		/// Read and validate an existing document from data.
		/// </summary>
		/// <param name="data">Raw data to read from.</param>
		/// <param name="options">Options for the read operation, may be <see langword="null" />.</param>
		/// <returns>Returns the <see cref="Doc">Doc</see> that was used during the read operation.</returns>
		[
		Category("Operation"),
		Description("Read and validate an existing document from data.")
		]
		public Doc Read(byte[] data, XReadOptions options) {
			this.ClearResults();
			PdfALevel pdfaLevel = this.GetPdfALevel();
			PdfADocRead.DataSource docSource = new PdfADocRead.DataSource() {
				StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0),
				Data = data,
			};
			ApplyReadOptions(options, ref docSource.Flags, ref docSource.Password);
			if(this.mTargetDoc != null) {
				this.mTargetDoc.Clear();
			}
			PhonyDocProvider docProvider = new PhonyDocProvider() {
				Owner = this,
				Target = this.mTargetDoc,
				Doc = this.mTargetDoc,
			};
			string message;
			PdfADocRead.Read(ref docProvider, ref docSource, pdfaLevel, out message);
			if(message != null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(message);
			}
			return docProvider.Doc;
		}

		/// <summary>
		/// Read and validate an existing document from stream.
		/// </summary>
		/// <param name="stream">Stream containing raw data to read from.</param>
		/// <param name="options">Options for the read operation, may be <see langword="null" />.</param>
		/// <returns>Returns the <see cref="Doc">Doc</see> that was used during the read operation.</returns>
		[
		Category("Operation"),
		Description("Read and validate an existing document from stream.")
		]
		public Doc Read(Stream stream, XReadOptions options) {
			this.ClearResults();
			PdfALevel pdfaLevel = this.GetPdfALevel();
			PdfADocRead.StreamSource docSource = new PdfADocRead.StreamSource() {
				StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0),
				Stream = stream,
			};
			ApplyReadOptions(options, ref docSource.Flags, ref docSource.Password);
			if(this.mTargetDoc != null) {
				this.mTargetDoc.Clear();
			}
			PhonyDocProvider docProvider = new PhonyDocProvider() {
				Owner = this,
				Target = this.mTargetDoc,
				Doc = this.mTargetDoc,
			};
			string message;
			PdfADocRead.Read(ref docProvider, ref docSource, pdfaLevel, out message);
			if(message != null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(message);
			}
			return docProvider.Doc;
		}

		/// <summary>
		/// A mutable struct, so it works only when it is passed by ref. A copy would lose Doc and
		/// Phony once they are set.
		/// </summary>
		private struct PhonyDocProvider: PdfADocRead.IDocProvider {
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public PdfValidationOperation Owner;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public Doc Target;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public Doc Doc;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public ReincarnatedDoc Phony;

			public NDoc NDoc {
				get {
					// Creates a Doc on first access when no target was assigned.
					return (this.Doc ?? (this.Doc = new Doc())).mDoc;
				}
			}

			/// <summary>
			/// Hands out a reincarnated wrapper over the same native document as Doc. That wrapper
			/// is disposed later in Final.
			/// </summary>
			public WebAlvetor.ABCpdf14.Doc MakeDoc() {
				this.Phony = new ReincarnatedDoc();
				if(this.Doc == null) {
					this.Doc = new Doc();
				}
				this.Phony.Reincarnate(this.Doc.mDoc, null);
				return this.Phony;
			}

			public void Complete(PdfAValidator validator) {
				this.Owner.CollectResults(validator);
			}

			public void Final(bool disposeDoc) {
				if(this.Phony != null) {
					this.Phony.Dispose();
				}
				// A Doc created during the read is disposed only when asked. The caller's target
				// Doc is never disposed here.
				if(disposeDoc && (object)this.Doc != (object)this.Target && this.Doc != null) {
					this.Doc.Dispose();
				}
				// Keeps Doc reachable until disposal is finished, so it is not finalized while its
				// native document is still in use.
				GC.KeepAlive(this.Doc);
			}


		}
	}
}
