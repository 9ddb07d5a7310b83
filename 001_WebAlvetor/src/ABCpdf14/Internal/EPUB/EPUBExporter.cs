/*
 * Implements the exporter callbacks for EPUB output. StartDoc resolves the container and content
 * folders from the document and stream, creates the container folder, and takes a title from the
 * document or else from the save file name. It also stores the document scale on the current page
 * record. Page starts only advance a counter, and clip regions and graphics-state saves and
 * restores go to a GraphicsStack. Text, paths, images, colors, shades and transparency groups
 * produce no output. Disposal keeps the object reachable until the call ends and does nothing
 * more.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using am = WebAlvetor.ABCpdf14.am;

namespace WebAlvetor.ABCpdf14.Internal.EPUB
{
    sealed class EPUBExporter<ProxyFactoryT, PathT> : Exporters.IExporter, IDisposable where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        private GraphicsStack<ProxyFactoryT, PathT> proxyStack = new GraphicsStack<ProxyFactoryT, PathT>();
        /// <summary>
        /// Returned unchanged by RenderingFlags.
        /// </summary>
        private Exporters.ExporterFlags flags = Exporters.ExporterFlags.RequiresPageLayout | Exporters.ExporterFlags.UseTextAscentDescent;
        private string dirContainer = null;
        private string dirContent = null;
        private string pageTitle = null;
        private List<ushort> pages = null;
        private ushort currentPageIndex = 0;
        private PageData currentPage = new PageData();

        public EPUBExporter()
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            GC.KeepAlive(this);
        }

        Exporters.ExporterFlags Exporters.IExporter.RenderingFlags
        {
            get
            {
                return this.flags;
            }
        }

        /// <summary>
		/// Initializes a doc for export.
		/// </summary>
		void Exporters.IExporter.StartDoc(Doc doc, Stream exportStream)
        {
            // Fills dirContainer and dirContent; savePath may be null, in which case the title can
            // only come from the document.
            string savePath = ExporterUtils.GetRelativeAndAbsoluteSavePath(doc, exportStream, out dirContainer, out dirContent);
            ExporterUtils.CheckCreateFolder(dirContainer, true);

            // A title found in the document wins; otherwise the save file name without its
            // extension is used when one exists.
            if (!ExporterUtils.GetDocumentTitle(doc, out pageTitle) && savePath != null)
            {
                pageTitle = Path.GetFileNameWithoutExtension(savePath);
            }

            double scaleX = 1, scaleY = 1;
            ExporterUtils.CalculateDocScale(doc, out scaleX, out scaleY);

            currentPage.ScaleX = scaleX;
            currentPage.ScaleY = scaleY;

            pages = new List<ushort>();
        }

        void Exporters.IExporter.EndDoc()
        {
            this.CompleteContainerXMLSetup();
        }

        void Exporters.IExporter.StartPage(Exporters.PageInfo pageInfo)
        {
            // The counter starts at 0, so the first page gets 1.
            currentPageIndex++;
        }

        void Exporters.IExporter.EndPage(Exporters.PageLayout pageLayout)
        {
        }

        bool Exporters.IExporter.AddText(Exporters.TextObject textObj)
        {
            // False reports that the text was not handled.
            return false;
        }

        void Exporters.IExporter.AddPath(Exporters.PathObject pathObj)
        {
        }

        void Exporters.IExporter.AddImage(Exporters.ImageBitmap imgInfo)
        {
        }

        void Exporters.IExporter.AddClip(Exporters.ClipRegion clipRegion)
        {
            // The clip region is wrapped in a proxy with no matrix and pushed onto the stack that
            // Save and Restore also act on.
            this.proxyStack.NewClip(new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(clipRegion, (FlashEngine.MatrixD) null));
        }

        void Exporters.IExporter.SaveGraphicsState()
        {
            this.proxyStack.Save();
        }

        void Exporters.IExporter.RestoreGraphicsState()
        {
            this.proxyStack.Restore();
        }

        bool Exporters.IExporter.SetCurrentFont(Exporters.Font font)
        {
            // A font that cannot be substituted is disposed here and false is returned; on success
            // the font is kept and true returned.
            if (!font.Substitute())
            {
                font.Dispose();
                return false;
            }
            return true;
        }

        void Exporters.IExporter.PaintShade(Exporters.PatternBitmap shadeInfo)
        {
        }

        void Exporters.IExporter.SetCurrentColor(Exporters.Color clrInfo)
        {
        }

        void Exporters.IExporter.PushTransparencyGroup(Exporters.TransparencyGroup groupInfo)
        {
        }

        void Exporters.IExporter.PopTransparencyGroup(Exporters.BlendInfo blendInfo)
        {
        }

        private void CompleteContainerXMLSetup()
        {
        }
    }
}
