/*
 * Works out the geometry of one exported page and writes its WordprocessingML section properties.
 * The constructor picks the page box, clamps its size, builds the transform and pushes these back
 * into the PageInfo. SetLayout, called later from EndPage, snaps the margins and fits the column
 * rectangles to them. Serialize then writes page size, margins and columns under whatever element
 * Parent holds, so Parent must be set first.
 */
using System;
using System.Xml;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Office
{
	/// <summary>
	/// Class that handles the creation of the page xml for docx files
	/// </summary>
	internal sealed class WordPage : IDisposable
	{
		/// <summary>
		/// Create from a PageInfo object
		/// </summary>
		public WordPage(PageInfo pageInfo, int pageCount, double scaleX, double scaleY)
		{
			Page page = pageInfo.Page;
			this.mindex = pageCount;
			int rotation = page.Rotation;
			// Only 90 and 270 count as rotated; rotation swaps width and height in CalcTrueSizes
			// and adds the landscape orientation when serialized.
			this.mrotated = (rotation == 90 || rotation == 270);
			XRect viewable = this.CalcBoxes(pageInfo, page);
			this.CalcTransforms(pageInfo.Matrix, viewable, scaleX, scaleY);
			// vis is built from mvis before SetLayout has set any margins.
			XRect box = XRect.FromLbwh(this.mdim.Left, this.mdim.Bottom, this.mdim.Width, this.mdim.Height);
			XRect vis = XRect.FromLbwh(this.mvis.Left, this.mvis.Bottom, this.mvis.Width, this.mvis.Height);
			pageInfo.Update(this.mtransform, box, vis);
		}
		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{

		}
		/// <summary>
		/// CalcBoxes
		/// </summary>
		private XRect CalcBoxes(PageInfo pageInfo, Page page)
		{
			// PageSize
			if (page.BleedBox != null)
			{
				// The coordinate helper takes the bleed box height, else the media box height,
				// else keeps its default instance.
				this.mcoords = new WordCoords(page.BleedBox.Height);
			}
			else if (page.MediaBox != null)
			{
				this.mcoords = new WordCoords(page.MediaBox.Height);
			}
			// The crop box wins over the media box, and with neither the export stops with an
			// exception.
			XRect masterbox = page.CropBox == null ? page.MediaBox : page.CropBox;
			if (masterbox == null) { throw new InvalidOperationException("Specify a page CropBox or MediaBox to export."); }

			// trim
			if (page.TrimBox != null)
			{
				// Intersect is called on masterbox itself, narrowing it first to the trim box and
				// then to the art box.
				masterbox.Intersect(page.TrimBox);
			}
			// art
			if (page.ArtBox != null)
			{
				masterbox.Intersect(page.ArtBox);
			}
			this.mdim = this.CalcTrueSizes(masterbox, page);
			return masterbox;
		}
		/// <summary>
		/// CalcTrueSizes
		/// </summary>
		XRect CalcTrueSizes(XRect masterbox, Page page)
		{
			if (masterbox != null && masterbox.Width > 0 && masterbox.Height > 0)
			{
				// UserUnit scales the box, and each side is capped at 1584 points (22 inches at 72
				// per inch); when rotated, width and height trade places. A 612 by 792 box rotated
				// 90 gives 792 wide and 612 high, and a 2000 by 2000 box becomes 1584 by 1584.
				double scale = page.UserUnit;
				double wid = masterbox.Width * scale;
				double hei = masterbox.Height * scale;
				double viewwidth = Math.Min(1584, this.mrotated ? hei : wid);
				double viewheight = Math.Min(1584, this.mrotated ? wid : hei);
				return XRect.FromLbwh(masterbox.Left * scale, masterbox.Bottom * scale, viewwidth, viewheight);
			}
			// A missing or empty box leaves mdim null.
			return null;
		}
		/// <summary>
		/// page
		/// </summary>
		private void CalcTransforms(XTransform mat, XRect box, double scalex, double scaley)
		{
			// Starts from the document scale. When the final size differs from the visible box,
			// through rotation, UserUnit or the cap, it is scaled to fit: a rotated 612 by 792 box
			// becoming 792 by 612 gives factors of about 1.294 and 0.773.
			this.mtransform = new MatrixD(scalex, 0, 0, scaley, 0, 0);
			// scale
			if (box.Width != this.mdim.Width || box.Height != this.mdim.Height)
			{
				this.mtransform.PostScale(this.mdim.Width / box.Width, this.mdim.Height / box.Height);
			}
			// post
			this.mexttransform = this.mtransform.Clone();
			this.mtransform.PostMultiply(mat.mTrans, mat);
		}

		/// <summary>
		/// Set layout values
		/// </summary>
		public void SetLayout(PageLayout pl)
		{
			// The columns are taken from the layout and then fitted to the margins
			// CalcLayoutValues sets.
			this.mcols = pl.ReleaseColumns();
			this.CalcLayoutValues(pl.MarginTop, pl.MarginBottom, pl.MarginLeft, pl.MarginRight);
			this.SetViewableArea();
		}

		/// <summary>
		/// Calc layout values
		/// </summary>
		void CalcLayoutValues(double t, double b, double l, double r)
		{
			// Right and bottom margins are halved first. Each margin above 18 points (a quarter
			// inch) is rounded down to a multiple of 18 and capped at 72, while one at or below 18
			// leaves the current value. Top 50 gives 2 × 18 = 36; right 100 halves to 50 and also
			// gives 36; top 200 gives 198, capped to 72.
			r *= 0.5;
			b *= 0.5;
			const double kinch = 72;
			const double kminmargin = kinch / 4;

			if (t > kminmargin)
			{
				this.mvis.Top = Math.Min((int)(t / kminmargin) * kminmargin, kinch);
			}
			if (l > kminmargin)
			{
				this.mvis.Left = Math.Min((int)(l / kminmargin) * kminmargin, kinch);
			}
			if (r > kminmargin)
			{
				this.mvis.Right = Math.Min((int)(r / kminmargin) * kminmargin, kinch);
			}
			if (b > kminmargin)
			{
				this.mvis.Bottom = Math.Min((int)(b / kminmargin) * kminmargin, kinch);
			}
		}

		/// <summary>
		/// Set viewable area
		/// </summary>
		void SetViewableArea()
		{
			// A single column is both first and last, so it gets the left margin, the top margin
			// as its bottom, and right and top edges from the page size less the margins.
			if (this.mcols.Length > 0)
			{
				for (int i = 0; i < this.mcols.Length; ++i)
				{
					if (i == 0)
					{
						// first
						this.mcols[i].Bottom = this.MarginTop; // comes from layout, as tiny offsets hide stuff
						this.mcols[i].Left = this.MarginLeft;
						if (this.mcols.Length > 1)
						{
							// A column's right edge grows by up to 3 points but stays at least 1
							// point short of the next column's left: right 200 with the next left
							// at 202 becomes min(201, 203) = 201.
							this.mcols[i].Right = Math.Min(this.mcols[i + 1].Left - 1, this.mcols[i].Right + 3);
						}
					}

					if (i == (this.mcols.Length - 1))
					{
						// last
						this.mcols[i].Right = this.Width - this.MarginRight;
						// The last column reaches to the page width less the right margin, and its
						// Top is the page height less the bottom margin.
						this.mcols[i].Top = this.Height - this.MarginBottom;
					}

					if (i > 0 && i < (this.mcols.Length - 1))
					{
						// middle
						this.mcols[i].Right = Math.Min(this.mcols[i + 1].Left - 1, this.mcols[i].Right + 3); // comes from layout, as tiny offsets hide stuff
					}
				}
			}
		}

		/// <summary>
		/// Serialize
		/// </summary>
		public void Serialize(OpenXmlFactory factory, XmlDocument document)
		{
			// The section properties go under Parent, which the exporter sets to the last
			// paragraph's properties or to the body.
			XmlElement elemSectPr = factory.NewElement(document, this.Parent, factory.NewParam("w:sectPr"));
			// Width and height are converted from points by WordCoords, and mpapercode stays at 1
			// in this class.
			XmlElement elemPgSz = factory.NewElementWithAttributes(document, elemSectPr, factory.NewParam("w:pgSz"), new OpenXmlFactory.XmlParam[] {
				factory.NewParam("w:w", TextUtils.MakeString(WordCoords.ToTwipsU(this.Width))),
				factory.NewParam("w:h", TextUtils.MakeString(WordCoords.ToTwipsU(this.Height))),
				factory.NewParam("w:code", TextUtils.MakeString(this.mpapercode))
			});
			if (this.mrotated)
			{
				elemPgSz.SetAttributeNode(factory.NewAttribute(document, "w:orient", "landscape"));
			}
			// Margins come from the snapped values in mvis; gutter, header and footer distances
			// are fixed at zero.
			factory.NewElementWithAttributes(document, elemSectPr, factory.NewParam("w:pgMar"), new OpenXmlFactory.XmlParam[] {
				factory.NewParam("w:top", TextUtils.MakeString(WordCoords.ToTwips(this.MarginTop))),
				factory.NewParam("w:right", TextUtils.MakeString(WordCoords.ToTwips(this.MarginRight))),
				factory.NewParam("w:bottom", TextUtils.MakeString(WordCoords.ToTwips(this.MarginBottom))),
				factory.NewParam("w:left", TextUtils.MakeString(WordCoords.ToTwips(this.MarginLeft))),
				factory.NewParam("w:gutter", "0"),
				factory.NewParam("w:header", "0"),
				factory.NewParam("w:footer", "0")
			});
			this.AddColumnInfo(factory, elemSectPr, document);
		}

		/// <summary>
		/// Add column info
		/// </summary>
		void AddColumnInfo(OpenXmlFactory factory, XmlElement parent, XmlDocument document)
		{
			// Column info is written only for two or more columns.
			if (this.mcols == null || this.mcols.Length <= 1) 
				return;
			
			var elemCols = factory.NewElementWithAttributes(document, parent, factory.NewParam("w:cols"), Array.Empty<OpenXmlFactory.XmlParam>());
			elemCols.SetAttributeNode(factory.NewAttribute(document, "w:num", TextUtils.MakeString(this.mcols.Length)));
			// equalWidth 0 makes each w:col carry its own width, and every column but the last
			// records the gap to the next one, for example 1 point between a right edge of 201 and
			// a left edge of 202.
			elemCols.SetAttributeNode(factory.NewAttribute(document, "w:equalWidth", "0"));
			for (int i = 0; i < this.mcols.Length; ++i)
			{
				var col = factory.NewElementWithAttributes(document, elemCols, factory.NewParam("w:col"), new OpenXmlFactory.XmlParam[]
				{
					factory.NewParam("w:w", TextUtils.MakeString(WordCoords.ToTwips(this.mcols[i].Width))),
				});
				if (i != this.mcols.Length - 1)
				{
					col.SetAttributeNode(factory.NewAttribute(document, "w:space", TextUtils.MakeString(WordCoords.ToTwips(this.mcols[i + 1].Left - this.mcols[i].Right))));
				}
			}
		}

		/// <summary>
		/// MarginLeft
		/// </summary>
		public double MarginLeft { get { return this.mvis.Left; } }
		/// <summary>
		/// MarginRight
		/// </summary>
		public double MarginRight { get { return this.mvis.Right; } }
		/// <summary>
		/// MarginTop
		/// </summary>
		public double MarginTop { get { return this.mvis.Top; } }
		/// <summary>
		/// MarginBottom
		/// </summary>
		public double MarginBottom { get { return this.mvis.Bottom; } }
		/// <summary>
		/// Width
		/// </summary>
		public double Width
		{
			get { return this.mdim.Width; }
		}
		/// <summary>
		/// Height
		/// </summary>
		public double Height
		{
			get { return this.mdim.Height; }
		}
		/// <summary>
		/// mcoords
		/// </summary>
		public WordCoords Coords
		{
			get { return this.mcoords; }
		}
		/// <summary>
		/// mparent
		/// </summary>
		public XmlElement Parent
		{
			get { return this.mparent; }
			set { this.mparent = value; }
		}
		/// <summary>
		/// mtransform
		/// </summary>
		public MatrixD Transform
		{
			get { return this.mtransform; }
		}
		/// <summary>
		/// mexttransform
		/// </summary>
		public MatrixD ExternalTransform
		{
			get { return this.mexttransform; }
		}
		/// <summary>
		/// mcols
		/// </summary>
		public XRect[] Columns
		{
			get { return this.mcols; }
		}
		/// <summary>
		/// mindex pageno
		/// </summary>
		private int mindex;
		/// <summary>
		/// paper size code
		/// </summary>
		private int mpapercode = 1;
		/// <summary>
		/// mrotated
		/// </summary>
		private bool mrotated;
		/// <summary>
		/// mcoords
		/// </summary>
		private WordCoords mcoords = new WordCoords();
		/// <summary>
		/// mparent
		/// </summary>
		private XmlElement mparent;
		/// <summary>
		/// mvis
		/// </summary>
		private XRect mvis = new XRect();
		/// <summary>
		/// mdim
		/// </summary>
		private XRect mdim = new XRect();
		/// <summary>
		/// mtransform
		/// </summary>
		private MatrixD mtransform;
		/// <summary>
		/// mexttransform
		/// </summary>
		private MatrixD mexttransform;
		/// <summary>
		/// mcols
		/// </summary>
		private XRect[] mcols;
	}
}
