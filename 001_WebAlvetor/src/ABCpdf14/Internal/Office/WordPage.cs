using System;
using System.Xml;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Exporters;
using Res = WebAlvetor.ABCpdf14.Localize.Res;

namespace WebAlvetor.ABCpdf14.Internal.Office
{
	/// <summary>
	/// Represents a page within a Word document.
	/// </summary>
	internal sealed class WordPage : System.IDisposable
	{
		#region Private

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int									mPageNo;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool								mRotate;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XmlElement							mParent;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		MatrixD								mTransform;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		MatrixD								mExtTransform;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XRect[]								mColumns;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int									mSection = 1; //section number in docx (1 before first section break, 2 after, etc.)
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		WordCoords							mCoords = new WordCoords();
		/// <summary>
		/// Margins.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XRect								mMargins = new XRect();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XRect								mCropBox = new XRect();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XRect								mGenBox = new XRect();

		#endregion

		#region Constructor

		/// <summary>
		/// Constructs a new instance of WordPage.
		/// </summary>
		public WordPage(PageInfo inPage, int inPageNo, double resScaleX, double resScaleY)
		{
			Page							xpage = inPage.Page;
			mPageNo			= inPageNo;
			int				rot = xpage.Rotation;
			// A quarter-turn page swaps width and height when the generated box is computed.
			mRotate			= (rot == 90 || rot == 270);
			//extract and create page
			XRect			srcCrop = CreatePage(inPage, xpage);
			CreateTransform(inPage.Matrix, srcCrop, resScaleX, resScaleY);
			XRect			genBox = XRect.FromLbwh(mGenBox.Left, mGenBox.Bottom, mGenBox.Width, mGenBox.Height);
			XRect			cropBox = XRect.FromLbwh(mCropBox.Left, mCropBox.Bottom, mCropBox.Width, mCropBox.Height);
			inPage.Update(mTransform, genBox, cropBox);
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Disposes of the WordPage instance.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion

		#region Size

		/// <summary>
		/// Computes the size of the page.
		/// </summary>
		XRect CreatePage(PageInfo inInfo, Page xpage)
		{
			//shift bleed
			if(xpage.BleedBox != null)
			{
				// The bleed box height takes precedence over the media box as the basis for
				// coordinate flipping; with neither, the default coordinates stay.
				mCoords	= new WordCoords(xpage.BleedBox.Height);
			}
			else if(xpage.MediaBox != null)
			{
				mCoords	= new WordCoords(xpage.MediaBox.Height);
			}
			//get bounds from cropbox
			XRect			cbox = (xpage.CropBox == null ? xpage.MediaBox : xpage.CropBox);
			// Without a crop box or media box there is no page area to export, so the page is
			// rejected.
			if(cbox == null)
			{
				throw new System.InvalidOperationException(Res.InvalidPage);
			}
			if(xpage.TrimBox != null)
			{
				// Trimming and art boxes only shrink the bounds; note that Intersect modifies the
				// rectangle in place, which may be the page's own crop or media box.
				cbox.Intersect(xpage.TrimBox);
			}
			if(xpage.ArtBox != null)
			{
				cbox.Intersect(xpage.ArtBox);
			}
			mGenBox			= ComputeBox(cbox, xpage);
			return cbox;
		}
		/// <summary>
		/// Computes the pixel size of the generated page.
		/// </summary>
		XRect ComputeBox(XRect inBox, Page xpage)
		{
			// A null, zero-width or zero-height box yields null, so callers reading Width or
			// Height would then fail.
			if(inBox != null && inBox.Width > 0.0 && inBox.Height > 0.0)
			{
				double			scaler = xpage.UserUnit;
				//apply resize limit of 1584x1584
				double			swidth = inBox.Width*scaler;
				double			sheight = inBox.Height*scaler;
				// Each side is capped at 1584 after applying UserUnit, e.g. a 2000x1000 box at
				// UserUnit 1 becomes 1584x1000; aspect ratio is not kept.
				double			width = Math.Min(1584.0, (mRotate ? sheight : swidth));
				double			height = Math.Min(1584.0, (mRotate ? swidth : sheight));
				return XRect.FromLbwh(inBox.Left*scaler, inBox.Bottom*scaler, width, height);
			}
			return null;
		}
		void CreateTransform(XTransform inTrans, XRect srcBox, double resScaleX, double resScaleY)
		{
			// Starts from the resolution scale; the page-fit scale is appended only when the
			// capped size differs from the source.
			mTransform = new MatrixD(resScaleX, 0, 0, resScaleY, 0, 0);//initial aspect
			//compute scaling ratio
			if(srcBox.Width != mGenBox.Width || srcBox.Height != mGenBox.Height)
			{
				//apply scaling ratio
				mTransform.PostScale(mGenBox.Width/srcBox.Width, mGenBox.Height/srcBox.Height);
			}
			// The external transform is taken before the stage translation, so it holds scaling
			// only.
			mExtTransform = mTransform.Clone();
			//apply stage translation
			mTransform.PostMultiply(inTrans.mTrans, inTrans);
		}

		#endregion

		#region Layout

		/// <summary>
		/// Assigns a layout to the page.
		/// </summary>
		public void SetLayout(PageLayout inPageLayout)
		{
			// Columns are taken from the layout before margins are set, and CorrectLayout needs
			// both.
			mColumns = inPageLayout.ReleaseColumns();
			CreateMargins(inPageLayout.MarginTop, inPageLayout.MarginBottom, inPageLayout.MarginLeft, inPageLayout.MarginRight);
			CorrectLayout();
		}
		/// <summary>
		/// Creates margins from a layout.
		/// </summary>
		void CreateMargins(double inMarginTop, double inMarginBottom, double inMarginLeft, double inMarginRight)
		{
			//halve right and bottom margins
			inMarginRight		*= 0.5;
			// Right and bottom margins are halved before snapping, e.g. a right margin of 80
			// becomes 40 and then snaps to 36.
			inMarginBottom		*= 0.5;
			//avoid insane margins
			if(inMarginTop > 18.0)
			{
				// Margins above 18 snap down to a multiple of 18 and are capped at 72, e.g. 50
				// gives 36 and 200 gives 72; values of 18 or less leave the margin at its prior
				// value.
				mMargins.Top		= Math.Min((int)(inMarginTop/18.0)*18.0, 72.0);
			}
			if(inMarginLeft > 18.0)
			{
				mMargins.Left		= Math.Min((int)(inMarginLeft/18.0)*18.0, 72.0);
			}
			if(inMarginRight > 18.0)
			{
				mMargins.Right		= Math.Min((int)(inMarginRight/18.0)*18.0, 72.0);
			}
			if(inMarginBottom > 18.0)
			{
				mMargins.Bottom		= Math.Min((int)(inMarginBottom/18.0)*18.0, 72.0);
			}
		}
		/// <summary>
		/// Ensures a valid layout, fixing some aftereffects of the flow process.
		/// </summary>
		void CorrectLayout()
		{
			//valid columns
			if(mColumns.Length > 0)
			{
				//adjust size and offset to accommodate columns
				//first column
				for(int i=0; i<mColumns.Length; i++)
				{
					if(i == 0)
					{
						// Column rectangles use flipped coordinates, so Bottom here is measured
						// from the page top and Top from the same origin.
						mColumns[i].Bottom	= MarginTop;
						mColumns[i].Left	= MarginLeft;
						if(mColumns.Length > 1)
						{
							// A column is widened by at most 3 points but always stays at least 1
							// point left of the next column.
							mColumns[i].Right	= Math.Min(mColumns[i+1].Left-1.0, mColumns[i].Right+3.0);
						}
					}
					if(i == mColumns.Length-1)
					{
						// The last column stretches to the right margin and down to the bottom
						// margin; with one column it is also the first.
						mColumns[i].Right	= Width-MarginRight;
						mColumns[i].Top		= Height-MarginBottom;
					}
					if(i > 0 && i < mColumns.Length-1)
					{
						mColumns[i].Right	= Math.Min(mColumns[i+1].Left-1.0, mColumns[i].Right+3.0);
					}
				}
			}
		}

		#endregion

		#region Serializing

		/// <summary>
		/// Serializes the entire page.
		/// </summary>
		public void Serialize(OpenXmlFactory factory, XmlDocument inDoc)
		{
			//section
			XmlElement				sect = factory.NewElement(inDoc, Parent, factory.NewParam(Word.Section));
			// Width and height use the unsigned twips conversion, while margins and columns below
			// use the signed one.
			XmlElement				sizep = factory.NewElementWithAttributes(inDoc, sect, factory.NewParam(Word.PageSizeElem),
				factory.NewParam(Word.PageSizeWidthAttrib, TextUtils.MakeString(WordCoords.ToTwipsU(Width))),
				factory.NewParam(Word.PageSizeHeightAttrib, TextUtils.MakeString(WordCoords.ToTwipsU(Height))),
				factory.NewParam(Word.PageSizeCodeAttrib, TextUtils.MakeString(mSection)));
			// Quarter-turn pages are flagged as rotated in the page size element.
			if(mRotate) sizep.SetAttributeNode(factory.NewAttribute(inDoc, Word.PageRotateAttrib, Word.PageRotateValue));
			//set margins
			factory.NewElementWithAttributes(inDoc, sect, factory.NewParam(Word.PageMarginElem),
							factory.NewParam(Word.PageMarginTopAttrib, TextUtils.MakeString(WordCoords.ToTwips(MarginTop))),			
							factory.NewParam(Word.PageMarginRightAttrib, TextUtils.MakeString(WordCoords.ToTwips(MarginRight))),
							factory.NewParam(Word.PageMarginBottomAttrib, TextUtils.MakeString(WordCoords.ToTwips(MarginBottom))),
							factory.NewParam(Word.PageMarginLeftAttrib, TextUtils.MakeString(WordCoords.ToTwips(MarginLeft))),
							factory.NewParam(Word.PageMarginHeaderAttrib, Word.Zero),			
							factory.NewParam(Word.PageMarginFooterAttrib, Word.Zero),
							factory.NewParam(Word.PageMarginGutterAttrib, Word.Zero));
			//set columns (sections only)
			SerializeColumns(factory, sect, inDoc);
		}
		/// <summary>
		/// Serializes columns to a section element.
		/// </summary>
		void SerializeColumns(OpenXmlFactory factory, XmlElement inSect, XmlDocument inDoc)
		{
			//check for trouble
			if(mColumns == null || mColumns.Length <= 1)
			{
				// A single column needs no column element, since the section already spans the
				// text area.
				return;
			}
			XmlElement				colsElem = factory.NewElementWithAttributes(inDoc, inSect, factory.NewParam(Word.PageColumnsElem));
			colsElem.SetAttributeNode(factory.NewAttribute(inDoc, Word.PageColumnsCountAttrib, TextUtils.MakeString(mColumns.Length)));
			colsElem.SetAttributeNode(factory.NewAttribute(inDoc, Word.PageColumnsSeparateAttrib, Word.Zero));
			for(int i=0; i<mColumns.Length; i++)
			{
				XmlElement			colElem = factory.NewElementWithAttributes(inDoc, colsElem, factory.NewParam(Word.PageColumnElem),
					factory.NewParam(Word.PageSizeWidthAttrib, TextUtils.MakeString(WordCoords.ToTwips(mColumns[i].Width))));
				if(i != mColumns.Length-1)
				{
					// Spacing is the gap to the next column's left edge; the last column has none.
					colElem.SetAttributeNode(factory.NewAttribute(inDoc, Word.PageColumnSpaceAttrib, TextUtils.MakeString(WordCoords.ToTwips(mColumns[i+1].Left-mColumns[i].Right))));
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets left margin.
		/// </summary>
		public double MarginLeft
		{
			get
			{
				return mMargins.Left;
			}
		}
		/// <summary>
		/// Gets right margin.
		/// </summary>
		public double MarginRight
		{
			get
			{
				return mMargins.Right;
			}
		}
		/// <summary>
		/// Gets top (flipped) margin.
		/// </summary>
		public double MarginTop
		{
			get
			{
				return mMargins.Top;
			}
		}
		/// <summary>
		/// Gets bottom (flipped) margin.
		/// </summary>
		public double MarginBottom
		{
			get
			{
				return mMargins.Bottom;
			}
		}
		/// <summary>
		/// Gets width of page (Points).
		/// </summary>
		public double Width
		{
			get
			{
				return mGenBox.Width;
			}
		}
		/// <summary>
		/// Gets height of page (Points).
		/// </summary>
		public double Height
		{
			get
			{
				return mGenBox.Height;
			}
		}
		/// <summary>
		/// Gets coordinate object.
		/// </summary>
		public WordCoords Coords
		{
			get
			{
				return mCoords;
			}
		}
		/// <summary>
		/// Gets and sets parent XML element.
		/// </summary>
		public XmlElement Parent
		{
			get
			{
				return mParent;
			}
			set
			{
				mParent = value;
			}
		}
		/// <summary>
		/// Gets transform.
		/// </summary>
		public MatrixD Transform
		{
			get
			{
				return mTransform;
			}
		}
		/// <summary>
		/// Gets external transform.
		/// </summary>
		public MatrixD ExternalTransform
		{
			get
			{
				return mExtTransform;
			}
		}
		/// <summary>
		/// Gets columns.
		/// </summary>
		public XRect[] Columns
		{
			get
			{
				return mColumns;
			}
		}

		#endregion
	}
}
