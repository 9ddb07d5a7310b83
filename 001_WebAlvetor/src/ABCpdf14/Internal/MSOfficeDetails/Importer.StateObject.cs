using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	static partial class Importer
	{
		sealed partial class StateObject
		{
			/// <summary>
			/// The format the document was exported to.
			/// </summary>
			public struct ExportResult
			{
				public MSOfficeValues.FileFormat Format;
			}

			/// <summary>
			/// The conversion thread: opens the document in the application and exports it to a temporary PDF
			/// file. A failure is kept in Failure for the waiting thread.
			/// </summary>
			public void Convert()
			{
				isConverting = true;
				try
				{
					exportOptions = new ExportOptions(ExportFormat.Pdf);
					exportOptions.AddForms = readOptions.AddForms;
					exportOptions.Timeout = readOptions.Timeout;
					if (Application is BaseApplication application)
						application.Parameters = readOptions.Parameters;
					if (readOptions.EnableMSOfficeMacros)
						Application.EnableMacros();
					TempFile = new TempFile(".pdf");
					using (IMSOfficeDocument document = Application.OpenDocument(sourcePath, readOptions.Password, readOptions.Timeout))
						PostProcessInfo = document.Export(TempFile.Path, exportOptions);
				}
				catch (Exception e)
				{
					Failure = e;
				}
				finally
				{
					isConverting = false;
				}
			}

			public ExportResult GetExportResult()
			{
				ExportResult result;
				result.Format = exportOptions.WordFormat;
				return result;
			}

			/// <summary>
			/// Hands the application back to the pool as it was taken: macros off again and no parameters. An
			/// application whose conversion is still running (timed out) is left alone.
			/// </summary>
			public void LeaveApplication()
			{
				if (isConverting)
					return;
				if (readOptions.EnableMSOfficeMacros)
					Application.DisableMacros();
				if (Application is BaseApplication application)
					application.Parameters = null;
			}
		}

		partial struct AnnotationMakingSet
		{
			/// <summary>
			/// A form field made for page: it goes into the page's annotations and the document's fields.
			/// </summary>
			public void AddAnnotationToPage(int page, int annotation)
			{
				pageAndAnnotation.Add(new KeyValuePair<int, int>(page, annotation));
			}

			/// <summary>
			/// A link or comment made for page: it goes into the page's annotations only.
			/// </summary>
			public void AddLinkToPage(int page, int annotation)
			{
				pageAndAnnotation.Add(new KeyValuePair<int, int>(page, annotation));
				links.Add(annotation);
			}

			/// <summary>
			/// Marks a command link annotation, whose content was made into other annotations, for removal.
			/// </summary>
			public void RemovePage(int annotation)
			{
				annotationsToCommentToLinks.Add(annotation);
			}

			public bool HasAnnotationForPage(int annotation)
			{
				return annotationsToCommentToLinks.Contains(annotation);
			}

			/// <summary>
			/// Deletes the marked command link annotations and adds the made annotations to their pages (and the
			/// form fields to the document's form).
			/// </summary>
			public void RemoveUnassigned(IDoc doc)
			{
				foreach (int annotation in annotationsToCommentToLinks)
					doc.Delete(annotation);
				foreach (KeyValuePair<int, int> pair in pageAndAnnotation)
				{
					doc.SetInfo(pair.Key, "/Annots*[]:Ref", pair.Value);
					if (!links.Contains(pair.Value))
						doc.SetInfo(doc.Root, "/AcroForm*/Fields*[]:Ref", pair.Value);
				}
			}
		}
	}

	/// <summary>
	/// Embeds the fonts that the pages of an imported document use.
	/// </summary>
	static class FontEmbedder
	{
		/// <summary>
		/// fontsKey names the page entry that lists the page's font names, one a line.
		/// </summary>
		public static void EmbedFontsInAllPages(IDoc doc, string fontsKey, bool subset)
		{
			int startPage = doc.Page;
			try
			{
				int pages = doc.PageCount;
				for (int pageNumber = 1; pageNumber <= pages; pageNumber++)
				{
					doc.PageNumber = pageNumber;
					string names = doc.GetInfo(doc.Page, fontsKey) ?? String.Empty;
					foreach (string name in names.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
						doc.EmbedFont(name, LanguageType.Unicode, false, subset);
				}
			}
			finally
			{
				doc.Page = startPage;
			}
		}
	}
}
