/*
 * Reads a PDF from a file path, a byte array or a stream and checks it against the chosen
 * conformance level, keeping the error and warning messages. Each Read overload runs the same
 * steps: it clears earlier messages, maps Conformance to a PdfA level, builds a source that
 * carries the start revision, flags and password, and clears the target Doc if one is set. It then
 * passes a Reader struct by ref to PdfADocRead.Read. During the read, the Reader creates a Doc on
 * demand, reports validator results back to its owner through Complete, and disposes objects in
 * Final. A non-null error string from the read becomes a PDFException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// Provides the ability to validate PDF files.
	/// </summary>
	[Category("Component")]
	[Description("Operation to validate PDF files.")]
	public sealed class PdfValidationOperation : IDisposable
	{
		/// <summary>
		/// PdfValidationOperation constructor.
		/// </summary>
		public PdfValidationOperation() { }

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		public void Dispose() { }

		/// <summary>
		/// Gets or sets the Doc to operate on.
		/// </summary>
		[Category("Settings")]
		[Description("The target PDF Document.")]
		public Doc Doc { get { return mDoc; } set { mDoc = value; } }
		/// <summary>
		/// When set, this Doc is cleared at the start of each Read and handed to the reader as both
		/// Source and Doc.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Doc mDoc;

		/// <summary>
		/// Gets or sets the PDF conformance.
		/// </summary>
		[Category("Settings")]
		[Description("The PDF conformance.")]
		public PdfConformance Conformance { get { return mPdfConformance; } set { mPdfConformance = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		PdfConformance mPdfConformance;

		/// <summary>
		/// Gets the validation errors.
		/// </summary>
		[Category("Settings")]
		[Description("The validation errors.")]
		public IList<string> Errors
		{
			get
			{
				// Stays null until some validation has completed, because only AddValidation
				// creates the list. The read-only wrapper is made once over the same list, so
				// later Clear and Add calls show through it.
				if (mReadOnlyErrors == null && mErrors != null)
				{
					mReadOnlyErrors = mErrors.AsReadOnly();
				}
				return mReadOnlyErrors;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<string> mErrors;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IList<string> mReadOnlyErrors;

		/// <summary>
		/// Gets the validation warnings.
		/// </summary>
		[Category("Settings")]
		[Description("The validation warnings.")]
		public IList<string> Warnings
		{
			get
			{
				// Follows the same rules as Errors: null before the first completed validation,
				// and a single cached wrapper over mWarnings.
				if (mReadOnlyWarnings == null && mWarnings != null)
				{
					mReadOnlyWarnings = mWarnings.AsReadOnly();
				}
				return mReadOnlyWarnings;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<string> mWarnings;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IList<string> mReadOnlyWarnings;

		/// <summary>
		/// Supports only Pdf, PdfA1b and PdfA1a; any other Conformance value throws, so every Read
		/// fails before it touches the Doc.
		/// </summary>
		WebAlvetor.ABCpdf14.Internal.PdfA.PdfALevel GetPdfADocLevel()
		{
			switch (mPdfConformance)
			{
				case PdfConformance.Pdf: return WebAlvetor.ABCpdf14.Internal.PdfA.PdfALevel.Pdf;
				case PdfConformance.PdfA1b: return WebAlvetor.ABCpdf14.Internal.PdfA.PdfALevel.Part1b;
				case PdfConformance.PdfA1a: return WebAlvetor.ABCpdf14.Internal.PdfA.PdfALevel.Part1a;
				default: throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512987281));
			}
		}

		/// <summary>
		/// Empties the lists rather than replacing them, so the wrappers cached by Errors and
		/// Warnings stay bound to live lists.
		/// </summary>
		void ClearValidation()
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
		/// With null options, flags and password keep the values they came in with. ExtraChecks
		/// only raises flags to 1 and never lowers them, and Password is copied even when it is
		/// null.
		/// </summary>
		static void ConfigureReadOptions(XReadOptions readOptions, ref int flags, ref string sPassword)
		{
			if (readOptions == null)
			{
				return;
			}

			if (readOptions.ExtraChecks)
			{
				flags = 1;
			}

			sPassword = readOptions.Password;
		}

		/// <summary>
		/// Calls Complete on the validator before copying its messages, then creates the lists on
		/// first use and appends to them.
		/// </summary>
		void AddValidation(WebAlvetor.ABCpdf14.Internal.PdfA.PdfAValidator validator)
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

		/// <summary>
		/// Read and validate an existing document from file.
		/// </summary>
		[Category("Operation")]
		[Description("Read and validate an existing document from file.")]
		public Doc Read(string path, XReadOptions options)
		{
			ClearValidation();
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfALevel pdfADocLevel = GetPdfADocLevel();
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.FilePathSource source = new WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.FilePathSource();
			// Null options count as zero revisions to skip.
			source.StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0);
			source.Path = path;
			ConfigureReadOptions(options, ref source.Flags, ref source.Password);
			if (mDoc != null)
			{
				// Clears the caller's Doc so it holds only what this read loads.
				mDoc.Clear();
			}

			// The reader is passed by ref, so a Doc it creates during the read is the one returned
			// below.
			Reader reader = new Reader();
			reader.Owner = this;
			reader.Source = mDoc;
			reader.Doc = mDoc;
			string sError = null;
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.Read(ref reader, ref source, pdfADocLevel, out sError);
			// Messages already added through Complete stay in Errors and Warnings even when this
			// exception is thrown.
			if (sError != null)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create(sError);
			}

			return reader.Doc;
		}

		/// <summary>
		/// Read and validate an existing document from data.
		/// </summary>
		[Category("Operation")]
		[Description("Read and validate an existing document from data.")]
		public Doc Read(byte[] data, XReadOptions options)
		{
			// Follows the same steps as the path overload, with the bytes as the source.
			ClearValidation();
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfALevel pdfADocLevel = GetPdfADocLevel();
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.DataSource source = new WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.DataSource();
			source.StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0);
			source.Data = data;
			ConfigureReadOptions(options, ref source.Flags, ref source.Password);
			if (mDoc != null)
			{
				mDoc.Clear();
			}

			Reader reader = new Reader();
			reader.Owner = this;
			reader.Source = mDoc;
			reader.Doc = mDoc;
			string sError = null;
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.Read(ref reader, ref source, pdfADocLevel, out sError);
			if (sError != null)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create(sError);
			}

			return reader.Doc;
		}

		/// <summary>
		/// Read and validate an existing document from stream.
		/// </summary>
		[Category("Operation")]
		[Description("Read and validate an existing document from stream.")]
		public Doc Read(Stream stream, XReadOptions options)
		{
			// Follows the same steps as the path overload, with the caller's stream as the source.
			ClearValidation();
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfALevel pdfADocLevel = GetPdfADocLevel();
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.StreamSource source = new WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.StreamSource();
			source.StartAtRevision = XUtils.SkipRevsToStart(options != null ? options.SkipRevisions : 0);
			source.Stream = stream;
			ConfigureReadOptions(options, ref source.Flags, ref source.Password);
			if (mDoc != null)
			{
				mDoc.Clear();
			}

			Reader reader = new Reader();
			reader.Owner = this;
			reader.Source = mDoc;
			reader.Doc = mDoc;
			string sError = null;
			WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.Read(ref reader, ref source, pdfADocLevel, out sError);
			if (sError != null)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create(sError);
			}

			return reader.Doc;
		}

		/// <summary>
		/// The callback object the reader uses to obtain a Doc, report validation results and
		/// finish. Source keeps the Doc the caller supplied, so Final can tell it apart from one
		/// created here.
		/// </summary>
		struct Reader : WebAlvetor.ABCpdf14.Internal.PdfA.PdfADocRead.IDocProvider
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PdfValidationOperation Owner;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Doc Source;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Doc Doc;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public ReincarnatedDoc Reincarnated;

			/// <summary>
			/// Creates a Doc if none exists yet, so asking for NDoc on a reader with no Doc
			/// allocates one.
			/// </summary>
			public NDoc NDoc { get { return (Doc ?? (Doc = new Doc())).mDoc; } }

			public WebAlvetor.ABCpdf14.Doc MakeDoc()
			{
				// Makes a new ReincarnatedDoc on each call, bound to Doc's internal document, and
				// keeps it so Final can dispose it.
				Reincarnated = new ReincarnatedDoc();
				if (Doc == null)
				{
					Doc = new Doc();
				}

				Reincarnated.Reincarnate(Doc.mDoc, null);
				return Reincarnated;
			}

			public void Complete(WebAlvetor.ABCpdf14.Internal.PdfA.PdfAValidator validator)
			{
				Owner.AddValidation(validator);
			}

			/// <summary>
			/// Always disposes the reincarnated wrapper. It disposes Doc only when ok is true and
			/// Doc is not the caller's Source. GC.KeepAlive keeps Doc reachable until this point.
			/// </summary>
			public void Final(bool ok)
			{
				if (Reincarnated != null)
				{
					Reincarnated.Dispose();
				}

				if (ok && !ReferenceEquals(Doc, Source) && Doc != null)
				{
					Doc.Dispose();
				}

				GC.KeepAlive(Doc);
			}
		}
	}
}
