/*
 * Converts RTF into XPS or XAML through WPF. SetContent loads the RTF into the RichTextBox's
 * FlowDocument, SetSize sets the page dimensions and attaches that document to the page viewer,
 * and the save methods write the viewer's document out. SetSize must therefore run before
 * SaveToXps, GetAsXps or SaveToXaml, which all read viewer.Document. Input streams and the XPS
 * package and document are recorded in _toDisposeOnAbort so that Abort can dispose them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class ImportRtf
	{
		// Our instance of WPF document object model
		private FlowDocumentPageViewer viewer;
		private RichTextBox doc;
		
		private List<IDisposable> _toDisposeOnAbort;
		
		public ImportRtf()
		{
			doc = new RichTextBox();
			viewer = new FlowDocumentPageViewer();

			_toDisposeOnAbort = new List<IDisposable>();
		}
		
		public void Abort()
		{
			lock (_toDisposeOnAbort)
			{
				foreach (IDisposable res in _toDisposeOnAbort) res.Dispose();
				_toDisposeOnAbort.Clear();
			}
		}
		
		// Clear the document
		public void Clear()
		{
			if (doc.Document != null && doc.Document.Blocks != null) doc.Document.Blocks.Clear();
		}

		// Parse RTF text
		public void SetContent(byte[] data)
		{
			using (var mem = new MemoryStream(data)) { SetContent(mem); }
		}
		public void SetContent(string path)
		{
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{ SetContent(fs); }
		}
		public void SetContent(Stream rtf)
		{
			// disposed on Abort - as failsafe
			_toDisposeOnAbort.Add(rtf);

			TextRange range = new TextRange(doc.Document.ContentStart, doc.Document.ContentEnd);
			range.Load(rtf, DataFormats.Rtf);
		}

		public void SetSize(double pageWidthPoints, double pageHeightPoints)
		{
			// Points are converted to WPF units at 96 per inch instead of 72, so 595.224 points
			// become 793.632.
			doc.Document.PageWidth = pageWidthPoints * 96.0 / 72.0;
			doc.Document.PageHeight = pageHeightPoints * 96.0 / 72.0;
			// A column width equal to the page width gives one column per page.
			doc.Document.ColumnWidth = doc.Document.PageWidth;
			
			doc.Width = doc.Document.PageWidth;
			doc.Height = doc.Document.PageHeight;
			
			viewer.Width = doc.Document.PageWidth;
			viewer.Height = doc.Document.PageHeight;
			viewer.Document = doc.Document;
		}

		// Save XPS
		public void SaveToXps(string path)
		{
			using (FileStream xps = new FileStream(path, FileMode.Create))
			{ SaveToXps(xps); }
		}
		
		//the RTF -> XPS conversion can't be aborted directly
		//so instead, the package and XPS document are collected for
		//'last resort' Abort
		[System.Security.SecuritySafeCritical]
		public void SaveToXps(Stream stream)
		{
			// FileMode.Create makes a fresh package on the stream. The XPS document is closed and
			// then disposed in finally, and the package is closed before the using block disposes
			// it.
			using (Package packageContainer = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
			{
				_toDisposeOnAbort.Add(packageContainer);
				
				XpsDocument xpsDocument = new XpsDocument(packageContainer);

				try
				{
					_toDisposeOnAbort.Add(xpsDocument);
				
					// Write to XPS
					XpsDocumentWriter xpsDocumentWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);

					xpsDocumentWriter.Write(viewer.Document.DocumentPaginator);
				
					xpsDocument.Close();
				}
				finally
				{
					((IDisposable)xpsDocument).Dispose();
				}
				
				packageContainer.Close();
			}
		}
		public byte[] GetAsXps()
		{
			using (MemoryStream mem = new MemoryStream())
			{
				SaveToXps(mem);
				// ToArray runs after SaveToXps has closed the package, so the bytes hold the
				// complete XPS output.
				return mem.ToArray();
			}
		}

		// Save XAML
		public void SaveToXaml(string path)
		{
			using (FileStream xaml = new FileStream(path, FileMode.Create))
			{
				SaveToXaml(xaml);
			}
		}
		public void SaveToXaml(Stream stream)
		{
			XamlWriter.Save(viewer.Document, stream);
		}
	}
}
