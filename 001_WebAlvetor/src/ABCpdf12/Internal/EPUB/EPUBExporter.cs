/*
 * Gathers document-level settings for an EPUB export as the rendering engine calls the IExporter
 * methods in turn. StartDoc resolves the save folders, title and scale. StartPage counts pages,
 * and the clip and graphics-state calls drive a shared graphics stack. EndDoc hands off to
 * SaveEPUBFileStructure. The text, path, image, shading, colour and transparency callbacks record
 * nothing here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ProxyObjects;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal.EPUB
{
	sealed class EPUBExporter<ProxyFactoryT, PathT> : IExporter where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly GraphicsStack<ProxyFactoryT, PathT> _graphicsStack;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ExporterFlags _ExporterFlags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _SaveDirPrefix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _SaveDirAbsolute;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _DocumentTitle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<ushort> _PageHeights;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ushort _PageCounter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PageData _PageData;

		public EPUBExporter()
		{
			_graphicsStack = new GraphicsStack<ProxyFactoryT, PathT>();
			// RenderingFlags returns these flags unchanged, and nothing else in the class alters
			// them.
			_ExporterFlags = ExporterFlags.RequiresPageLayout | ExporterFlags.UseTextAscentDescent;
			_PageData = new PageData();
			// StartPage increments the counter before anything else, so it reads 1 while the first
			// page is being exported.
			_PageCounter = 0;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void Dispose(bool disposing)
		{
			GC.KeepAlive(this);
		}

		#endregion

		#region IExporter Members

		ExporterFlags IExporter.RenderingFlags
		{
			get { return _ExporterFlags; }
		}

		void IExporter.StartDoc(Doc doc, Stream stream)
		{
			// Fills both directory fields from the doc and the output stream. The returned
			// absolute file name may be null, which the title fallback below checks.
			String absoluteFileName = ExporterUtils.GetRelativeAndAbsoluteSavePath(doc, stream, out _SaveDirPrefix, out _SaveDirAbsolute);

			ExporterUtils.CheckCreateFolder(_SaveDirPrefix, true); // Like html: force == true to match DotNetExporter

			String aDocumentTitle;
			// Example: if the doc yields no title and the output file is "C:\out\report.epub", the
			// title becomes "report". If both lookups fail, the value GetDocumentTitle produced is
			// kept.
			if (!ExporterUtils.GetDocumentTitle(doc, out aDocumentTitle) && absoluteFileName != null)
			{
				aDocumentTitle = Path.GetFileNameWithoutExtension(absoluteFileName);
			}
			_DocumentTitle = aDocumentTitle;

			// The 1.0 starting values are always overwritten, because CalculateDocScale must
			// assign both out parameters.
			Double scaleX = 1.0;
			Double scaleY = 1.0;
			ExporterUtils.CalculateDocScale(doc, out scaleX, out scaleY);
			_PageData.ScaleX = scaleX;
			_PageData.ScaleY = scaleY;

			// A fresh list is made on each StartDoc, so heights from an earlier document are not
			// carried over.
			_PageHeights = new List<ushort>();
		}

		void IExporter.EndDoc()
		{
			SaveEPUBFileStructure();
		}

		void IExporter.StartPage(PageInfo info)
		{
			_PageCounter++;
		}

		void IExporter.EndPage(PageLayout layout)
		{

		}

		bool IExporter.AddText(TextObject text)
		{
			return false;
		}

		void IExporter.AddPath(PathObject path)
		{
		}

		void IExporter.AddImage(ImageBitmap image)
		{
		}

		void IExporter.AddClip(ClipRegion region)
		{
			// Wraps the clip region with a null second argument and hands it to the same stack
			// that SaveGraphicsState and RestoreGraphicsState act on, so clips interleave with
			// those calls in call order.
			_graphicsStack.NewClip(new GeometryProxy<ProxyFactoryT, PathT>(region, null));
		}

		void IExporter.SaveGraphicsState()
		{
			_graphicsStack.Save();
		}

		void IExporter.RestoreGraphicsState()
		{
			_graphicsStack.Restore();
		}

		Boolean IExporter.SetCurrentFont(Exporters.Font font)
		{
			// A font that can't be substituted is disposed here and false is returned. A
			// substituted font returns true without being disposed.
			if (!font.Substitute())
			{
				//export fonts not yet support in epub mode
				font.Dispose();
				return false;
			}
			return true;
		}

		void IExporter.PaintShade(PatternBitmap region)
		{
		}

		void IExporter.SetCurrentColor(Color color)
		{

		}

		void IExporter.PushTransparencyGroup(TransparencyGroup group)
		{

		}

		void IExporter.PopTransparencyGroup(BlendInfo attributes)
		{

		}

		#endregion

		#region Private Methods

		private void SaveEPUBFileStructure()
		{
		}



		#endregion
	}
}
