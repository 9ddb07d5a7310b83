using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects{
	/// <summary>
	/// A Pages node within the document.
	/// </summary>
	[Category("Component"), Description("A Pages node within the document.")]
	public class Pages : IndirectObject, IEquatable<Pages>
	{
		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Test whether the two Pages are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Pages are the same.")]
		public bool Equals(Pages other)
		{
			return base.Equals((IndirectObject)other);
		}

		/// <summary>
		/// The parent of this node.
		/// </summary>
		[Category("Settings"), Description("The parent of this node.")]
		public Pages Parent
		{
			get
			{
				// A detached node has no soup to look its parent up in, so it reports no parent.
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages;
				return null;
			}
		}
		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
		[Category("Settings"), Description("The number of visible pages under this node.")]
		public int Count
		{
			get {
				return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Count, 0));
			}
		}

		/// <summary>
		/// Performs a fast lookup to identify a particular Page from this node tree
		/// </summary>
		[Category("Settings"), Description("Performs a fast lookup to identify a particular Page from this node tree")]
		public Page GetPage(int pageNumber)
		{
			// Resolves the page number through the document's info lookup rather than walking the
			// tree. If the ID does not resolve to a Page, the result is null.
			int objectID = Doc.GetInfoInt(ID, am.bkj(1512975092) + pageNumber.ToString());
			return Doc.ObjectSoup[objectID] as Page;
		}

		/// <summary>
		/// Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.
		/// </summary>
		[Category("Settings"), Description("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")]
		public Page[] GetPageArray()
		{
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}

		/// <summary>
		/// Gets all the Page objects under this node and descendents of this node.
		/// </summary>
		[Category("Settings"), Description("Gets all the Page objects under this node and descendents of this node.")]
		public Page[] GetPageArrayAll()
		{
			return GetDescendantPageList().ToArray();
		}

		internal List<Page> GetDescendantPageList()
		{
			List<Page> pageList = new List<Page>();
			List<int> foundIDList = new List<int>();
			FindKidPages(pageList, foundIDList);
			return pageList;
		}

		/// <summary>
		/// Collects Page leaves depth-first in kid order. foundIDList holds every Pages node
		/// already visited, so a tree that loops back on itself stops instead of recursing forever.
		/// </summary>
		void FindKidPages(List<Page> pageList, List<int> foundIDList)
		{
			if (mObjects == null)
				return;
				
			int selfID = ID;
        
			// Look for cyclical references and break out if there are any.
			if (foundIDList.LastIndexOf(selfID) >= 0)
				return;

			foundIDList.Add(selfID);

			int[] kidIDs = GetKidIDArray();
			if (kidIDs == null)
				return;
			
			for (int i = 0; i < kidIDs.Length; i++)
			{
				// A kid that names this node directly is skipped. Kids that are neither Page nor
				// Pages, or that cannot be resolved, are ignored.
				if (kidIDs[i] != selfID)
				{
					IndirectObject obj = mObjects[kidIDs[i]];
					if (obj is Page)
					{
						pageList.Add((Page)obj);
					}
					else if (obj is Pages)
					{
						((Pages)obj).FindKidPages(pageList, foundIDList);
					}
				}
			}
		}

		/// <summary>
		/// The kid IDs come back as one string and are parsed into ints. KeepAlive holds this
		/// wrapper until the native read is done.
		/// </summary>
		internal int[] GetKidIDArray()
		{
			var _strID = mIndirectObject.get_PropString(ObjectMethod.Pages, default(int));
			GC.KeepAlive(this);
			return Utilities.StringToIntArray(_strID);
		}

		internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Pages>(inIDs, inObjects);
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		[Category("Settings"), Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			foreach (Page page in GetDescendantPageList())
			{
				int[] changedPixMapIDs;
				page.Recolor(newSpace, convertAnnotations, false, out changedPixMapIDs);
			}
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		[Category("Settings"), Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			var changedPixMapIDs = new List<int>();
			foreach (Page page in GetDescendantPageList())
			{
				int[] pixMapIDs;
				// Passing true asks each page to report the PixMap IDs it changed; the Recolor
				// overload above passes false and discards the result.
				page.Recolor(newSpace, convertAnnotations, true, out pixMapIDs);
				if (pixMapIDs != null)
					changedPixMapIDs.AddRange(pixMapIDs);
			}
			// Pages can share images, so the per-page ID lists are merged, sorted and stripped of
			// adjacent duplicates so each PixMap is reported once. With 0 or 1 IDs the list is
			// already unique and is used as is.
			int[] changedPixMapArray = changedPixMapIDs.ToArray();
			changedPixMapIDs.Clear();
			if (changedPixMapArray.Length > 1)
			{
				Array.Sort<int>(changedPixMapArray);
				var lastID = changedPixMapArray[0];
				changedPixMapIDs.Add(lastID);
				for (var i = 1; i < changedPixMapArray.Length; ++i)
				{
					if (changedPixMapArray[i] != lastID)
					{
						lastID = changedPixMapArray[i];
						changedPixMapIDs.Add(lastID);
					}
				}
				changedPixMapArray = changedPixMapIDs.ToArray();
				changedPixMapIDs.Clear();
			}
			recoloredPixMaps = PixMap.MakeArray(changedPixMapArray, mObjects);
		}
	}
}

