using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations.Accessibility;
using static WebAlvetor.ABCpdf14.Operations.Accessibility.Structure;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Find and set figure bboxes.
	/// </summary>
	internal class Figurizer : StructureScanner
	{
		/// <summary>
		/// A figure group.
		/// </summary>
		public class Figure
		{
			/// <summary>
			/// Construct a figure with the given element.
			/// </summary>
			/// <param name="element">A <see cref="StructureElementElement"/>.</param>
			public Figure(StructureElementElement element)
			{
				this.Element = element;
			}

			/// <summary>
			/// The element.
			/// </summary>
			public StructureElementElement Element;

			/// <summary>
			/// The page.
			/// </summary>
			public Page Page;

			/// <summary>
			/// The mcid.
			/// </summary>
			public int MCID = -1;

			/// <summary>
			/// Whether the figure matches the expected structure.
			/// </summary>
			public bool Ok = true;
		}

		/// <summary>
		/// The structure being scanned.
		/// </summary>
		private Structure structure;

		/// <summary>
		/// Track the stack of figure candidates.
		/// </summary>
		private Stack<Figure> figureStack = new Stack<Figure>();

		/// <summary>
		/// Maintain figures scanned on each page.
		/// </summary>
		private Dictionary<Page, List<Figure>> pageFigures = new Dictionary<Page, List<Figure>>();

		/// <summary>
		/// Constructor.
		/// </summary>
		public Figurizer()
		{
		}

		/// <summary>
		/// Enumerate the figure elements and set their bbox if they don't have one.
		/// </summary>
		/// <param name="doc">The <see cref="Doc"/>.</param>
		public static void AddBBoxes(Doc doc)
		{
			// Save the page we were on.
			int page = doc.Page;

			// Any failure is swallowed, so some figures may have received a BBox and others not.
			try
			{
				// Enumerate figures...
				Figurizer figurizer = new Figurizer();
				// The scan fills pageFigures; only figures with one MCID on a single-layer page
				// reach it.
				figurizer.structure = new Structure(doc);

				if (figurizer.structure.Root != null)
				{
					figurizer.ForAll(figurizer.structure.Root);

					// For each page with figures, compute bounds...
					XRect unit = XRect.FromSides(0, 0, 1, 1);
					
					// For each page with figures...
					foreach (Page xpage in figurizer.pageFigures.Keys)
					{
						// The current page is switched because the image operation below reads the
						// current page number.
						doc.Page = xpage.ID;

						// Get the parent info...
						StructParent parent = new StructParent(xpage, xpage);
						// Loads the ranges for each MCID so a figure's id can be mapped to content
						// stream offsets.
						parent.LoadMCIDs();

						// Get the image properties...
						ImageOperation imop = new ImageOperation(doc);
						imop.PageContents.AddPages(doc.PageNumber);
						IList<ImageProperties> imageProperties = imop.GetImageProperties();

						// For each figure on the page...
						foreach (Figure figure in figurizer.pageFigures[xpage])
						{
							// Compute the united renditions of each of its mcids...
							XRect figureRect = new XRect();

							// Indexes into Offsets to turn range positions into stream byte
							// offsets, comparable with rendition offsets.
							StructParent.Range range = parent.MCIDs[figure.MCID];
							range.Start = parent.Offsets[range.Start];
							range.End = parent.Offsets[range.End];

							// Test each image property for content in our MCID range...
							foreach (ImageProperties props in imageProperties)
							{
								foreach (ImageRendition rendition in props.Renditions)
								{
									int offset = rendition.StreamOffset;
									if (range.Contains(offset))
									{
										// An image is drawn into the unit square, so mapping its
										// corners through the rendition matrix gives its placed
										// bounds. For example, a matrix scaling by 100 and 50 and
										// shifting by 10 and 20 gives 10,20 to 110,70.
										XRect r = XRect.FromPoints(rendition.Matrix.TransformPoints(unit.GetCorners()));
										figureRect.Union(r);
									}
								}
							}

							// Save it on the object if it has area...
							if (figureRect.HasArea)
							{
										// Figures with no image in range, or only images without
										// area, are left without a BBox.
										figure.Element.SetBBox(figureRect);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Restore the current page to what it was at the start of the operation...
				doc.Page = page;
			}
		}

		/// <summary>
		/// One entry is pushed for every element, null for non-candidates, so it pairs with the pop
		/// in End. Candidates are only figures that have no BBox yet.
		/// </summary>
		public override void Start(StructureElementElement item, Page page)
		{
			// This is a candidate Figure...
			figureStack.Push(
				item.EntryS == AtomName.Figure && item.GetBBox() == null
				? new Figure(item)
				: null);
		}

		public override void StreamItem(StreamObject stm, IndirectObject owner, int mcid, Page page)
		{
			PageItem(page, mcid);
		}

		public override void PageItem(Page page, int mcid)
		{
			// Content is attributed only to the innermost element; a figure's nested kids push
			// their own entries.
			Figure figure = figureStack.Peek();
			if (figure == null)
			{
				return;
			}

			// Get the page for this item - it's either set on the item itself, or it's the container of the chain we're scanning...
			// If pages differ from Figure to Figure, we're fooked as we can't track renditions between multiple pages.
			// Can't just assume the records OrderOfExistence because designed documents often have weird interleaving.
			// Also, watch out for multiple content streams in this case - if we have alien content we've likely been mislead, so we rely on the page
			// structure being basically right.
			if (figure.MCID >= 0 || figure.Page != null && figure.Page != page || page.GetLayers().Length > 1)
			{
				// A second MCID, a page change, or more than one content layer makes the offsets
				// unreliable, so the figure is marked and dropped at End.
				figure.Ok = false;
			}

			figure.Page = page;
			figure.MCID = mcid;
		}

		public override void End(StructureElementElement item, Page page)
		{
			// Figures that failed a check, or that saw no content, are discarded here.
			Figure figure = figureStack.Pop();
			if (figure == null || !figure.Ok || figure.Page == null || figure.MCID < 0)
			{
				return;
			}

			// Add a figure to the page list...
			List<Figure> figures = null;
			pageFigures.TryGetValue(figure.Page, out figures);
			if (figures == null)
			{
				figures = new List<Figure>();
				pageFigures[figure.Page] = figures;
			}

			figures.Add(figure);
		}
	}
}
