/*
 * Turns the exporter callback stream (document, pages, text, paths, images, clips, colours, fonts
 * and transparency groups) into an XPS package written to the caller's stream. StartDoc opens a
 * Package over the target and creates the sequence and fixed-document writers. Each StartPage
 * opens a fixed page with a PageContent element, computes the page boxes and the PDF-to-XPS
 * matrix, and creates a page resource dictionary that EndPage commits. Drawing calls build markup
 * elements and route them through AddElement into the innermost open transparency group, the
 * current clip canvas, or straight into the page XML. Fonts are cached by full name for the whole
 * document and written only at EndDoc, which then commits everything and disposes the exporter.
 * Soft masks and the colour pipe are per page and are reset at EndPage.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using XpsMarkup = WebAlvetor.ABCpdf12.Internal.Xps.Markup;
using XpsProxies = WebAlvetor.ABCpdf12.Internal.Xps.ProxyObjects;
using InternalWindows = WebAlvetor.ABCpdf12.Internal.Windows;

using Drawing2D = System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf12.Internal.Render;

namespace WebAlvetor.ABCpdf12.Internal.Xps
{
	/// <summary>
	/// Callers must follow StartDoc, then StartPage/EndPage pairs with drawing calls between them,
	/// then EndDoc: the drawing methods use pageWriter and pageDictionary, which exist only between
	/// StartPage and EndPage.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal sealed class XpsDocumentExporter : Exporters.IExporter, IDisposable
	{
		#region Private members
			
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Package						package;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Uri							packageUri = new Uri(string.Format("xpscacheurl://{0}", Guid.NewGuid()));
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XpsDocumentResources		resources = new XpsDocumentResources();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XpsDocument					document;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IXpsFixedDocumentSequenceWriter	sequenceWriter;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IXpsFixedDocumentWriter		documentWriter;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IXpsFixedPageWriter			pageWriter;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XpsGraphicsStack			graphicsStack = new XpsGraphicsStack();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Stack<XpsTransparency>	groups = new Stack<XpsTransparency>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SortedDictionary<int, XpsTransparency>	softMasks = new SortedDictionary<int, XpsTransparency>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XpsPageResourceDictionary	pageDictionary;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int							saveQuality = 75;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool						xpsText;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double						docScaleX = 1.0;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double						docScaleY = 1.0;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XpsMarkup.Matrix			pageMatrix = new XpsMarkup.Matrix();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XpsMarkup.Matrix			xpsMatrix = new XpsMarkup.Matrix();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool						landscape;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Windows.Rect			bleedBox;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Windows.Rect			pageBox;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Windows.Rect			contentBox;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Objects.Page				page;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<string, Exporters.Font>	fonts = new Dictionary<string, Exporters.Font>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XRect						pdfContent;	// Margins that PDF background content will be clipped to export one page.
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double 						offsetX;	// Horizontal translation that PDF background content will be translated to export one page.
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double 						offsetY;	// Vertical translation that PDF background content will be translated to export one page.
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<byte[], string>	inlineImageNames = new Dictionary<byte[], string>(new ByteArrayComparer());
						
		#endregion

		#region Constructor and Destructor
		
		/// <summary>
		/// Flags the renderer reads through RenderingFlags to decide what data it passes to this
		/// exporter.
		/// </summary>
		public XpsDocumentExporter()
		{
			renderingFlags	= Exporters.ExporterFlags.TransferPageData | 
				  Exporters.ExporterFlags.AllowVerticalTextRuns | 
				  Exporters.ExporterFlags.IgnorePatternAlpha;
		}

		/// <summary>
		/// Runs at most once because of the disposed flag. It releases the colour pipe, any groups
		/// still open, the soft masks, the page dictionary, the package and its PackageStore
		/// registration, the cached fonts and the current page. EndDoc ends by calling it.
		/// </summary>
		public void Dispose()
		{
			if (disposed == true)
			{ return; }
			if (colorPipeMap.IsNull == false)
			{ colorPipe = new NColorPipe();
			  colorPipeMap.Delete(); colorPipeMap = new NColorPipeMap(); }
			// Groups left open by unbalanced pushes are disposed here, because nothing else owns
			// them.
			while (groups.Count > 0) { groups.Pop().Dispose(); }
			DisposeSoftMasks();
			if (pageDictionary != null) { pageDictionary.Dispose(); pageDictionary = null; }
			if (package != null)
			{ package.Close(); 
			  package = null; }
			// The package is only registered when CreateDocument ran, so a failure to remove it is
			// ignored.
			try
			{ PackageStore.RemovePackage(PackageUri); }
			catch 
			{ }
			// Null cache entries mark rejected fonts and own nothing.
			foreach (Exporters.Font ef in fonts.Values)
			{ if (ef != null) { ef.Dispose(); }
			}
			fonts.Clear();
			ReleasePage(page); page = null;
			disposed = true;
		}

		#endregion

		#region IExporter
				
		Exporters.ExporterFlags			Exporters.IExporter.RenderingFlags
		{ get { return renderingFlags; } }
		
		/// <summary>
		/// Reads the quality and XPSText options and the document scale before opening the package
		/// in OpenOrCreate mode. CreateDocument then registers the package and creates the sequence
		/// and document writers that StartPage needs.
		/// </summary>
		void Exporters.IExporter.StartDoc(Doc theDoc, Stream theTarget)
		{
			saveQuality		= theDoc.SaveOptions.SaveQuality;
			xpsText			= theDoc.GetInfoInt(0, "XPSText") != 0;

			ExporterUtils.CalculateDocScale(theDoc, out docScaleX, out docScaleY);

			package		= Package.Open(theTarget, FileMode.OpenOrCreate);
			
			CreateDocument();
		}

		[System.Security.SecuritySafeCritical]
		void Exporters.IExporter.EndDoc()
		{ 
			WriteFonts();

			resources.CommitAll();
			
			documentWriter.Commit();
			sequenceWriter.Commit(); 
			document.Close();
			Dispose();
		}

		[System.Security.SecuritySafeCritical]
		void Exporters.IExporter.StartPage(Exporters.PageInfo thePage)
		{
			// The previous page may still be held if EndPage was skipped, so it is released before
			// the new one is taken over.
			ReleasePage(page);
			page = thePage.DetachPage();
			resources.BeginPage();

			int pageRotation	= page.Rotation;
			// Set before CalculatePageBoxes because ConvertRect reads it.
			landscape			= (pageRotation == 90 || pageRotation == 270);
			
			CalculatePageBoxes();

			pageWriter = documentWriter.AddFixedPage();
			pageWriter.XmlWriter.WriteStartElement("PageContent", XpsMarkup.XpsSchema.Xps);
			
			// The page size comes from the crop box (pageBox), not from the media box.
			pageWriter.XmlWriter.WriteAttributeString("Width", XpsMarkup.StringHelper.MakeString(pageBox.Width));
			pageWriter.XmlWriter.WriteAttributeString("Height", XpsMarkup.StringHelper.MakeString(pageBox.Height));
			
			// When media and crop differ, the whole media area is written as the bleed-style
			// rectangle, offset so that the crop corner is at 0,0. Example: media width 612 and
			// height 792 give a bleedBox of 816 by 1056; a crop with Left 36, Top 756, Width 540
			// and Height 720 gives a pageBox of 48,48,720,960. So left and top are -48, and 768 >
			// 720 and 1008 > 960, so ArtBox "-48 -48 816 1056" and ContentBox "0 0 720 960" are
			// written.
			if (bleedBox.Size != pageBox.Size)
			{ double left			= -XpsMarkup.StringHelper.Round(pageBox.X);
			  double top			= -XpsMarkup.StringHelper.Round(pageBox.Y);
			  double bleedWidth		= XpsMarkup.StringHelper.Round(bleedBox.Width);
			  double bleedHeight	= XpsMarkup.StringHelper.Round(bleedBox.Height);
			  double width			= XpsMarkup.StringHelper.Round(pageBox.Width);
			  double height			= XpsMarkup.StringHelper.Round(pageBox.Height);
			  if (left < 0.0 && top < 0.0 && bleedWidth + left > width && bleedHeight + top > height)
			  { WriteRect(pageWriter.XmlWriter, "ArtBox", new System.Windows.Rect(left, top, bleedWidth, bleedHeight));
			    WriteRect(pageWriter.XmlWriter, "ContentBox", new System.Windows.Rect(0.0, 0.0, width, height)); }
			}

			pageWriter.XmlWriter.WriteAttributeString("xml", "lang", null, "en-US");

			// Must follow AddFixedPage because the dictionary writes through the page writer.
			pageDictionary		= new XpsPageResourceDictionary(pageWriter);
   			// Needs bleedBox, pageBox and landscape, so it must run after CalculatePageBoxes.
   			SetPageMatrix(thePage.Matrix);
			// This base level is what EndPage's FinalRestore unwinds, returning any clip canvas
			// still open.
			PageOrGroupGraphicsStack.Save();		

			// The page object has already been detached, so disposing the PageInfo leaves page
			// usable for links and colour conversion until EndPage.
			thePage.Update();
			thePage.Dispose();
		}
			
		[System.Security.SecuritySafeCritical]
		void Exporters.IExporter.EndPage(Exporters.PageLayout pgLayout)
		{
			// Links are added before the final restore, so they are drawn last and go into any
			// clip canvas that is still open.
			AddLinks();

			// A canvas still open on the stack must be written before the PageContent element is
			// closed.
			XpsMarkup.Canvas leftOver = PageOrGroupGraphicsStack.FinalRestore();
			if (leftOver != null)
			{ leftOver.Add(resources, pageWriter.XmlWriter); }
			
			pageWriter.XmlWriter.WriteEndElement();
			
	   		// The dictionary and page writer are committed only after the element is closed; the
	   		// page writer commit must come before resources.EndPage.
	   		pageDictionary.Commit(); 
			pageDictionary = null; 
			
			pageWriter.Commit(); 
			resources.EndPage();
			package.Flush();
			// The colour pipe depends on the current page, so it is discarded and rebuilt lazily
			// by GetColorPipe on the next page.
			if (colorPipeMap.IsNull == false)
			{ colorPipe = new NColorPipe();
			  colorPipeMap.Delete(); colorPipeMap = new NColorPipeMap(); }
			ReleasePage(page); page = null;
			DisposeSoftMasks();
		}
		
		[System.Security.SecuritySafeCritical]
		bool Exporters.IExporter.AddText(Exporters.TextObject theTextObject)
		{
			// A run with no characters and no glyph indexes counts as handled and draws nothing.
			if (theTextObject.Text.Length == 0 && 
				theTextObject.Indexes.Length == 0)
			{ return true; }
			
			string fnt	= PageOrGroupGraphicsStack.FontName;
			// Returning false when no font is current (SetCurrentFont was rejected) tells the
			// caller the text was not drawn.
			if (fnt == null)
			{ return false; }
			
			// The glyphs use em size 1.0; the real size and position come only from
			// RenderTransform.
			XpsMarkup.Glyphs glyphs		= new XpsMarkup.Glyphs(fnt, 1.0);

			System.Windows.Point origin	= new System.Windows.Point();
			origin.X					= 0;
			origin.Y					= 0;
			// Vertical runs get a 90 degree rotation and are marked sideways.
			glyphs.RenderTransform		= TextMatrix(theTextObject.Matrix, theTextObject.IsVertical ? 90.0 : 0.0);
			glyphs.IsSideways			= theTextObject.IsVertical;
			glyphs.UnicodeString		= theTextObject.Text;
			glyphs.Widths				= theTextObject.Widths;
			glyphs.Advances				= theTextObject.Advances;
			glyphs.AddOffsets			= theTextObject.AddOffsets;
			glyphs.Indexes				= theTextObject.Indexes;
			glyphs.Clusters				= theTextObject.Clusters;
			glyphs.Origin				= origin;
			glyphs.Fill					= PageOrGroupGraphicsStack.Fill;

			// Widths of characters in substituted fonts don't match widths in pdf.
			// If the font is substituted, convert widths to substitute font widths if possible.

			Exporters.Font pdfFont;
			// Only fonts cached as substituted have their widths changed; a null cache entry is
			// skipped.
			if (fonts.TryGetValue(fnt, out pdfFont))
			{
				if (pdfFont != null && pdfFont.IsSubstituted)
					AdjustSubstituteWidths(glyphs, pdfFont, theTextObject);
			}
			
			double opacity		= theTextObject.Alpha;
			// For a solid fill, the text alpha is moved into the brush colour and the element
			// opacity becomes 1.0, so ApplyOpacity leaves Opacity unset unless a soft mask exists.
			XpsMarkup.SolidColorBrush solidBrush = glyphs.Fill as XpsMarkup.SolidColorBrush;
			if (solidBrush != null)
			{   // take care of alpha in brush
				solidBrush.color.Alpha	= opacity;
				opacity					= 1.0;
			}
			ApplyOpacity(glyphs, opacity, theTextObject.SoftMaskID, false);		// OpacityMask won't work for Glyphs
			AddElement(glyphs);
			// Registers the font as a resource of this page so that the page part references it.
			resources.AddResource(pageWriter, fnt); 	
			return true;
		}

		void Exporters.IExporter.AddPath(Exporters.PathObject thePath)
		{
			// Curves are tessellated to lines and Béziers with per-vertex flags; the flags carry
			// the start, segment type and close information that TessellationToData reads.
			var tesSettings = new Exporters.PathObject.TessellationSettings(
													Exporters.PathObject.GeometryType.Lines,
													Exporters.PathObject.TessellationFlags.UseVertexFlags,
													0);
			Exporters.PathTessellation tessellation = thePath.GenerateTessellation(tesSettings);
			// A tessellation whose Type is Start is treated as having nothing to draw.
			if (tessellation.Type == Drawing2D.PathPointType.Start) return;
			var path = new XpsMarkup.Path();
			
			// A stroked path maps its coordinates through the stroke's line matrix combined with
			// xpsMatrix, and its thickness is scaled to match in ApplyStroke. A fill-only path
			// uses xpsMatrix directly.
			if (thePath.StrokeInfo != null)
			{
				ApplyStroke(thePath.StrokeInfo, path);
				path.AbbreviatedData = TessellationToData(tessellation, ToXpsMatrix(thePath.StrokeInfo.LineMatrix));
			}
			else
				path.AbbreviatedData = TessellationToData(tessellation, xpsMatrix);
			
			if (thePath.Fill != null)
				path.Fill	= CreateBrush(thePath.Fill, BrushPurpose.Fill);
			if (thePath.Stroke != null)
				path.Stroke	= CreateBrush(thePath.Stroke, BrushPurpose.Stroke);
			// For non-Normal blend modes this may replace the first solid brush and return a new
			// alpha; otherwise it returns the blend alpha.
			double opacity	= ApplyBlend(path, thePath.BlendInfo);
			
			XpsMarkup.SolidColorBrush fillBrush = path.Fill as XpsMarkup.SolidColorBrush;
			XpsMarkup.SolidColorBrush strokeBrush = path.Stroke as XpsMarkup.SolidColorBrush;
			// Both comparisons hold only when each brush is either solid or absent, because a
			// non-solid brush casts to null and differs from the set property. Then the alpha goes
			// into the brush colours. Example: an image fill with a solid stroke takes the else
			// branch, which keeps the solid brush opaque so that the element opacity is not
			// applied twice.
			if (fillBrush == path.Fill && strokeBrush == path.Stroke)
			{ // take care of alpha in brush
				if (fillBrush != null)
				{ fillBrush.color.Alpha = opacity; 
				}
				if (strokeBrush != null) 
				{ strokeBrush.color.Alpha = opacity; 
				}
				opacity		= 1.0;
			}
			else
			{
				if (fillBrush != null)
				{ fillBrush.color.Alpha = 1.0; 
				}
				if (strokeBrush != null) 
				{ strokeBrush.color.Alpha = 1.0; 
				}
			}
			// Shapes pass isShape true, so a soft mask is built for shape use.
			ApplyOpacity(path, opacity, thePath.SoftMaskID, true);
			AddElement(path);
		}
		
		[System.Security.SecuritySafeCritical]
		void Exporters.IExporter.AddImage(Exporters.ImageBitmap img)
		{	
			Objects.ColorSpaceType colorType							= img.ColorSpace.ColorSpaceType;
			Exporters.BitmapPixels pixelCopy							= null; 

			img.DisableScanMasking();

			// find bitmaps referred to in multiple xobjects and store them as the same resource
			string name											= img.Name;
			// Inline images get no shared resource name from the PDF, so identical pixel buffers
			// are matched by hash. pixelCopy is reused for encoding instead of reading img.Pixels
			// again.
			if (img.Name.StartsWith("inline:", StringComparison.Ordinal) == true)
			{
				pixelCopy												= img.Pixels;

				byte[] sourceHash;
				using (var sha1 = System.Security.Cryptography.SHA1.Create())
				{ sourceHash = sha1.ComputeHash(pixelCopy.Buffer); }
				
				string existingName = null;
				if (!inlineImageNames.TryGetValue(sourceHash, out existingName))
				{
					inlineImageNames.Add(sourceHash, name);
				}
				else
				{
					name = existingName;
				}

				// A stencil use gets a "mask"-prefixed name, so that the luminosity-to-alpha
				// version is stored separately from a plain image with the same pixels.
				if (img.StencilFillBrush != null)
				{ name = "mask" + name.Substring(11); }
			}
			else if (img.StencilFillBrush != null)
			{ name = "mask" + name; }

			// AddExistingResource returns true when the name is already known and attaches it to
			// this page; only an unknown name is encoded. Lossless images are encoded at quality
			// 100.
			if (resources.AddExistingResource(pageWriter, name) != true)			// Only add new ones once
			{
				colorType				= XpsProxies.BitmapProxy.ConvertIfNeeded(true, img.ColorSpace, img.HasEmbeddedAlpha);
				bool lossless			= XpsProxies.BitmapProxy.IsLossless(img);
				int quality				= lossless ? 100 : saveQuality;
				var pal					= img.GetPaletteRGBA();
				XpsImageType imageType;
				BitmapEncoder masterImage	= EncodeBitmap(pixelCopy ?? img.Pixels, pal, img.Width, img.Height, ref colorType, img.Name, 96.0, img.IsMask, img.StencilFillBrush != null, lossless, quality, out imageType);
				resources.AddImage(pageWriter, name, imageType, masterImage);
			}

			string profName	= string.Empty;
			// CMYK images need an ICC profile: it is registered as a colour context and named on
			// the image brush, and its absence throws.
			if (colorType == Objects.ColorSpaceType.DeviceCMYK)
			{ using (Exporters.IccProfile prof = img.ColorSpace.GetIccProfile())
			  {
				if (prof == null)
				{ throw new InvalidOperationException("CMYK color space without ICCBased color profile or UseABICM."); }
				profName				= prof.Name;
				resources.AddColorContext(pageWriter, prof.Name, prof.Stream);
			  }
			}
			// When this is true, CreateImagePath pre-transforms the path corners and keeps the
			// brush out of the page dictionary, because the brush becomes an opacity mask with its
			// own transform.
			bool useLuminosity	= img.StencilFillBrush != null && img.StencilFillBrush.TypeOfBrush != Exporters.BrushInfo.BrushType.Null;
			XpsMarkup.Path	mask	= CreateImagePath(img.Transform, (double)img.Width, (double)img.Height, name, 96.0, profName, useLuminosity, 1.0);

			// handle stencil image
			if (img.StencilFillBrush != null)
			{ mask.OpacityMask		= mask.Fill;
			  mask.Fill				= CreateBrush(img.StencilFillBrush, BrushPurpose.Fill);
			  double scOpacity		= ApplyBlend(mask, img.StencilBlendInfo);

				XpsMarkup.SolidColorBrush solidBrush = mask.Fill as XpsMarkup.SolidColorBrush;
				if (solidBrush != null)
				{   // take care of alpha in brush
					solidBrush.color.Alpha	= scOpacity;
					scOpacity				= 1.0;
				}
			  ApplyOpacity(mask, scOpacity, 0, false);
			}
			else if (img.HasEmbeddedAlpha == false)									// Follow normal alpha rules
			{ ApplyOpacity(mask, img.Alpha, img.SoftMaskID, false); }
			AddElement(mask);
		}

		void Exporters.IExporter.AddClip(Exporters.ClipRegion theClipRegion)
		{	
			// Quick test for a four-point clip. It takes the bounding box in untransformed PDF
			// coordinates and skips the clip when that box covers pdfContent. Example: corners 0,0
			// to 612,792 against content 0,0 to 612,792 clip nothing, so no canvas is pushed.
			if (theClipRegion.Points.Length == 4)
			{ double l			= theClipRegion.Points[0].X;
			  double r			= l;
			  double b			= theClipRegion.Points[0].Y;
			  double t			= b;
			  for (int point = 1; point < theClipRegion.Points.Length; point++)
			  { System.Drawing.PointF pt = theClipRegion.Points[point];
			    if (pt.X < l) { l = pt.X; } if (pt.X > r) { r = pt.X; }
			    if (pt.Y < b) { b = pt.Y; } if (pt.Y > t) { t = pt.Y; }
			  }
			  if (l <= pdfContent.Left && 
				  r >= pdfContent.Right && 
				  b <= pdfContent.Bottom && 
				  t >= pdfContent.Top)
			  { return; }		// outside background content margins - no need for clip
			}

			// The clip is mapped through xpsMatrix; an empty geometry adds no canvas.
			string clip			= ClipToData(theClipRegion, xpsMatrix);
			if (string.IsNullOrEmpty(clip) == true)
			{ return; }

			XpsMarkup.Canvas canvas	= new XpsMarkup.Canvas();
			canvas.AbbreviatedClip	= clip;

			// Later elements go into this canvas's Elements until a restore closes it.
			PageOrGroupGraphicsStack.NewClip(canvas);
		}
		
		void Exporters.IExporter.SaveGraphicsState()
		{
			PageOrGroupGraphicsStack.Save();
		}
		
		[System.Security.SecuritySafeCritical]
		void Exporters.IExporter.RestoreGraphicsState()
		{	
			// A restore can complete a clip canvas, which is then written straight to the page
			// XML.
			XpsMarkup.Canvas leftOver = PageOrGroupGraphicsStack.Restore();
			if (leftOver != null)
			{ leftOver.Add(resources, pageWriter.XmlWriter); }
		}

		[System.Security.SecuritySafeCritical]
		bool Exporters.IExporter.SetCurrentFont(Exporters.Font theFont)
		{
			// Type3 fonts, unnamed fonts and OpenType fonts without an embeddable stream are
			// rejected. The passed font is always disposed on rejection because the exporter owns
			// it.
			if ((theFont.FullName == null) ||
				(theFont.FontType == Exporters.Font.TFontType.Type3) ||
				(theFont.FontType == Exporters.Font.TFontType.OpenType && 
				(theFont.Stream == null || theFont.IsEmbeddable == false)))
			{	theFont.Dispose();
				return false; }
			Exporters.Font existing;
			// The first time a name is seen, the font is converted or else substituted. It is
			// cached on success, or cached as null on failure so later calls for that name fail
			// fast.
			if (fonts.TryGetValue(theFont.FullName, out existing) == false)
			{ if (theFont.Convert() == true ||
				  theFont.Substitute() == true)
			  { existing = theFont; 
				resources.AddFont(pageWriter, theFont.FullName); }
			  fonts.Add(theFont.FullName, existing);
			}
			// A later call with a name already cached disposes the new instance and keeps the
			// cached one. Example: a second "Arial" object is disposed and the call still returns
			// true.
			if (ReferenceEquals(existing, theFont) == false)
			{ theFont.Dispose();
			  if (existing == null)
			  { return false; }
			}
			PageOrGroupGraphicsStack.FontName	= theFont.FullName;
			return true;
		}

		void Exporters.IExporter.PaintShade(Exporters.PatternBitmap shd)
		{
			// Moves the shading bitmap so that its lower-left corner is at Left, Top minus Height,
			// then draws it as an image; the 0.0 reaches CreateImagePath as tileOffset.
			shd.Transform.Translate(shd.Left, shd.Top - shd.Height);
			AddPattern(shd, false, true, 0.0);
		}
		
		void Exporters.IExporter.SetCurrentColor(Exporters.Color theColor)
		{	XpsMarkup.SolidColorBrush brush		= new XpsMarkup.SolidColorBrush(ConvertColor(theColor));
			// Colours given a key (CMYK and ICC colours receive one from GenerateKey) become
			// shared page dictionary entries, added once per key.
			if (brush.color.Key != null)
			{	brush.Key						= brush.color.Key; 
				if (pageDictionary.Contains(brush.Key) == false)		// Avoid creating dups in page dictionary
				{ pageDictionary.Add(resources, brush); }
			}
				
			// A colour whose purpose includes both fill and stroke sets the same brush object in
			// both slots.
			if ((theColor.Purpose & Exporters.ColorPurpose.Fill) == Exporters.ColorPurpose.Fill)
			{ PageOrGroupGraphicsStack.NewFillBrush(brush);
			}

			if ((theColor.Purpose & Exporters.ColorPurpose.Stroke) == Exporters.ColorPurpose.Stroke)
			{ PageOrGroupGraphicsStack.NewStrokeBrush(brush);
			}
		}

		/// <summary>
		/// The group receives this exporter, and from now on AddElement and
		/// PageOrGroupGraphicsStack use the group.
		/// </summary>
		void Exporters.IExporter.PushTransparencyGroup(Exporters.TransparencyGroup group)
		{ groups.Push(new XpsTransparency(group, this));
		}
		
		/// <summary>
		/// A group with a soft mask ID becomes a stored soft mask, unless that ID is already stored
		/// or the group drew nothing. Any other group gets its blend alpha or mask applied and is
		/// added at page level (page clip or page XML), not to an enclosing group.
		/// </summary>
		void Exporters.IExporter.PopTransparencyGroup(Exporters.BlendInfo theBlendInfo)
		{	if (groups.Count > 0)
			{ bool dispose = true;
			  XpsTransparency popped = groups.Pop(); 
			  try
			  { if (popped.PdfGroup.SoftMaskID >= 0)
				{ if (softMasks.ContainsKey(popped.PdfGroup.SoftMaskID) == false && popped.TopCanvas.Elements.Count > 0)
				  { popped.CreateSoftMask(theBlendInfo);
				    softMasks.Add(popped.PdfGroup.SoftMaskID, popped);
				    dispose = false;
				  }
				}
				else
				{ ApplyOpacity(popped.TopCanvas, ApplyBlend(popped.TopPath, theBlendInfo), theBlendInfo.SoftMaskID, true); 
				  AddElementToPage(popped.TopCanvas);
				}
			  }
			  finally
			  { if (dispose == true)
				{ popped.Dispose(); }
			  }
			}
		}
			
		#endregion

		#region Private methods

		private void DisposeSoftMasks()
		{ foreach (XpsTransparency t in softMasks.Values)
		  { t.Dispose(); }
		  softMasks.Clear();
		}

		/// <summary>
		/// Does nothing without a package or when a document already exists. The package is
		/// registered in PackageStore under PackageUri so that XpsDocument can open it by that URI,
		/// uncompressed.
		/// </summary>
		internal void CreateDocument()
		{
			if (package != null && document == null)
			{ 
				PackageStore.AddPackage(PackageUri, package);
				document = new XpsDocument(package, System.IO.Packaging.CompressionOption.NotCompressed, PackageUri.AbsoluteUri);
				sequenceWriter = document.AddFixedDocumentSequence();
				documentWriter = sequenceWriter.AddFixedDocument();
			}
		}
       
		/// <summary>
		/// Runs once at EndDoc, so each cached font is written exactly once however many pages used
		/// it.
		/// </summary>
		private void WriteFonts()
		{
			foreach (Exporters.Font f in fonts.Values)
			{ if (f != null)
			  { WriteFont(f); }
			}
		}

		/// <summary>
		/// Converted fonts and embeddable OpenType fonts write their own stream. A substitute file
		/// is subset when possible, and otherwise copied whole. A font that fits neither case is
		/// not written.
		/// </summary>
		private void WriteFont(Exporters.Font f)
		{
			if (f.IsConverted == true ||
				(f.FontType == Exporters.Font.TFontType.OpenType && f.Stream != null && f.IsEmbeddable == true))
			{ resources.WriteFont(f.FullName, f.Stream);
			}
			else if (f.SubstituteFont != null && File.Exists(f.SubstituteFont) == true)
			{ if (f.Subset() == true)																					// Returns false if can't subset
			  { resources.WriteFont(f.FullName, f.Stream); }
			  else
			  { using (FileStream fs = new FileStream(f.SubstituteFont, FileMode.Open, FileAccess.Read))
				{ resources.WriteFont(f.FullName, fs); }
			  }
			}
		}
			
		private void CalculatePageBoxes()
		{	XRect media			= ExporterUtils.CheckRect(page.MediaBox);
			XRect crop			= ExporterUtils.CheckRect(page.CropBox);
			XRect trim			= ExporterUtils.CheckRect(page.TrimBox);
			XRect art			= ExporterUtils.CheckRect(page.ArtBox);
			if (media == null) { media	= new XRect("0 0 612 792"); }

			ConvertRect(media, media.Height, ref bleedBox);
			// ConvertRect leaves its target unchanged for a missing or empty box, so pageBox falls
			// back to the media box.
			pageBox				= bleedBox;
			ConvertRect(crop, media.Height, ref pageBox);
			pdfContent			= new XRect(crop == null ? media.String : crop.String);
			// The content area is the crop box (or the media box) narrowed by the trim and art
			// boxes when they exist.
			if (trim != null) { pdfContent.Intersect(trim); }
			if (art != null) { pdfContent.Intersect(art); }
			ConvertRect(pdfContent, media.Height, ref contentBox);
		}

		private void SetPageMatrix(XTransform t)
		{
			// Example with an identity page transform and a 792-point media height (bleed height
			// 1056): PDF 0,0 maps to XPS 0,1056 and 612,792 maps to 816,0.
			pageMatrix = new XpsMarkup.Matrix(t.Elements);
			pageMatrix.PreScale(docScaleX, docScaleY);

			xpsMatrix = new XpsMarkup.Matrix(pageMatrix);
			xpsMatrix.Scale(4.0 / 3.0, 4.0 / 3.0);
			xpsMatrix.Scale(1.0, -1.0);
			xpsMatrix.Translate(0.0, bleedBox.Height);

			// With a crop box, the offsets shift the crop corner to the page origin. Example: a
			// crop with Left 36 and Top 756 on media at 0,0 gives offsets 48,48, so PDF 36,756
			// maps to 1008 after scaling, -1008 after the flip, 48 after the shift, and finally
			// 0,0.
			if (bleedBox.Size != pageBox.Size)
			{ if (landscape)
			  { offsetX		= pageBox.Y + (4.0 / 3.0) * page.MediaBox.Left;
			    offsetY		= pageBox.X - (4.0 / 3.0) * page.MediaBox.Bottom; }
			  else
			  { offsetX		= pageBox.X - (4.0 / 3.0) * page.MediaBox.Left;
			    offsetY		= pageBox.Y + (4.0 / 3.0) * page.MediaBox.Bottom;
			  }
			  xpsMatrix.Translate(-offsetX, -offsetY);
			}
		}

		private bool ConvertRect(XRect thePdfRect, double theMediaHeight, ref System.Windows.Rect theRect)
		{	if (thePdfRect != null && thePdfRect.Width > 0.0 && thePdfRect.Height > 0.0)
			{	double zoom		= page.UserUnit;
				double width	= thePdfRect.Width * zoom;
				double height	= thePdfRect.Height * zoom;
				double w		= landscape ? height : width;
				double h		= landscape ? width : height;
				theRect			= new System.Windows.Rect(ToXps(thePdfRect.Left * zoom), 
														  ToXps(theMediaHeight - thePdfRect.Top * zoom),
														  ToXps(w), 
														  ToXps(h));
				return true; }
			return false;
		}
		
		/// <summary>
		/// Collects Link annotations that have a URI action; an exception while reading annotations
		/// keeps the links gathered so far. Each link becomes an invisible path carrying
		/// NavigateUri.
		/// </summary>
		private void AddLinks()
		{
			List<XRect>	links			= new List<XRect>();
			List<string>	linkURIs		= new List<string>();
			try
			{
				foreach (Objects.Annotation a in page.GetAnnotations())
				{ if (a == null || a.SubType != "Link")
				  { continue; }
				  Atoms.Atom action				= a.Resolve(Atoms.Atom.GetItem(a.Atom, "A"));
				  string uri					= Atoms.Atom.GetText(a.Resolve(Atoms.Atom.GetItem(action, "URI")));
				  if (string.IsNullOrEmpty(uri) == true)
				  { continue; }
				  links.Add(a.Rect);
				  linkURIs.Add(uri);
				}
			}
			catch {}
			
			for (int i = 0; i < links.Count; i++)
			{ XpsMarkup.Path l				= new XpsMarkup.Path();
			  l.NavigateUri					= linkURIs[i];
			  // The rectangle starts at the mapped Left, Top corner and is drawn with relative h
			  // and v moves in XPS units.
			  l.AbbreviatedData				= "F1 M " + 
												XpsMarkup.StringHelper.MakeString(TransformPoint(links[i].Left, links[i].Top)) + 
												" h " + XpsMarkup.StringHelper.MakeString(ToXps(links[i].Width)) + 
												" v " + XpsMarkup.StringHelper.MakeString(ToXps(links[i].Height)) +
												" h " + XpsMarkup.StringHelper.MakeString(-ToXps(links[i].Width)) +
												" z";
			  // A fully transparent fill keeps the area clickable without painting anything.
			  l.Fill						= new XpsMarkup.SolidColorBrush(WebAlvetor.FlashEngine.Argb.FromArgb(0,0,0,0));
			  AddElement(l);
			}
		}

		/// <summary>
		/// Works on a copy; WPF gives Rect.Empty when the two rectangles do not overlap.
		/// </summary>
		private System.Windows.Rect Intersect(System.Windows.Rect theOuter, System.Windows.Rect theInner)
		{	System.Windows.Rect result	= new System.Windows.Rect(theOuter.TopLeft, theOuter.Size);
			result.Intersect(theInner);
			return result;
		}
		
		/// <summary>
		/// Measures Y down from the top of the bleed box, in XPS units.
		/// </summary>
		private double FlipY(double theYValue)
		{ return bleedBox.Height - theYValue; }

		/// <summary>
		/// 96 XPS units per inch against 72 PDF points, so 612 points become 816.
		/// </summary>
		private double ToXps(double theValue)
		{   // Convert from Pdf to Xps units
			return theValue * 96.0 / 72.0;
		}
		

		/// <summary>
		/// Row-vector convention: x' = x*m11 + y*m21 + tx and y' = x*m12 + y*m22 + ty.
		/// </summary>
		private System.Windows.Point TransformPoint(double theX, double theY)
		{ return new System.Windows.Point(xpsMatrix.m11 * theX + xpsMatrix.m21 * theY + xpsMatrix.tx,
										  xpsMatrix.m12 * theX + xpsMatrix.m22 * theY + xpsMatrix.ty);
		}
		
		private System.Windows.Point TransformPoint(double theX, double theY, XpsMarkup.Matrix theMatrix)
		{
		  return new System.Windows.Point(theMatrix.m11 * theX + theMatrix.m21 * theY + theMatrix.tx,
										  theMatrix.m12 * theX + theMatrix.m22 * theY + theMatrix.ty);
		}

		/// <summary>
		/// Priority order: innermost transparency group, then the current clip canvas, then direct
		/// output to the page XML.
		/// </summary>
		private void AddElement(XpsMarkup.Element theElement)
		{
			if (groups.Count > 0)
			{ 
				groups.Peek().Add(theElement); 
			}
			else if (PageOrGroupGraphicsStack.Clip != null)
		      { PageOrGroupGraphicsStack.Clip.Elements.Add(theElement); }
		      else
			{ theElement.Add(resources, pageWriter.XmlWriter); }
		}

		/// <summary>
		/// Skips any open groups and uses only the page-level stack's clip, so a popped group lands
		/// on the page itself.
		/// </summary>
		private void AddElementToPage(XpsMarkup.Element theElement)
		{
			if (graphicsStack.Clip != null)
			{ graphicsStack.Clip.Elements.Add(theElement); }
			else
			{ theElement.Add(resources, pageWriter.XmlWriter); }
		}

		/// <summary>
		/// The object matrix is followed by the page mapping. A null input gives null, and MapPoint
		/// then passes points through unchanged.
		/// </summary>
		private XpsMarkup.Matrix ToXpsMatrix(XTransform theMatrix)
		{	if (theMatrix != null)
			{ XpsMarkup.Matrix mat		= new XpsMarkup.Matrix(theMatrix.Elements);
			  mat.Multiply(xpsMatrix);
			  return mat;
			}
			return null;
		}
		
		/// <summary>
		/// Glyph Y runs downward, so the text matrix is prefixed with a Y flip, and a rotation in
		/// radians is prefixed for vertical text before the page mapping is appended.
		/// </summary>
		private XpsMarkup.Matrix TextMatrix(XTransform t, double theRotation)
		{
			XpsMarkup.Matrix toReturn;
			if (t == null)
			{ 
				toReturn = new XpsMarkup.Matrix(1.0, 0.0, 0.0, -1.0, 0.0, 0.0); 
			}
			else
			{ 
				toReturn = new XpsMarkup.Matrix(t.Elements);
				toReturn.PreScale(1.0, -1.0);
			}
			if (theRotation != 0.0)
			{ toReturn.PreRotate((Math.PI / 180.0) * theRotation); }
			toReturn.Multiply(xpsMatrix);
			return toReturn;
		}

		/// <summary>
		/// Builds per-character widths from the substitute font's width table plus char or word
		/// spacing in thousandths, divided by 10. Within each run that ends at a non-zero advance,
		/// they are scaled so the run's sum matches the original widths. Example: originals 50 and
		/// 50 with table widths 40 and 40 give a scale of 100/80 = 1.25. Any character outside the
		/// table aborts the whole adjustment.
		/// </summary>
		private static void AdjustSubstituteWidths(XpsMarkup.Glyphs glyphs, Exporters.Font theFont, Exporters.TextObject theTextObject)
		{
			int[] widths = theFont.SubstituteWidths;
			if (widths == null)
				return;
			if (glyphs.UnicodeString.Length != glyphs.Widths.Length) return;		// Happens if text contains \0, ignore those
			int max = (int)(glyphs.UnicodeString.Length);
			if (max <= 0)
				return;
			// Spacing is divided by the text matrix's first element to turn it into text-space
			// thousandths; values beyond ±10 trigger the checks below.
			double charSpacing		= (theTextObject.CharSpacing / theTextObject.Matrix.Elements[0] * 1000.0);
			double wordSpacing		= (theTextObject.WordSpacing / theTextObject.Matrix.Elements[0] * 1000.0);
			if (charSpacing > 10.0 || charSpacing < -10.0)
			{ string text			= glyphs.UnicodeString;					// Because all chars in a run get given the same width,
			  for (int i = 0; i < text.Length; i++)							// true char spacing can only be applied if all the chars 
			  { if (text[i] != ' ')											// are ' ' or ' ' isn't present
			    { return; }
			  }
			}
			if (wordSpacing > 10.0 || wordSpacing < -10.0)
			{ string text			= glyphs.UnicodeString;					// Ditto for true word spacing
			  for (int i = 0; i < text.Length; i++)
			  { if (text[i] == ' ')
			    { return; }
			  }
			}

			double[] pdfWidths	= new double[max];								// Calculate equivalent test widths first
			int adv				= glyphs.Advances == null ? 0 : glyphs.Advances.Length;
			for (int i = 0; i < max; i++)
			{ char charValue		= glyphs.UnicodeString[i];
			  double temp			= (charValue < widths.Length) ? widths[(int)charValue] : -1.0;
			  if (temp < 0.0) { return; }									// Char not in the widths array
			  temp					+= (charValue == ' ') ? wordSpacing : charSpacing;
			  pdfWidths[i]			= (double)temp / 10.0; }

			// Match pdf and equivalent widths in groups broken up by 0 advances
			double pdfSum			= 0.0;
			double testSum			= 0.0;
			int groupStart			= 0;
			// The extra pass at i == max closes the final run; a run whose table sum is 0.01 or
			// less is left unchanged.
			for (int i = 0; i < max + 1; i++)
			{ double cur			= i < adv ? glyphs.Advances[i] : 0.0;
			  if ((cur > 0.01 || cur < -0.01 || i == max)
					&& testSum > 0.01)					// Skip blanks
			  { double scale		= pdfSum / testSum;
			    for (int j = groupStart; j < i - 1; j++) { glyphs.Widths[j] = scale * pdfWidths[j]; }	// -1 to take care of the fact that our strings may end in 0 char
			    pdfSum				= 0.0;
			    testSum				= 0.0;
			    groupStart			= i;
			  }
			  if (i < max)
			  { pdfSum				+= glyphs.Widths[i];
			    testSum				+= pdfWidths[i];
			  }
			}
		}
		
		private void ApplyOpacity(XpsMarkup.Element theElement, double theAlpha, int theMaskTag, bool isShape)
		{ XpsTransparency maskValue	= null;
		  if (theMaskTag >= 0 && softMasks.TryGetValue(theMaskTag, out maskValue))
		  { theElement.OpacityMask	= maskValue.SoftMask(isShape); }
		  else if (theAlpha != 1.0)
		  { theElement.Opacity		= theAlpha; }
		}
		
		private void ApplyStroke(Exporters.StrokeInfo theStroke, XpsMarkup.Path thePath)
		{
			XpsMarkup.Matrix lt		= new XpsMarkup.Matrix(theStroke.LineMatrix.Elements);
			lt.Multiply(pageMatrix);
			// The line width is scaled by the square root of the absolute determinant. Example: a
			// uniform scale of 2 gives determinant 4 and factor 2, so a 1-point line becomes 2.667
			// XPS units.
			double fScale			= System.Math.Sqrt(Math.Abs(lt.m11 * lt.m22 - lt.m12 * lt.m21)); // Matrix determinant
			thePath.StrokeThickness	= ToXps(theStroke.LineWidth * fScale);
			thePath.StrokeMiterLimit	= theStroke.MiterLimit;
			thePath.StrokeStartLineCap	= ConvertLineCap(theStroke.LineCap);
			thePath.StrokeEndLineCap	= ConvertLineCap(theStroke.LineCap);
			thePath.StrokeLineJoin		= ConvertLineJoin(theStroke.LineJoin);

			if (theStroke.DashArray.Length != 0)
			{ int lengthDash		= theStroke.DashArray.Length;
			  // Dash lengths become multiples of the line width. An odd count gets one extra slot
			  // filled with the first entry, so [3] at width 1 becomes [3,3].
			  thePath.StrokeDashArray	= new double[lengthDash + lengthDash % 2];
			  for (int i = 0; i < lengthDash; i++)
			  { double value		= theStroke.DashArray[i];
			    thePath.StrokeDashArray[i]	= (theStroke.LineWidth != 0 ? (value / theStroke.LineWidth) : value); 
			  }
			  if (lengthDash < thePath.StrokeDashArray.Length)
			  { thePath.StrokeDashArray[lengthDash]	= thePath.StrokeDashArray[0]; }
			  double offset			= theStroke.DashPhase / theStroke.LineWidth;
			  // With a zero line width the phase division gives infinity or NaN, and the offset
			  // falls back to 0.
			  thePath.StrokeDashOffset	= (double.IsInfinity(offset) || double.IsNaN(offset)) ? 0.0 : offset;
			  thePath.StrokeDashCap		= ConvertLineCap(theStroke.LineCap);
			}
			else if (thePath.StrokeThickness < 0.1)
			{ thePath.StrokeDashArray	= new double[] { 1.0, 0.0 };
			  thePath.StrokeDashOffset	= -2.0; }
		}
		
		/// <summary>
		/// Any cap value without a mapping throws rather than choosing a default.
		/// </summary>
		private XpsMarkup.Path.ELineCap ConvertLineCap(Exporters.PathObject.LineCapType theLineCap)
		{
			switch(theLineCap)
			{
				case Exporters.PathObject.LineCapType.Butt:
					return XpsMarkup.Path.ELineCap.Flat;

				case Exporters.PathObject.LineCapType.Round:
					return XpsMarkup.Path.ELineCap.Round;

				case Exporters.PathObject.LineCapType.Square:
					return XpsMarkup.Path.ELineCap.Square;

				default:
					throw new InvalidOperationException("Unknown line cap type!");
			}
		}

		private XpsMarkup.Path.ELineJoin ConvertLineJoin(Exporters.PathObject.LineJoinType theLineJoin)
		{
			switch(theLineJoin)
			{
				case Exporters.PathObject.LineJoinType.Bevel:
					return XpsMarkup.Path.ELineJoin.Bevel;

				case Exporters.PathObject.LineJoinType.Miter:
					return XpsMarkup.Path.ELineJoin.Miter;

				case Exporters.PathObject.LineJoinType.Round:
					return XpsMarkup.Path.ELineJoin.Round;

				default:
					throw new InvalidOperationException("Unknown line join type!");
			}
		}

		/// <summary>
		/// Produces XPS abbreviated geometry for a clip. A closed subpath whose line points take at
		/// most two distinct formatted values is rewritten as an open segment. Example: M A L B L A
		/// z becomes M A L B. Comparing strings means that points which round to the same text
		/// count as equal.
		/// </summary>
		private string ClipToData(Exporters.ClipRegion theClip, XpsMarkup.Matrix theMatrix)
		{
			int length					= theClip.Points.Length;
			if (length <= 0)
			{ return string.Empty; }
			string[] points				= new string[length];
			Drawing2D.PathPointType[] types	= new Drawing2D.PathPointType[length];
			bool[] closed				= new bool[length];
			for (int i = 0; i < theClip.Points.Length; i++)
			{ System.Windows.Point pt	= MapPoint((double)theClip.Points[i].X, (double)theClip.Points[i].Y, theMatrix);
			  points[i]					= XpsMarkup.StringHelper.MakeString(pt);
			  // The low seven bits carry the point type and the Closed flag marks the end of a
			  // subpath.
			  types[i]					= (Drawing2D.PathPointType)((byte)theClip.PointTypes[i] & 0x7F);
			  closed[i]					= (theClip.PointTypes[i] & Exporters.ClipRegion.PointType.Closed) != 0;
			}
			int first					= 0;
			string firstPoint			= null;
			string secondPoint			= null;
			bool onLine					= true;
			for (int i = 0; i < length; i++)
			{   if (types[i] == Drawing2D.PathPointType.Start)
			    { first					= 1;
				  firstPoint			= points[i];
				  secondPoint			= null;
				  onLine				= true;			// Start of a new subpath
				}
			    else if (types[i] == Drawing2D.PathPointType.Line)
				{ if (onLine == true)
				  { first				++;
				    if (points[i] != firstPoint)
				    { if (secondPoint == null)
				      { secondPoint	= points[i]; }
				      if (points[i] != secondPoint)	// Stay "onLine"
				      { onLine		= false; }
				    }
				  }
				}
				else if (types[i] == Drawing2D.PathPointType.Bezier)
				{ onLine				= false;
				    // Skips the two further Bézier points; the closed flag is then read from the
				    // last of the three.
				    i					+= 2;
				}
				if (onLine == true && closed[i] == true && firstPoint != null)
				{ for (int c = 0; c < first; c++)
				  { points[i - c]		= null; }
				  points[i - first + 1]	= firstPoint; 
				  points[i]				= secondPoint != null ? secondPoint : firstPoint;
				  closed[i]				= false;
				}
			}
			
			System.Text.StringBuilder result	= new System.Text.StringBuilder();
			// F1 selects the nonzero fill rule; without it XPS uses even-odd.
			if (theClip.EvenOdd == false)
			{ result.Append("F1"); }
            for (int i = 0; i < length; i++)
			{ if (points[i] != null)
				{   if (types[i] == Drawing2D.PathPointType.Start)
					{ if (result.Length > 0) { result.Append(' '); }
				      result.Append("M ").Append(points[i]);
					}
						else if (types[i] == Drawing2D.PathPointType.Line)
					{ result.Append("L ").Append(points[i]); }
						else if (types[i] == Drawing2D.PathPointType.Bezier)
					{ result.Append("B ").Append(points[i]).Append(' ').Append(points[i + 1]).Append(' ').Append(points[i + 2]);
					i += 2; }
					if (closed[i] == true)
					{ result.Append(" z"); }
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Mismatched flag and vertex counts give an empty string, which means no geometry. Bit
		/// 0x80 closes a subpath, but "z" is written only after at least two segment points since
		/// the last start or close. So M L z stays open, while M L L z is closed; a Bézier counts
		/// as two.
		/// </summary>
		private string TessellationToData(Exporters.PathTessellation tessellation, XpsMarkup.Matrix theMatrix)
		{
			int tesFlagsCount = tessellation.Flags.Length;
			int tesVerticesCount = tessellation.Vertices.Length;
			if (tesFlagsCount != tesVerticesCount)
				return string.Empty;
			var result = new System.Text.StringBuilder();
			if (tessellation.EvenOdd == false)
				result.Append("F1");

			int wasLine = 0;
			for (int i = 0; i < tesVerticesCount; i++)
			{
				Drawing2D.PathPointType pointType = (Drawing2D.PathPointType)((byte)tessellation.Flags[i] & 0x7F);
				if (pointType == Drawing2D.PathPointType.Start)
				{
					System.Windows.Point pt = MapPoint((double)tessellation.Vertices[i].X, (double)tessellation.Vertices[i].Y, theMatrix);
					if (result.Length > 0) { result.Append(' '); }
					result.Append("M ").Append(XpsMarkup.StringHelper.MakeString(pt));
					wasLine = 0;
				}
				else if (pointType == Drawing2D.PathPointType.Line)
				{
					System.Windows.Point pt = MapPoint((double)tessellation.Vertices[i].X, (double)tessellation.Vertices[i].Y, theMatrix);
					result.Append("L ").Append(XpsMarkup.StringHelper.MakeString(pt));
					wasLine++;
				}
				else if (pointType == Drawing2D.PathPointType.Bezier)
				{
					System.Windows.Point pt0 = MapPoint((double)tessellation.Vertices[i].X, (double)tessellation.Vertices[i].Y, theMatrix);
					System.Windows.Point pt1 = MapPoint((double)tessellation.Vertices[i + 1].X, (double)tessellation.Vertices[i + 1].Y, theMatrix);
					System.Windows.Point pt2 = MapPoint((double)tessellation.Vertices[i + 2].X, (double)tessellation.Vertices[i + 2].Y, theMatrix);
					result.Append("B ").Append(XpsMarkup.StringHelper.MakeString(pt0)).Append(' ').Append(XpsMarkup.StringHelper.MakeString(pt1)).Append(' ').Append(XpsMarkup.StringHelper.MakeString(pt2));
					i += 2;
					wasLine += 2;
				}
				if ((tessellation.Flags[i] & 0x80) != 0)
				{
					if (wasLine > 1)
					{
						result.Append(" z");
					}
					wasLine = 0;
				}
			}
			return result.ToString();
		}		
		
		private System.Windows.Point MapPoint(double x, double y, XpsMarkup.Matrix theMatrix)
		{
			if (theMatrix != null)
			{
				return TransformPoint(x, y, theMatrix);
			}
			return new System.Windows.Point(x, y);
		}		

		/// <summary>
		/// A Null-type brush reuses the current stack fill or stroke, and a request for both
		/// purposes throws. A pattern is encoded flipped and wrapped in an image brush shared by
		/// name through the page dictionary. Any other brush type returns null, which leaves the
		/// fill or stroke unset.
		/// </summary>
		private XpsMarkup.Brush CreateBrush(Exporters.BrushInfo theBrush, BrushPurpose thePurpose)
		{
			if (theBrush.TypeOfBrush == Exporters.BrushInfo.BrushType.Null)
			{
				if (thePurpose == BrushPurpose.Fill)
				{ return PageOrGroupGraphicsStack.Fill; }
				else if (thePurpose == BrushPurpose.Stroke)
				{ return PageOrGroupGraphicsStack.Stroke; }
				throw new InvalidOperationException("Can't create dual purpose brush.");
			}
			else if (theBrush.TypeOfBrush == Exporters.BrushInfo.BrushType.Pattern && theBrush.Pattern != null)
			{
				double width				= theBrush.Pattern.Width;
				double height				= theBrush.Pattern.Height;
				theBrush.Pattern.Pixels.Flip= true; 
				AddPattern(theBrush.Pattern, false, false, 1.0);
				XpsMarkup.ImageBrush imgBrush;
				XpsMarkup.Element existing;
				if (pageDictionary.TryGetValue(theBrush.Pattern.Name, out existing) == false)
				{
					var vb						= new System.Windows.Rect(0, 0, width, height);
					// The viewbox is in pattern pixels; the viewport places the tile in XPS units
					// with Y flipped from the top of the bleed box.
					var vp						= new System.Windows.Rect(ToXps(theBrush.Pattern.Left), FlipY(ToXps(theBrush.Pattern.Top)), ToXps(width), ToXps(height));
					imgBrush					= new XpsMarkup.ImageBrush(theBrush.Pattern.Name, vb, vp);
					imgBrush.Key				= theBrush.Pattern.Name;
					pageDictionary.Add(resources, imgBrush);
				}
				else
				{ imgBrush						= existing as XpsMarkup.ImageBrush; }
				return imgBrush;
			}
			return null;
		}		
		
		/// <summary>
		/// Approximates a non-Normal blend mode with normal compositing by replacing the path's
		/// solid fill, or its stroke if there is no fill, with a computed colour, and returning the
		/// alpha to use. Normal mode, a null path or a non-solid brush return the blend alpha
		/// unchanged.
		/// </summary>
		private double ApplyBlend(XpsMarkup.Path thePath, Exporters.BlendInfo theBlend)
		{
			if (theBlend.BlendingMode == Exporters.BlendMode.Normal || thePath == null)
			{ return theBlend.Alpha; }

			XpsMarkup.SolidColorBrush brush	= (thePath.Fill ?? thePath.Stroke) as XpsMarkup.SolidColorBrush;
			if (brush == null)
			{ return theBlend.Alpha; }
			XpsMarkup.Color color				= brush.color;
			double alpha						= theBlend.Alpha;
			XpsMarkup.GetCmykToRgbPipeMethod getPipe	= GetColorPipe;
			double lum							= color.GetLuminosity(getPipe);
			double[] channels					= color.GetRgbChannels(getPipe);
			// Slot 0 is the scRGB alpha channel, fixed at 1.0; the returned alpha is applied
			// separately by the caller.
			double[] brushChannels				= new double[channels.Length + 1];
			brushChannels[0]					= 1.0;
			brushChannels[1]					= channels[0];
			brushChannels[2]					= channels[1];
			brushChannels[3]					= channels[2];
			switch (theBlend.BlendingMode)
			{	// Be careful about a = 0, 0.5 and 1
				// A blend mode will produce rgb = [0,0,0] when rgb = [0,0,0], only HardLight with S > 0.5, a > 0, has another value for [0,0,0]
				// A blend mode will similarly produce rgb = [1,1,1] when rgb = [1,1,1], only Darken with S < 1, a < 1, has another value
				case Exporters.BlendMode.Multiply:
				case Exporters.BlendMode.Darken:
					// Example: a mid grey of luminosity 0.5 with channels of 0.5 gives alpha 0.5
					// and channels 0, so black at half opacity darkens a white backdrop to 0.5,
					// which is what Multiply gives.
					alpha					= 1.0 - lum;				// a undefined in (0.0, 1.0)
					if (alpha > 0.0)
					{ int i					= 1;
					  foreach (var c in channels)
					  { var v				= alpha - (1.0 - c);		// S undefined in 0.0, 1.0
						brushChannels[i++]	= v <= 0.0 ? 0.0 : v / (2.0 * alpha); }
					}
					break;
				case Exporters.BlendMode.Screen:
				case Exporters.BlendMode.Lighten:
					// Example: channels of 0.5 with luminosity 0.5 give v = 1.0 and channels 1.0,
					// so white at half opacity over black gives 0.5, which is what Screen gives.
					alpha					= lum;						// S undefined in 1.0
					if (alpha > 0.0)
					{ int i					= 1;
					  foreach (var c in channels)
					  { var v				= alpha + c;				// S undefined in 0.0
						brushChannels[i++]	= v > 1.0 ? 1.0 : v / (2.0 * alpha); }
					}
					break;
				case Exporters.BlendMode.ColorBurn:
					// ColorBurn and ColorDodge first derive a helper colour per channel, split at
					// 0.5. Its luminosity becomes the alpha, and the resulting channels are
					// clamped into 0 to 1.
					double[] lighter		= new double[] { channels[0] <= 0.5 ? 1.0 : 1.0 / channels[0] - 1.0, channels[1] <= 0.5 ? 1.0 : 1.0 / channels[1] - 1.0, channels[2] <= 0.5 ? 1.0 : 1.0 / channels[2] - 1.0 };
					alpha					= Markup.Color.GetLuminosity(lighter);
					if (alpha > 0.0)
					{ int i					= 1;
					  foreach (var c in lighter)
					  { var v				= alpha - c;				// S undefined in 0.0, 1.0
						brushChannels[i]	= v / (2.0 * alpha);
						if (brushChannels[i] > 1.0) { brushChannels[i] = 1.0; } else if (brushChannels[i] < 0.0) { brushChannels[i] = 0.0;} 
						i++; }
					}
					break;
				case Exporters.BlendMode.ColorDodge:
					double[] darker		= new double[] { channels[0] >= 0.5 ? 1.0 : channels[0] / (1.0 - channels[0]), channels[1] >= 0.5 ? 1.0 : channels[1] / (1.0 - channels[1]), channels[2] >= 0.5 ? 1.0 : channels[2] / (1.0 - channels[2]) };
					alpha					= WebAlvetor.ABCpdf12.Internal.Xps.Markup.Color.GetLuminosity(darker);
					if (alpha > 0.0)
					{ int i					= 1;
					  foreach (var c in darker)
					  { var v				= alpha - c;				// S undefined in 0.0, 1.0
						brushChannels[i++]	= v <= 0.0 ? 1.0 : 1.0 - v / (2.0 * alpha); }
					}
					break;
				case Exporters.BlendMode.SoftLight:
					alpha					= 0.5;						// S undefined in (0.0, 1.0)
					break;
				case Exporters.BlendMode.HardLight:
					// HardLight uses the Multiply formula for dark colours and the Screen-like
					// formula for light ones, with alpha clamped into 0 to 1.
					if (lum <= 0.5)
					{ alpha					= Math.Max(0.0, Math.Min(1.0, 1.0 - 2.0 * lum));	// S undefined in 0.5, 1.0
					  if (alpha > 0.0)
					  { int i				= 1;
						foreach (var c in channels)
						{ var v				= alpha - (1.0 - c);	// S undefined in 0.0, 1.0
						  brushChannels[i++]= v <= 0.0 ? 0.0 : v / (2.0 * alpha); }
					  }
					}
					else
					{ alpha					= Math.Max(0.0, Math.Min(1.0, 1.0 - 2.0 * (1.0 - lum)));	// S undefined in (0.5, 1.0)
					  if (alpha > 0.0)
					  { int i				= 1;
						foreach (var c in channels)
						{ var v				= alpha - c;	// S undefined in (0.0, 1.0)
						  brushChannels[i++]= v <= 0.0 ? 1.0 : 1.0 - v / (2.0 * alpha); }
					  }
					}
					break;
				case Exporters.BlendMode.Difference:					// S undefined in 0.5
					alpha					= 0.5;
					break;
				case Exporters.BlendMode.Exclusion:
					alpha					= Math.Min(1.0, 2.0 * lum);	// S undefined in 1.0
					if (alpha > 0.0)
					{ int i					= 1;
					  foreach (var c in channels)
					  { var v				= alpha + c;				// S undefined in 0.0
						brushChannels[i++]	= v > 1.0 ? 1.0 : v / (2.0 * alpha); }
					}
					break;
				case Exporters.BlendMode.Overlay:
					alpha					= 0.5;						// S undefined in (0.0, 1.0)
					break;
				case Exporters.BlendMode.Hue:
					// The Hue, Saturation, Color and Luminosity cases keep the blend alpha and
					// only change the colour through SetSat and SetLum.
					var hueColor			= color.SetSat(getPipe, 0.0).SetLum(getPipe, 0.5);
					int j					= 1;
					foreach (var v in hueColor.GetRgbChannels(getPipe)) { brushChannels[j++] = v; }
					break;
				case Exporters.BlendMode.Saturation:
					var satColor			= color.SetSat(getPipe, color.GetSaturation(getPipe)).SetLum(getPipe, 0.5);
					int k					= 1;
					foreach (var v in satColor.GetRgbChannels(getPipe)) { brushChannels[k++] = v; }
					break;
				case Exporters.BlendMode.Color:							// alpha = 1.0, but never happens
					var colorColor			= color.SetLum(getPipe, 0.5);
					int l					= 1;
					foreach (var v in colorColor.GetRgbChannels(getPipe)) { brushChannels[l++] = v; }
					break;
				case Exporters.BlendMode.Luminosity:
					var luminosityColor		= color.SetLum(getPipe, lum);
					int m					= 1;
					foreach (var v in luminosityColor.GetRgbChannels(getPipe)) { brushChannels[m++] = v; }
					break;
				default:
					alpha					= 0.5;
					break;
			}
			brush							= new XpsMarkup.SolidColorBrush(XpsMarkup.Color.New(brushChannels, null, XpsMarkup.Color.TColorType.scRGB));
			if (thePath.Fill != null )
				thePath.Fill				= brush;
			else
				thePath.Stroke				= brush;
			return alpha;
		}
		
		/// <summary>
		/// The pattern image is encoded only the first time its name is seen. With useImage it is
		/// also drawn at once as an image path; the last argument reaches CreateImagePath as
		/// tileOffset.
		/// </summary>
		private void AddPattern(Exporters.PatternBitmap thePattern, bool usePattern, bool useImage, double thePatternAlpha)
		{
			if (resources.AddExistingResource(pageWriter, thePattern.Name) != true)						// Only add new ones once
			{	Objects.ColorSpaceType type			= thePattern.ColorSpaceType;
				XpsImageType xpsType;
				BitmapEncoder imgEncoder			= EncodeBitmap(thePattern.Pixels, thePattern.GetPaletteRGBA(), thePattern.Width, thePattern.Height, ref type, thePattern.Name, 96.0, usePattern, false, XpsProxies.BitmapProxy.IsLossless(thePattern), 100, out xpsType);
				resources.AddImage(pageWriter, thePattern.Name, xpsType, imgEncoder);
			}
			
			if (useImage == true)
			{	XpsMarkup.Element mask	= CreateImagePath(thePattern.Transform, (double)thePattern.Width, (double)thePattern.Height, thePattern.Name, 96.0, string.Empty, false, thePatternAlpha);
				AddElement(mask);
			}
		}
		
		private BitmapEncoder EncodeBitmap(Exporters.BitmapPixels theUnflippedBitmap, Exporters.PaletteRGBA thePalette, int theWidth, int theHeight, ref Objects.ColorSpaceType theColorType, string theImageName, double theResolution, bool isMask, bool isStencil, bool isLossless, int theQuality, out XpsImageType theImageType)
		{
			// The pixel buffer is read flipped when Flip is set, as CreateBrush sets it for
			// pattern tiles.
			bool colorHasAlpha								= (theUnflippedBitmap.HasAlpha);
			byte[] img;
			XpsProxies.ImageInputParam parameters										= new XpsProxies.ImageInputParam(
																							theWidth, 
																						    theHeight,
																						    theResolution,
																						    theColorType,
																						    colorHasAlpha,
																						    isLossless,
																						    thePalette,
																						    theUnflippedBitmap.Flip ?
																						    theUnflippedBitmap.FlippedBuffer :
																						    theUnflippedBitmap.Buffer,
																						    theUnflippedBitmap.Stride);
			BitmapSource bitmap													= InternalWindows.WindowsMediaProxyFactory.NewBitmapSource(in parameters);
			// A stencil becomes an alpha-only mask built from luminosity, after which it is
			// treated as RGB with alpha for encoder selection.
			if (isStencil)
			{ System.Windows.Media.PixelFormat stencilFormat;
			  int stencilStride;
			  img											= XpsTransparency.CreateLuminosityToAlphaBitmapData(bitmap, out stencilFormat, out stencilStride);
			  bitmap										= BitmapSource.Create(theWidth, theHeight, theResolution, theResolution, stencilFormat, null, img, stencilStride);
			  theColorType									= Objects.ColorSpaceType.DeviceRGB;
			  colorHasAlpha									= true;
			}
			// isMask is what reaches CreateEncoder's first parameter, so masks are always encoded
			// as PNG, while isLossless here only goes into ImageInputParam.
			BitmapEncoder imgEncoder						= CreateEncoder(isMask, bitmap.Palette, theQuality, theColorType, colorHasAlpha, out theImageType);
			imgEncoder.Frames.Add(BitmapFrame.Create(bitmap));
			return imgEncoder;
		}
		
		/// <summary>
		/// The path is the image rectangle in pixel units, enlarged by tileOffset; the brush
		/// viewport is enlarged by twice tileOffset. For a normal image the path carries
		/// RenderTransform and the brush is shared by name. For a mask the corners are
		/// pre-transformed and a private brush takes the transform.
		/// </summary>
		private XpsMarkup.Path CreateImagePath(XTransform imgMatrix, double imgWidth, double imgHeight, string imgName, double imgResolution, string colorProfile, bool isMask, double tileOffset)
		{
			double ctmWidth			= imgWidth;
			double ctmHeight		= imgHeight;
			XpsMarkup.Path img			= new XpsMarkup.Path();
			XpsMarkup.Matrix xform		= ToXpsMatrix(imgMatrix);

			System.Windows.Point topLeft		= new System.Windows.Point(0.0, 0.0);
			System.Windows.Point topRight		= new System.Windows.Point(ctmWidth + tileOffset, 0.0);
			System.Windows.Point bottomLeft		= new System.Windows.Point(0.0, ctmHeight + tileOffset);
			System.Windows.Point bottomRight	= new System.Windows.Point(ctmWidth + tileOffset, ctmHeight + tileOffset);
			if (isMask && xform != null)
			{ topLeft				= TransformPoint(topLeft.X, topLeft.Y, xform);
			  topRight				= TransformPoint(topRight.X, topRight.Y, xform);
			  bottomLeft			= TransformPoint(bottomLeft.X, bottomLeft.Y, xform);
			  bottomRight			= TransformPoint(bottomRight.X, bottomRight.Y, xform);
			}
			img.AbbreviatedData		= "M " + XpsMarkup.StringHelper.MakeString(topLeft) +
									  "L " + XpsMarkup.StringHelper.MakeString(topRight) +
									  "L " + XpsMarkup.StringHelper.MakeString(bottomRight) +
									  "L " + XpsMarkup.StringHelper.MakeString(bottomLeft) + " z";

			XpsMarkup.Element existing;
			// A reused dictionary brush keeps its original ColorProfile; only a newly created
			// brush receives colorProfile.
			if (isMask || pageDictionary.TryGetValue(imgName, out existing) == false)
			{
				var imgRect = new System.Windows.Rect(0, 0, ctmWidth, ctmHeight);
				var tileRect = new System.Windows.Rect(0, 0, ctmWidth + tileOffset + tileOffset, ctmHeight + tileOffset + tileOffset);
				XpsMarkup.ImageBrush imageBrush = new XpsMarkup.ImageBrush(imgName, 
												 imgRect,
												 tileRect);

				if (colorProfile.Length > 0)
				{ imageBrush.ColorProfile = colorProfile; }
				if (isMask == false)
				{ imageBrush.Key						= imgName;
					pageDictionary.Add(resources, imageBrush);
				}
				existing = imageBrush;
			}
			img.Fill = (XpsMarkup.Brush)existing;
			
			if (isMask != true)
			{ img.RenderTransform		= xform; }
			else if ((img.Fill is XpsMarkup.SolidColorBrush) == false)
			{ img.Fill.Transform		= xform; }
			return img;
		}

		/// <summary>
		/// The first test is passed the mask flag by EncodeBitmap and gives PNG; a palette gives
		/// TIFF. RGB or grey gives JPEG without alpha below quality 100, PNG at 100, and PNG with
		/// alpha unless xpsText is set. Everything else falls through to Windows Media Photo.
		/// </summary>
		private BitmapEncoder CreateEncoder(bool isLossless, BitmapPalette palette, int quality, Objects.ColorSpaceType colorSpaceType, bool hasAlpha, out XpsImageType imageType)
		{
			if (isLossless)
			{	imageType					= XpsImageType.PngImageType;
				return new PngBitmapEncoder();
			}
			else if (palette != null)														// Grayscale with palette is no good
			{	imageType					= XpsImageType.TiffImageType;
				return new TiffBitmapEncoder();
			}
			else if (colorSpaceType == Objects.ColorSpaceType.DeviceRGB || 					// Auto-palettizing converts some color to index
				     colorSpaceType == Objects.ColorSpaceType.DeviceGray)					// as will Stencil which has FF, 0 colorspace
			{ if (hasAlpha == false && quality < 100)
			  { JpegBitmapEncoder jpgEncoder	= new JpegBitmapEncoder();
				jpgEncoder.QualityLevel		= quality;
				imageType					= XpsImageType.JpegImageType;
				return jpgEncoder; }
			  else if (quality >= 100)
			  { imageType				= XpsImageType.PngImageType;
			    return new PngBitmapEncoder(); }
			  else if (xpsText == false)
			  { imageType				= XpsImageType.PngImageType;
			    return new PngBitmapEncoder(); }
			}
			WmpBitmapEncoder wmpEncoder		= new WmpBitmapEncoder();
			if (quality >= 100)
			{ wmpEncoder.Lossless			= true; }
			else
			{ wmpEncoder.QualityLevel = (byte)(255 - (quality * 254 + 49) / 100); }	// Shrink from 0-100 into 0-254
			imageType						= XpsImageType.WdpImageType;
			return wmpEncoder;
		}
			
		private XpsMarkup.Color ConvertColor(Exporters.Color theColor)
		{
			XpsMarkup.Color toReturn;
			var colorProxy											= XpsProxies.BitmapProxy.ConvertIfNeeded( true, theColor.ColorSpace, false);
			// An Indexed space is rewritten to DeviceRGB on the colour's own ColorSpace object, so
			// the caller's colour is changed.
			if (colorProxy == ABCpdf12.Objects.ColorSpaceType.Indexed)
			{ theColor.ColorSpace.ColorSpaceType				= ABCpdf12.Objects.ColorSpaceType.DeviceRGB;
				colorProxy											= theColor.ColorSpace.ColorSpaceType;
			}
			if (colorProxy == ABCpdf12.Objects.ColorSpaceType.DeviceCMYK)
			{ toReturn												= ConvertIccColor(theColor, XpsMarkup.Color.TColorType.CMYK);
				toReturn.Key										= toReturn.GenerateKey();
			}
			else if (colorProxy == ABCpdf12.Objects.ColorSpaceType.DeviceRGB)
			{ double[] rgb											= theColor.Components;
				int i;
				double[] use										= new double[rgb.Length + 1];
				i													= 0;
				// RGB and grey components are scaled to 0 to 255, with alpha first; a grey value
				// is copied to all three channels.
				use[i++]											= theColor.Transparency.Alpha * 255.0;
				foreach (double v in rgb)
				{ use[i++]											= v * 255.0; }
				toReturn											= XpsMarkup.Color.New(use);
			}
			else if (colorProxy == ABCpdf12.Objects.ColorSpaceType.DeviceGray)
			{ double[] rgb											= theColor.Components;
				double[] use										= new double[4];
				use[0]												= theColor.Transparency.Alpha * 255.0;
				use[1]												= rgb[0] * 255.0;
				use[2]												= use[1];
				use[3]												= use[1];	
				toReturn											= XpsMarkup.Color.New(use);
			}
			else if (colorProxy == ABCpdf12.Objects.ColorSpaceType.ICCBased)
			{ toReturn												= ConvertIccColor(theColor, XpsMarkup.Color.TColorType.NChannel);
				toReturn.Key										= toReturn.GenerateKey();
			}
			else{ throw new InvalidOperationException("Unable to handle color type:" + colorProxy.ToString()); }
			return toReturn;
		}
		
		/// <summary>
		/// Registers the profile as a colour context for the page. Alpha stays in the 0 to 1 range,
		/// and the components are padded with zeros to at least three. A colour space without a
		/// profile throws.
		/// </summary>
		private XpsMarkup.Color ConvertIccColor(Exporters.Color theColor, XpsMarkup.Color.TColorType theType)
		{
			using (Exporters.IccProfile prof = theColor.ColorSpace.GetIccProfile())
			{ if (prof == null)
			  { throw new InvalidOperationException("Color space without ICC Based Color Profile:" + theColor.ColorSpace.ColorSpaceType.ToString()); }
			  resources.AddColorContext(pageWriter, prof.Name, prof.Stream);
			  double[] src			= theColor.Components;
			  int max				= (src.Length > 3 ? src.Length : 3);
			  double[] use			= new double[max + 1];
			  use[0]				= theColor.Transparency.Alpha;
			  for (int i = 1; i <= max; i++)
			  { if (i - 1 < src.Length)
				{ use[i]				= src[i - 1]; }
				else { use[i] = 0.0;	// Quality issues on display if array index out of range
				}
			  }

			  return XpsMarkup.Color.New(use, prof.Name, theType);
			}
		}
		
		/// <summary>
		/// Assigns a new empty NIndirectObject to the page before disposing it.
		/// </summary>
		private void ReleasePage(Objects.Page thePage)
		{	if (thePage != null)
			{ thePage.mIndirectObject = new NIndirectObject();
			  thePage.Dispose();
			}
		}

		#endregion
		
		#region Nested classes
		
		/// <summary>
		/// Writes four numbers as one space-separated attribute, such as "0 0 720 960".
		/// </summary>
		private void WriteRect(System.Xml.XmlWriter theWriter, string theName, System.Windows.Rect theRect)
		{
			theWriter.WriteAttributeString(theName, string.Format("{0} {1} {2} {3}",
														XpsMarkup.StringHelper.MakeString(theRect.X),
														XpsMarkup.StringHelper.MakeString(theRect.Y),
														XpsMarkup.StringHelper.MakeString(theRect.Width),
														XpsMarkup.StringHelper.MakeString(theRect.Height)));
		}
			
		/// <summary>
		/// Builds the CMYK-to-RGB pipe lazily from the current page and caches it until EndPage or
		/// Dispose deletes the map. If the map cannot be created, or no page exists yet, an empty
		/// pipe is returned and nothing is cached.
		/// </summary>
		private NColorPipe GetColorPipe()
		{
			if (colorPipe.IsNull == false)
			{ return colorPipe; }
			if (colorPipeMap.IsNull == true && page != null)
			{ colorPipeMap			= NColorPipeMap.New();
			  if (colorPipeMap.IsNull == true)
			  { return new NColorPipe(); }
			  string srl	= Operations.RecolorOperation.EncodePipeParameters(null, null, null, null, 1, 0);
			  colorPipe			= page.GetColorPipe(colorPipeMap, srl, GraphicsState.DefaultDeviceCmyk, GraphicsState.DefaultDeviceRgb);
			}
			return colorPipe;
		}

		#endregion

		#region Protected fields

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Exporters.ExporterFlags		renderingFlags;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool						disposed;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private NColorPipeMap colorPipeMap;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private NColorPipe					colorPipe;

		#endregion

		#region Public properties

		public Package ThePackage
		{ get { return package; }
		}

		public Uri PackageUri
		{ get { return packageUri; }
		}

		public XpsDocument Document
		{ get { return document; }
		}
		
		public XpsDocumentResources Resources
		{ get { return resources; }
		}
		
		public IXpsFixedDocumentSequenceWriter DocumentSequenceWriter
		{ get { return sequenceWriter; }
		}

		public IXpsFixedDocumentWriter FixedDocumentWriter
		{ get { return documentWriter; }
		}

		public IXpsFixedPageWriter FixedPageWriter
		{ get { return pageWriter; }
		}

		/// <summary>
		/// Most drawing-state calls go through this, so they follow the innermost open transparency
		/// group.
		/// </summary>
		public XpsGraphicsStack PageOrGroupGraphicsStack
		{ get { if (groups.Count > 0) { return groups.Peek().GraphicsStack; } return graphicsStack; }
		}

		/// <summary>
		/// Always the page-level stack, whatever groups are open.
		/// </summary>
		public XpsGraphicsStack GraphicsStack
		{ get { return graphicsStack; }
		}
		
		public XpsPageResourceDictionary PageDictionary
		{ get { return pageDictionary; }
		}
		
		public bool Landscape 
		{	get { return landscape; }
		}

		// Page sizes and boxes can be useful for anyone else wishing to use a page as input.
		public System.Windows.Rect BleedBox
		{ get { return bleedBox; } }
		public System.Windows.Rect PageBox
		{ get { return pageBox; } }
		public System.Windows.Rect ContentBox
		{ get { return contentBox; } }
		/// <summary>
		/// Unlike the other boxes, this one is in PDF units.
		/// </summary>
		public XRect PdfContent
		{ get { return pdfContent; } }

		#endregion
	}
}