namespace WebAlvetor.ABCpdf13.Objects{
	/// <summary>
	/// A bitmap based image.
	/// </summary>
	[Category("Component"), Description("A bitmap based image.")]
	public class PixMap : StreamObject, IEquatable<PixMap>
	{
		internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		
		
		/// <summary>
		/// PixMap constructor.
		/// </summary>
		[Category("Settings"), Description("PixMap constructor.")]
		public PixMap(ObjectSoup soup) : base(am.bkj(1512975040))
		{
			if (soup != null)
				soup.Add(this);
		}
		
		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		[Category("Settings"), Description("PixMap static constructor.")]
		public static PixMap FromXImage(ObjectSoup soup, XImage image)
		{
			// The image is added to the document that owns the soup, and transparency is kept only
			// when the image's read options ask for it.
			var objectID = soup.Doc.AddImageObj(image, image.mReadOptions != null && image.mReadOptions.PreserveTransparency, false, true);
			return (soup.Doc.ObjectSoup[objectID] as PixMap);
		}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		[Category("Settings"), Description("PixMap static constructor.")]
		internal static PixMap FromData(ObjectSoup soup, ColorSpaceType colorspace, int bitsPerComponent, int width, int height, byte[] data)
		{
			// The color space and depth are set first, then the data, then the dimensions.
			var returnValue = new PixMap(soup)
			{
				ColorSpaceType = colorspace,
				BitsPerComponent = bitsPerComponent
			};
			returnValue.SetData(data);
			returnValue.Width = width;
			returnValue.Height = height;
			return returnValue;
		}
		
		/// <summary>
		/// Creates a new native wrapper on every access; callers hold this object alive with
		/// GC.KeepAlive until their native call returns.
		/// </summary>
		NPixMap NPixMap { get { return new NPixMap(mStreamObj); } }

		/// <summary>
		/// Test whether the two PixMaps are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two PixMaps are the same.")]
		public bool Equals(PixMap other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// The width of the image in pixels.
		/// </summary>
		[Category("Settings"), Description("The width of the image in pixels.")]
		public int Width
		{
			get
			{
				return XUtils.KeepAlive<int>(this, this.NPixMap.Width);
			}
			set
			{
				Atom.SetItem(Atom, am.bkj(1512975010), new NumAtom(value));
			}
		}

		/// <summary>
		/// The height of the image in pixels.
		/// </summary>
		[Category("Settings"), Description("The height of the image in pixels.")]
		public int Height
		{
			get
			{
				return XUtils.KeepAlive<int>(this, this.NPixMap.Height);
			}
			set
			{
				Atom.SetItem(Atom, am.bkj(1512975038), new NumAtom(value));
			}
		}

		/// <summary>
		/// The number of color components for each pixel.
		/// </summary>
		[Category("Settings"), Description("The number of color components for each pixel.")]
		public int Components
		{
			get
			{
				return XUtils.KeepAlive<int>(this, this.NPixMap.Components);
			}
		}

		/// <summary>
		/// The number of bits per color component.
		/// </summary>
		[Category("Settings"), Description("The number of bits per color component.")]
		public int BitsPerComponent
		{
			get
			{
				return XUtils.KeepAlive<int>(this, this.NPixMap.BitsPerComponent);
			}
			set
			{
				Atom.SetItem(Atom, am.bkj(1512974987), new NumAtom(value));
			}
		}

		/// <summary>
		/// The type of color space for this image.
		/// </summary>
		[Category("Settings"), Description("The type of color space for this image.")]
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				return (ColorSpaceType)XUtils.KeepAlive<int>(this, this.NPixMap.ColorSpaceType);
			}
			set
			{
				Atom.SetItem(Atom, am.bkj(1512977562), Atom.FromString(ColorSpace.GetColorSpaceString(value)));
			}
		}

