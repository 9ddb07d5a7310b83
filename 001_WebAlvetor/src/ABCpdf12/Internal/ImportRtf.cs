/*
 * Loads RTF into the flow document of a WPF RichTextBox and lays it out as fixed-size pages
 * through a FlowDocumentPageViewer. It then writes the result as an XPS package or as XAML.
 * SetSize must run before saving, because it is the only place the viewer is given its document.
 * Streams, packages and XPS documents opened along the way are recorded in Disposables, so Abort,
 * called from another thread, can dispose them and break off a running conversion. Being WPF
 * controls, instances must be created and used on an STA thread.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.IO;
using System.IO.Packaging;

using ae = WebAlvetor.ABCpdf12.Internal.StringObfuscator;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	// Converts RTF content into XPS or XAML via the WPF flow document model.
	internal sealed class ImportRtf
	{
		private FlowDocumentPageViewer Viewer;
		private RichTextBox Document;
		private List<IDisposable> Disposables;

		public ImportRtf()
		{
			Document = new RichTextBox();
			Viewer = new FlowDocumentPageViewer();
			Disposables = new List<IDisposable>();
		}

		public void Abort()
		{
			lock(Disposables) {
				foreach(IDisposable d in Disposables) d.Dispose();
				Disposables.Clear();
			}
		}

		public void Clear()
		{
			if (Document.Document != null && Document.Document.Blocks != null)
				Document.Document.Blocks.Clear();
		}

		public void SetContent(byte[] data)
		{
			using(MemoryStream stream = new MemoryStream(data))
				SetContent(stream);
		}
		
		public void SetContent(string file)
		{
			using(FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
				SetContent(stream);
		}
		
		public void SetContent(Stream stream)
		{
			Disposables.Add(stream);
			new TextRange(Document.Document.ContentStart, Document.Document.ContentEnd).Load(stream, DataFormats.Rtf);
		}

		/// <summary>
		/// For example, 595.224 points becomes 793.632 device-independent pixels.
		/// </summary>
		public void SetSize(double width, double height)
		{
			// Swap points for device independent pixels
			// 72 points to the inch, 96 device independent pixels per inch
			Document.Document.PageWidth = (width * 96) / 72;
			Document.Document.PageHeight = (height * 96) / 72;

			// A column as wide as the page keeps the flow document from splitting each page into
			// several columns.
			Document.Document.ColumnWidth = Document.Document.PageWidth;
			Document.Width = Document.Document.PageWidth;
			Document.Height = Document.Document.PageHeight;
			
			Viewer.Width = Document.Document.PageWidth;
			Viewer.Height = Document.Document.PageHeight;
			Viewer.Document = Document.Document;
		}

		public void SaveToXps(string file)
		{
			using(FileStream stream = new FileStream(file, FileMode.Create)) {
				SaveToXps(stream);
			}
		}

		[System.Security.SecuritySafeCritical]
		public void SaveToXps(Stream stream)
		{
			using(Package package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite)) {
				Disposables.Add(package);
				using(XpsDocument document = new XpsDocument(package)) {
					Disposables.Add(document);
					// Pagination runs through the viewer's document, so the page size set in
					// SetSize decides where pages break.
					XpsDocument.CreateXpsDocumentWriter(document).Write(Viewer.Document.DocumentPaginator);
					// The XPS document is closed before the package, so its parts are written
					// while the package is still open.
					document.Close();
				}
				package.Close();
			}
		}

		public byte[] GetAsXps()
		{
			using(MemoryStream stream = new MemoryStream()) {
				SaveToXps(stream);
				return stream.ToArray();
			}
		}

		public void SaveToXaml(string file)
		{
			using(FileStream stream = new FileStream(file, FileMode.Create))
				SaveToXaml(stream);
		}

		public void SaveToXaml(Stream stream)
		{
			XamlWriter.Save(Viewer.Document, stream);
		}

	}
}
