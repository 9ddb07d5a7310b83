/*
 * Adds bounding boxes to structure elements by walking the structure tree and then measuring where
 * images are drawn on each page. The scanner callbacks push one stack entry per Start and pop it
 * in End. Only elements whose S entry equals the tested value, that have no bounding box yet, and
 * that get exactly one marked-content id on a single page with at most one layer are kept.
 * AddBBoxes then groups the kept entries by page and maps each id to a range of content-stream
 * offsets. It unions the placed area of every image rendition whose stream offset falls in that
 * range.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Tokens;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Operations.Accessibility;

namespace WebAlvetor.ABCpdf13.Operations
{
    internal class Figurizer: Structure.StructureScanner
    {
        public class Figure
        {
            public StructureElementElement Element;
            public Page Page;
            public int MCID = -1;
            public bool Ok = true;

            public Figure(StructureElementElement element)
            {
                Element = element;
            }
        }

        Operations.Accessibility.Structure structure;
        /// <summary>
        /// Holds one entry per open Start call; null marks an element that is not tracked, so End
        /// still pops the entry that matches its Start.
        /// </summary>
        Stack<Figure> figures = new Stack<Figure>();
        /// <summary>
        /// Kept entries grouped by page, so each page's ids and images are loaded once.
        /// </summary>
        Dictionary<Page, List<Figure>> figureMap = new Dictionary<Page, List<Figure>>();

        public Figurizer() { }

        public static void AddBBoxes(Doc doc)
        {
            // The current page changes for each grouped page below and is restored afterwards,
            // also when an exception was caught.
            int savePage = doc.Page;
            try
            {
                Figurizer inst = new Figurizer();
                inst.structure = new Accessibility.Structure(doc);
                if (inst.structure.Root != null)
                {
                    inst.ForAll(inst.structure.Root);
                    // Unit square; an image rendition's matrix maps it to the area the image
                    // covers on the page.
                    var unit = XRect.FromSides(0.0, 0.0, 1.0, 1.0);
                    foreach (var page in inst.figureMap.Keys)
                    {
                        doc.Page = page.ID;
                        var pageSPM = new Structure.StructParent(page, page);
                        pageSPM.LoadMCIDs();
                        var io = new ImageOperation(doc);
                        // Limits the image scan to the page that was just made current.
                        io.PageContents.AddPages(doc.PageNumber);
                        var images = io.GetImageProperties();
                        foreach (var fig in inst.figureMap[page])
                        {
                            XRect bbox = new XRect();
                            var range = pageSPM.MCIDs[fig.MCID];
                            // The range's Start and End are replaced through Offsets so they can
                            // be compared with rendition stream offsets.
                            range.Start = pageSPM.Offsets[range.Start];
                            range.End = pageSPM.Offsets[range.End];
                            foreach (var image in images)
                            {
                                foreach (var rend in image.Renditions)
                                {
                                    var offset = rend.StreamOffset;
                                    if (range.Contains(offset))
                                    {
                                        var box = XRect.FromPoints(rend.Matrix.TransformPoints(unit.GetCorners()));
                                        bbox.Union(box);
                                    }
                                }
                            }
                            // An element gets no bounding box when no rendition in its range gave
                            // an area.
                            if (bbox.HasArea)
                            {
                                fig.Element.SetBBox(bbox);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            doc.Page = savePage;
        }

        public override void Start(StructureElementElement item, Page page)
        {
            figures.Push(item.EntryS == 0x5ABCE491L && item.GetBBox() == null ? new Figure(item) : null);
        }
        public override void StreamItem(StreamObject stm, IndirectObject owner, int mcid, Page page)
        {
            // Stream items are handled like page items; the stream and its owner are not used.
            PageItem(page, mcid);
        }
        public override void PageItem(Page page, int mcid)
        {
            // Only the entry on top of the stack receives the id.
            var figure = figures.Peek();
            if (figure == null) return;
            // A second id, a second page, or a page with more than one layer marks the entry
            // unusable, and End then drops it.
            if (figure.MCID >= 0 || (figure.Page != null && figure.Page != page) || page.GetLayers().Length > 1)
            {
                figure.Ok = false;
            }
            figure.Page = page;
            figure.MCID = mcid;
        }
        public override void End(StructureElementElement item, Page page)
        {
            var figure = figures.Pop();
            // An MCID still at -1 means the element never received an id.
            if (figure == null || !figure.Ok || figure.Page == null || figure.MCID < 0) return;
            List<Figure> items = null;
            figureMap.TryGetValue(figure.Page, out items);
            if (items == null)
            {
                items = new List<Figure>();
                figureMap[figure.Page] = items;
            }
            items.Add(figure);
        }
    }
}