		/// <summary>
		/// The ColorSpace for this image.
		/// </summary>
		[Category("Settings"), Description("The ColorSpace for this image.")]
		public ColorSpace ColorSpace
		{
			get
			{
				if (mObjects == null)
					return null;
				return mObjects[XUtils.KeepAlive<int>(this, this.NPixMap.ColorSpaceID)] as ColorSpace;
			}
			set
			{
				// Assigning the current color space is a no-op and does not require a soup.
				if (Object.Equals(value, this.ColorSpace))
					return;
				if (mObjects == null)
					throw PDFException.Create(am.bkj(1512974994));
				int objectID;
				// A color space not yet in the soup is added first so it has an ID to point at.
				// The component check comes after the add, so a mismatched space that throws is
				// still left in the soup.
				if (!mObjects.Contains(value))
					objectID = mObjects.Add(value);
				else
					objectID = value.ID;

				// The new space must describe the same number of channels as the existing pixel
				// data, because the samples are not converted here.
				if (value.Components != Components)
					throw PDFException.Create(am.bkj(1512974912));
				this.NPixMap.SetColorSpaceID(objectID);
				GC.KeepAlive(this);			
			}
		}

		/// <summary>
		/// Whether corrupt data should automatically be fixed.
		/// </summary>
		[Category("Settings"), Description("Whether corrupt data should automatically be fixed.")]
		public bool AutoFix
		{
			get
			{
				return XUtils.KeepAlive<bool>(this, this.NPixMap.AutoFix);
			}
			set
			{
				this.NPixMap.SetAutoFix(value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Whether this image is a one bit image mask.
		/// </summary>
		[Category("Settings"), Description("Whether this image is a one bit image mask.")]
		public bool ImageMask
		{
			get
			{
				return XUtils.KeepAlive<bool>(this, this.NPixMap.ImageMask);
			}
			set
			{
				if (ImageMask == value)
					return;
				// An image mask is 1-bit and has no color space of its own, so an existing Mask or
				// any depth other than 1 is rejected before the color-space entry is removed.
				if (value)
				{
					if (Mask != null)
						throw PDFException.Create(am.bkj(1512974853));
					if (BitsPerComponent != 1)
						throw PDFException.Create(am.bkj(1512975325));
					Atom.RemoveItem(Atom, am.bkj(1512977562));
					Atom.SetItem(Atom, am.bkj(1512975215), new BoolAtom(true));
				}
				else
				{
					// Turning the mask off removes the mask flag and restores a color-space entry,
					// so the image stays describable.
					Atom.RemoveItem(Atom, am.bkj(1512975215));
					Atom.SetItem(Atom, am.bkj(1512977562), new NameAtom(am.bkj(1512979277)));
				}
			}
		}

		/// <summary>
		/// Any one bit image mask associated with this image.
		/// </summary>
		[Category("Settings"), Description("Any one bit image mask associated with this image.")]
		public PixMap Mask
		{
			get
			{
				return ResolveObj(Atom.GetItem(Atom, am.bkj(1512975231))) as PixMap;
			}
			set
			{
				SetIndirectObject(am.bkj(1512975178), value);
			}
		}
		
		/// <summary>
		/// Any soft image mask associated with this image.
		/// </summary>
		[Category("Settings"), Description("Any soft image mask associated with this image.")]
		public PixMap SMask
		{
			get
			{
				return ResolveObj(Atom.GetItem(Atom, am.bkj(1512975174))) as PixMap;
			}
			set
			{
				SetIndirectObject(am.bkj(1512975186), value);
			}
		}

		/// <summary>
		/// Any matte associated with this soft mask.
		/// </summary>
		[Category("Settings"), Description("Any matte associated with this soft mask.")]
		public ArrayAtom Matte
		{
			get
			{
				return Resolve(Atom.GetItem(Atom, am.bkj(1512975151))) as ArrayAtom;
			}	
			set
			{
				Atom.SetItem(Atom, am.bkj(1512975151), value);
			}
		}

		/// <summary>
		/// Sets a constant alpha value (0-255) for this image.
		/// </summary>
		[Category("Settings"), Description("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha)
		{
			this.NPixMap.SetAlpha(alpha);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets a chromakey transparent color for this image.
		/// </summary>
		[Category("Settings"), Description("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey)
		{
			this.NPixMap.SetChromakey(chromakey);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Converts the image to grayscale.
		/// </summary>
		[Category("Settings"), Description("Converts the image to grayscale.")]
		public void ToGrayscale()
		{
			this.NPixMap.ToGrayscale();
			GC.KeepAlive(this);
		}
		
		internal bool IsGrayscale(double tolerance)
		{
			return XUtils.KeepAlive<bool>(this, this.NPixMap.RgbIsReallyGrayscale(tolerance));
		}

		internal bool IsBlackAndWhite(double tolerance)
		{
			return XUtils.KeepAlive<bool>(this, this.NPixMap.GrayscaleOrRgbIsReallyBlackAndWhite(tolerance));
		}

		/// <summary>
		/// Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.
		/// </summary>
		[Category("Settings"), Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
		internal bool Decompress(int width, int height)
		{
			return XUtils.KeepAlive<bool>(this, this.NPixMap.Decompress(this.Doc.mDoc, width, height));
		}
		
		/// <summary>
		/// Converts the image from indexed color to component color.
		/// </summary>
		[Category("Settings"), Description("Converts the image from indexed color to component color.")]
		public void Realize()
		{
			if (mObjects == null)
				throw PDFException.Create(am.bkj(1512974994));
			this.NPixMap.Realize(this.Doc.mDoc);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		[Category("Settings"), Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace)
		{
			Recolor(newSpace, null, false);
		}


		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		[Category("Settings"), Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace, RenderingIntent intent)
		{
			Recolor(newSpace, intent, false);
		}

		internal void Recolor(ColorSpace newSpace, RenderingIntent? intent, bool preserveK)
		{
			if (mObjects == null)
				throw PDFException.Create(am.bkj(1512974994));
			NPixMap nThis = NPixMap;
			// A missing rendering intent is passed to the native side as -1.
			ObjectUtils.Recolor(nThis, mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, intent.HasValue ? (int)intent.Value : -1, preserveK);
			GC.KeepAlive(this);
		}
		
		internal void ReduceColors(string inInfo, int inNumColors, bool inDither)
		{
			NPixMap.ReduceColors(mObjects.Doc.mDoc, inInfo, inNumColors, inDither);
			GC.KeepAlive(this);
		}
		
		internal void Reorder(int[] inSrcChannels, int[] inDstChannels)
		{
			// Identical source and destination channel lists would leave the data unchanged, so
			// the native reorder is skipped. Lists of different lengths always go through.
			if (inSrcChannels.Length == inDstChannels.Length)
			{
				bool allEqual = true;
				for (var i = 0; i < inSrcChannels.Length; ++i)
				{
					// allEqual is reassigned on every pass, and the break keeps a mismatch from
					// being overwritten by a later match.
					allEqual = inSrcChannels[i] == inDstChannels[i];
					if (!allEqual)
						break;
				}
				if (allEqual)
					return;
			}
			this.NPixMap.Reorder(mObjects.Doc.mDoc, inSrcChannels, inDstChannels);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the content of the object as a Bitmap.
		/// </summary>
		[Category("Settings"), Description("Gets the content of the object as a Bitmap.")]
		public System.Drawing.Bitmap GetBitmap()
		{
			if (mObjects == null)
				throw PDFException.Create(am.bkj(1512974994));
			NPixMap nThis = NPixMap;
			System.Drawing.Bitmap returnValue = ObjectUtils.GetBitmap(nThis, mObjects.mSoup, mObjects.Doc.mDoc);
			GC.KeepAlive(this);
			return returnValue;
		}

		/// <summary>
		/// Set the content of the object as a Bitmap.
		/// </summary>
		[Category("Settings"), Description("Set the content of the object as a Bitmap.")]
		public void SetBitmap(System.Drawing.Bitmap bitmap, bool transparent)
		{
			// A transparent bitmap needs a soup to hold the separate alpha PixMap, so this is
			// checked before any data is written.
			if (mObjects == null && transparent)
				throw PDFException.Create(am.bkj(1512975163));
			// The buffer is read as a 16-byte header, then width*height RGB triples, then
			// width*height alpha bytes. For a 10x10 bitmap the RGB data is 300 bytes from offset
			// 16 and the alpha is 100 bytes from offset 316.
			var data = ImageUtils.GetRGBAData(bitmap);
			var pixels = bitmap.Width * bitmap.Height;
			SetData(data, 16, pixels*3);
			Width = bitmap.Width;
			Height = bitmap.Height;
			BitsPerComponent = 8;
			ColorSpaceType = ColorSpaceType.DeviceRGB;
			if (transparent)
			{
				// Alpha becomes an 8-bit DeviceGray soft mask of the same size, attached through
				// SMask.
				var alphaMap = new PixMap(mObjects);
				alphaMap.SetData(data, 16 + (pixels*3), pixels);
				alphaMap.Width = bitmap.Width;
				alphaMap.Height = bitmap.Height;
				alphaMap.BitsPerComponent = 8;
				alphaMap.ColorSpaceType = ColorSpaceType.DeviceGray;
				SMask = alphaMap;
			}
		}

		void Vectorize(bool smooth)
		{
			if (mObjects == null)
				throw PDFException.Create(am.bkj(1512974994));
			this.NPixMap.Vectorize(this.Doc.mDoc, smooth);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Changes the number of bits per color component.
		/// </summary>
		[Category("Settings"), Description("Changes the number of bits per color component.")]
		public void Resample(int value)
		{
			if (mObjects == null)
				throw PDFException.Create(am.bkj(1512974994));
			this.NPixMap.Resample(this.Doc.mDoc, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[Category("Settings"), Description("Resizes the image.")]
		public void Resize(int width, int height)
		{
			Resize(width, height, Interpolation.Auto, false);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[Category("Settings"), Description("Resizes the image.")]
		public void Resize(int width, int height, Interpolation interpolation)
		{
			Resize(width, height, interpolation, false);
		}

		internal void Resize(int width, int height, Interpolation interpolation, bool allowDepthChange)
		{
			if (mObjects == null)
				throw PDFException.Create(am.bkj(1512974994));
			this.NPixMap.Resize(this.Doc.mDoc, width, height, (int)interpolation, allowDepthChange);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG compresses the image.
		/// </summary>
		[Category("Settings"), Description("JPEG compresses the image.")]
		public void CompressJpeg(int quality)
		{
			this.NPixMap.CompressJpeg(quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// CCITT compresses the image.
		/// </summary>
		[Category("Settings"), Description("CCITT compresses the image.")]
		public void CompressCcitt()
		{
			this.NPixMap.CompressCcitt();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG 2000 compresses the image.
		/// </summary>
		[Category("Settings"), Description("JPEG 2000 compresses the image.")]
		public void CompressJpx(int quality)
		{
			this.NPixMap.CompressJpx(quality);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// JBIG2 compresses the image.
		/// </summary>
		[Category("Settings"), Description("JBIG2 compresses the image.")]
		public void CompressJbig2()
		{
			this.NPixMap.CompressJbig2();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Rotates the PixMap by the specified number of degrees (must be 0, 90, 180 or 270).
		/// </summary>
		public void Rotate(int degrees)
		{
			// Normalizes any angle, including negative ones, into 0..359: -90 becomes 270 and 450
			// becomes 90. Angles that are not multiples of 90 fall through to the exception.
			degrees = ((degrees % 360) + 360) % 360;
			switch (degrees)
			{
				case 0: break;
				case 90: NPixMap.Rotate90(Doc.mDoc); break;
				// A half turn is the same as flipping both axes. Flip already carries the masks
				// along, so at 180 the mask calls below are skipped.
				case 180: Flip(true, true); return;
				case 270: NPixMap.Rotate270(Doc.mDoc); break;
				default: throw new ArgumentOutOfRangeException(am.bkj(1513032362));				
			}
			// Masks are rotated with the same normalized angle so they stay aligned with the base
			// image's pixels.
			if (SMask != null)
				SMask.Rotate(degrees);
			if (Mask != null)
				Mask.Rotate(degrees);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Flips the PixMap horizontally, vertically or both.
		/// </summary>
		public void Flip(bool horizontal, bool vertical)
		{
			if (horizontal)
				NPixMap.FlipX(Doc.mDoc);
			if (vertical)
				NPixMap.FlipY(Doc.mDoc);
			if (SMask != null)
				SMask.Flip(horizontal, vertical);
			if (Mask != null)
				Mask.Flip(horizontal, vertical);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Saves the PixMap as an image file.
		/// </summary>
		public void Save(string path)
		{
			SaveInternal(null, path);
		}

		/// <summary>
		/// Saves the PixMap to a stream as an image file.
		/// </summary>
		public void Save(System.IO.Stream stream, string name)
		{
			if (stream == null)
				throw new System.ArgumentNullException(am.bkj(1513032353));
			SaveInternal(stream, name);
		}
		
		/// <summary>
		/// Runs the PixMap through the document renderer on a temporary page, falling back to
		/// System.Drawing if rendering throws. Every document setting it touches is captured first
		/// and restored in finally, so the caller's Rect, Page and Rendering state are unchanged
		/// whether the save succeeds, falls back or fails.
		/// </summary>
		internal void SaveInternal(System.IO.Stream stream, string path)
		{
			var doc = Doc;
			var origRect = doc.Rect.String;
			var origPage = doc.Page;
			var origDPIx = doc.Rendering.DotsPerInchX;
			var origDPIy = doc.Rendering.DotsPerInchY;
			var origCS = doc.Rendering.ColorSpace;
			var origBPC = doc.Rendering.BitsPerChannel;
			// The work page is added before the try so that finally can always delete it; if
			// AddPage itself throws, nothing has been changed yet and there is nothing to restore.
			var workPage = doc.AddPage();
			try
			{
				doc.Page = workPage;
				doc.Rect.SetRect(0, 0, Width, Height);
				doc.AddXObject(this);
				// At 72 dpi one pixel maps to one point, so a Width x Height rect renders at the
				// image's own pixel size, e.g. a 640x480 image yields a 640x480 file.
				doc.Rendering.DotsPerInch = 72;
				var cs = ColorSpaceType;
				// An ICC-based image is rendered in the space of its profile's alternate, so the
				// output keeps the image's channel count; anything not matched below, such as
				// indexed or separation, renders as RGB.
				if (cs == ColorSpaceType.ICCBased)
					cs = ColorSpace.IccProfile.AlternateColorSpaceType;
				switch (cs)
				{
					case ColorSpaceType.DeviceGray:
					case ColorSpaceType.CalGray:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Gray;
						break;
					case ColorSpaceType.Lab:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Lab;
						break;
					case ColorSpaceType.DeviceCMYK:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Cmyk;
						break;
					default:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Rgb;
						break;
				}
				doc.Rendering.BitsPerChannel = BitsPerComponent;
				doc.Rendering.SaveInternal(path, stream != null, stream, true);
			}
			catch (Exception ex1)
			{
				try
				{
					using (var bitmap = GetBitmap())
					{
						// The fallback picks the file format from the path, so a stream save
						// relies on the name passed to Save(stream, name) to choose the format.
						var format = ImageUtils.GetImageFormat(path);
						if (stream == null)
							bitmap.Save(path, format);
						else
							bitmap.Save(stream, format);
					}
				}
				catch (Exception ex2)
				{
					// If the fallback also throws, both exceptions are kept so the renderer's
					// failure is not hidden behind the bitmap failure; finally still runs
					// afterwards and restores the document.
					throw new AggregateException(am.bkj(1512974556), ex1, ex2);
				}
			}
			finally
			{
				doc.Delete(workPage);
				doc.Rect.String = origRect;
				doc.Page = origPage;
				doc.Rendering.DotsPerInchX = origDPIx;
				doc.Rendering.DotsPerInchY = origDPIy;
				doc.Rendering.ColorSpace = origCS;
				doc.Rendering.BitsPerChannel = origBPC;
			}
		}

		internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
		}
	}
}

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A polygon annotation.
	/// </summary>
	public class PolygonAnnotation : Annotation
	{
		private PolygonAnnotationElement _polygon;

		/// <summary>
		/// A constructor that creates a new AnnotPolygon.
		/// </summary>
		public PolygonAnnotation(Doc doc, double[] vertices, XColor borderColor, XColor fillColor) : base(doc, am.bkj(1513025404))
		{
			Polygon(new PolygonAnnotationElement(AnnotationElement.Object));
			PolygonElement.EntryVertices = vertices;
			// The annotation rect is the bounding box of the vertices, padded by 0.5 on each side.
			PolygonElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(Annotation.BoundVertices(vertices, 0.5)), this);
			PolygonElement.EntryC = borderColor.Components;
			PolygonElement.EntryIC = fillColor.Components;
		}

		internal PolygonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			Polygon(new PolygonAnnotationElement(this));
		}
		
		/// <summary>
		/// The polygon element of the annotation.
		/// </summary>
		public PolygonAnnotationElement PolygonElement {
			get {
				return _polygon;
			}
		}

		void Polygon(PolygonAnnotationElement inPolygon){
			_polygon = inPolygon;
		}
		
		/// <summary>
		/// Enables a cloudy border effect.
		/// </summary>
		public double CloudyEffect
		{
			set
			{
				// Values of zero or less leave any existing border effect as it is; a positive
				// value creates the effect entry if needed and sets its intensity.
				if (value > 0)
				{
					if (PolygonElement.EntryBE == null)
						PolygonElement.EntryBE = new BorderEffectElement(PolygonElement, CreationOptions.Default);
					PolygonElement.EntryBE.EntryS = am.bkj(1512994742);
					PolygonElement.EntryBE.EntryI = value;
				}
			}
		}
	}
}

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A polyline annotation.
	/// </summary>
	public class PolylineAnnotation : Annotation
	{
		private PolylineAnnotationElement _polyline;

		/// <summary>
		/// A constructor that creates a new AnnotPolyline.
		/// </summary>
		public PolylineAnnotation(Doc doc, double[] vertices, XColor borderColor) : base(doc, am.bkj(1513025348))
		{
			Polyline(new PolylineAnnotationElement(AnnotationElement.Object));
			PolylineElement.EntrySubtype = am.bkj(1513009956);
			PolylineElement.EntryVertices = vertices;
			PolylineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(Annotation.BoundVertices(vertices, 0.5)), this);
			PolylineElement.EntryC = borderColor.Components;
		}

		internal PolylineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			Polyline(new PolylineAnnotationElement(this));
		}

		/// <summary>
		/// The polyline element of the annotation.
		/// </summary>
		public PolylineAnnotationElement PolylineElement {
			get {
				return _polyline;
			}
		}

		void Polyline(PolylineAnnotationElement inPolyline){
			_polyline = inPolyline;
		}
	}
}

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A popup annotation.
	/// </summary>
	public class PopupAnnotation : Annotation
	{
		private PopUpAnnotationElement _popUp;
		
		/// <summary>
		/// A constructor that creates a new AnnotPopup.
		/// </summary>
		public PopupAnnotation(Doc doc, XRect rect, int parentID) : base(doc, am.bkj(1513025325))
		{
			PopUp(new PopUpAnnotationElement(AnnotationElement.Object));
			PopUpElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// A parentID of 0 leaves the popup with no parent annotation.
			PopUpElement.EntryParent = (parentID) != 0 ? new AnnotationElement(Soup[parentID]) : null;
			PopUpElement.EntryOpen = true;
		}

		internal PopupAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			PopUp(new PopUpAnnotationElement(this));
		}
		
		/// <summary>
		/// The popup element of the annotation.
		/// </summary>
		public PopUpAnnotationElement PopUpElement {
			get {
				return _popUp;
			}
		}

		void PopUp(PopUpAnnotationElement inPopUp){
			_popUp = inPopUp;
		}
	}
}
