namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	/// <summary>
	/// The fixed formats a document is exported to.
	/// </summary>
	internal enum ExportFormat { Pdf, Xps }

	/// <summary>
	/// How an Office document is exported: the format (as each application names it), what is exported and
	/// how long the export may take.
	/// </summary>
	internal sealed class ExportOptions
	{
		public ExportFormat Format;
		public bool AddForms;
		public bool MakeIso19005_1;
		public int Timeout;
		public int SheetNumber;
		public MSOfficeValues.WdExportOptimizeFor WordOptimizeFor = MSOfficeValues.WdExportOptimizeFor.wdExportOptimizeForPrint;
		public MSOfficeValues.WdExportItem WordItem = MSOfficeValues.WdExportItem.wdExportDocumentContent;
		public MSOfficeValues.WdExportCreateBookmarks WordCreateBookmarks = MSOfficeValues.WdExportCreateBookmarks.wdExportCreateNoBookmarks;

		public ExportOptions(ExportFormat format)
		{
			Format = format;
		}

		public MSOfficeValues.FileFormat WordFormat { get { return Format == ExportFormat.Pdf ? MSOfficeValues.FileFormat.Pdf : MSOfficeValues.FileFormat.Xps; } }

		public MSOfficeValues.XlFixedFormatType ExcelFormat { get { return Format == ExportFormat.Pdf ? MSOfficeValues.XlFixedFormatType.xlTypePDF : MSOfficeValues.XlFixedFormatType.xlTypeXPS; } }

		public MSOfficeValues.PpSaveAsFileType PowerPointFormat { get { return Format == ExportFormat.Pdf ? MSOfficeValues.PpSaveAsFileType.ppSaveAsPDF : MSOfficeValues.PpSaveAsFileType.ppSaveAsXPS; } }

		public MSOfficeValues.PbFixedFormatType PublisherFormat { get { return Format == ExportFormat.Pdf ? MSOfficeValues.PbFixedFormatType.pbFixedFormatTypePDF : MSOfficeValues.PbFixedFormatType.pbFixedFormatTypeXPS; } }
	}
}
