using System;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// A bitmap based image.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A bitmap based image.")]
	public class PixMap: StreamObject, IEquatable<PixMap>
	{
		// used by object soup
		internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects)
		{}

		/// <summary>
		/// PixMap constructor.
		/// </summary>
		/// <param name="soup">ObjectSoup to create this PixMap on.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("PixMap constructor.")]
		public PixMap(ObjectSoup? soup): base("PixMap")
		{
			// Without a soup the PixMap stays detached. Many operations below then throw until it
			// is added to one.
			soup?.Add(this);
		}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		/// <param name="soup">ObjectSoup to create this PixMap on.</param>
		/// <param name="image">XImage to create this PixMap from.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("PixMap static constructor.")]
		public static PixMap FromXImage(ObjectSoup soup, XImage image)
		{
			// Transparency is kept only when the image was read with PreserveTransparency set.
			int objID = soup.Doc.AddImageObj(image, image.mReadOptions != null && image.mReadOptions.PreserveTransparency, false, true);
			// Null if the added object is not a PixMap.
			return soup.Doc.ObjectSoup[objID] as PixMap;
		}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		/// <param name="soup">ObjectSoup to create this PixMap on.</param>
		/// <param name="colorspace">The ColorSpaceType of the new PixMap.</param>
		/// <param name="bitsPerComponent">The number of bits per color component of the new PixMap.</param>
		/// <param name="width">The width of the new PixMap.</param>
		/// <param name="height">The height of the new PixMap.</param>
		/// <param name="data">The bytes that make up the PixMap.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("PixMap static constructor.")]
		internal static PixMap FromData(ObjectSoup soup, ColorSpaceType colorspace, int bitsPerComponent, int width, int height, byte[] data)
		{
			// The properties are set after construction, so the soup already owns the object when
			// its dictionary is written.
			PixMap rtn = new PixMap(soup) { ColorSpaceType = colorspace, BitsPerComponent = bitsPerComponent};
			rtn.SetData(data);
			rtn.Width = width;
			rtn.Height = height;
			return rtn;
		}

		NPixMap ObjNPixMap()
		{
			// A new native wrapper is made on every call. Callers pair each use with KeepAlive so
			// this object outlives the native call.
			return new NPixMap(mStreamObj);
		}

		/// <summary>
		/// Test whether the two PixMaps are the same.
		/// </summary>
		/// <param name="other">PixMap object to compare.</param>
		/// <returns>Returns a bool.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two PixMaps are the same.")]
		public bool Equals(PixMap? other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// The width of the image in pixels.
		/// </summary>
		/// <remarks>
		/// If you change the size of the image without resampling or recompressing it, then
		/// the displayed image will probably appear rather over, or under, sampled.
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The width of the image in pixels.")]
		public int Width
		{
			get { return XUtils.KeepAlive(this, ObjNPixMap().Width); }
			set { Atom.SetItem(Atom, "Width", new NumAtom(value)); }
		}

		/// <summary>
		/// The height of the image in pixels.
		/// </summary>
		/// <remarks>
		/// If you change the size of the image without resampling or recompressing it, then
		/// the displayed image will probably appear rather over, or under, sampled.
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The height of the image in pixels.")]
		public int Height
		{
			get { return XUtils.KeepAlive(this, ObjNPixMap().Height); }
			set { Atom.SetItem(Atom, "Height", new NumAtom(value)); }
		}

		/// <summary>
		/// The number of color components for each pixel.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of color components for each pixel.")]
		public int Components
		{
			get { return XUtils.KeepAlive(this, ObjNPixMap().Components); }
		}

		/// <summary>
		/// The number of bits per color component.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of bits per color component.")]
		public int BitsPerComponent
		{
			get { return XUtils.KeepAlive(this, ObjNPixMap().BitsPerComponent); }
			set { Atom.SetItem(Atom, "BitsPerComponent", new NumAtom(value)); }
		}

		/// <summary>
		/// The type of color space for this image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type of color space for this image.")]
		public ColorSpaceType ColorSpaceType
		{
			get { return (ColorSpaceType) XUtils.KeepAlive(this, ObjNPixMap().ColorSpaceType); }
			// The color space name is written under the ColorSpace key.
			set { Atom.SetItem(Atom, "ColorSpace", Atom.FromString(ColorSpace.GetColorSpaceString(value))); }
		}

		/// <summary>
		/// The ColorSpace for this image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The ColorSpace for this image.")]
		public ColorSpace? ColorSpace
		{
			get { return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, ObjNPixMap().ColorSpaceID)] as ColorSpace; }
			set 
			{
				// Assigning the current space is a no-op. This also skips the soup check for that
				// case.
				if (object.Equals(value, this.ColorSpace))
					return;
				if (mObjects == null)
					throw PDFException.Create("the PixMap needs to be in the object soup");
				int objID;
				// A value not yet in the soup is added first, so the image refers to a stored
				// object.
				if (mObjects.Contains(value!))
					objID = value!.ID;
				else
					objID = mObjects.Add(value!);
				// The check runs after a possible Add. A rejected value therefore still ends up in
				// the soup.
				if (value!.Components != Components)
					throw PDFException.Create("A pix-map cannot use a color-space with a different number of components.");
				ObjNPixMap().SetColorSpaceID(objID);
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Whether corrupt data should automatically be fixed.
		/// </summary>
		/// <remarks>
		/// If ABCpdf is having difficulty opening a document, then
		/// setting this value to false may allow the document to
		/// be opened by turning off error corrections. Note that
		/// with this flag off, crashes are more likely while processing
		/// the data.
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether corrupt data should automatically be fixed.")]
		public bool AutoFix
		{
			get { return XUtils.KeepAlive(this, ObjNPixMap().AutoFix); }
			set { ObjNPixMap().SetAutoFix(value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether this image is a one bit image mask.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether this image is a one bit image mask.")]
		public bool ImageMask
		{
			get { return XUtils.KeepAlive(this, ObjNPixMap().ImageMask); }
			set 
			{
				// Already in the requested state, so nothing is changed.
				if (ImageMask == value)
					return;

				if (value)
				{
					// Stencil masks cannot be nested, and they must be exactly 1 bit per
					// component.
					if (Mask != null)
						throw PDFException.Create("An image mask cannot be part of another mask.");
					if (BitsPerComponent != 1)
						throw PDFException.Create("An image with more than one bit per component cannot be an image mask.");
					// A stencil mask carries no color space entry, so it is removed. Turning the
					// flag off restores DeviceRGB, not any earlier space.
					Atom.RemoveItem(Atom, "ColorSpace");
					Atom.SetItem(Atom, "ImageMask", new BoolAtom(true));
				}
				else
				{
					Atom.RemoveItem(Atom, "ImageMask");
					Atom.SetItem(Atom, "ColorSpace", new NameAtom("DeviceRGB"));
				}
			}
		}

		/// <summary>
		/// Any one bit image mask associated with this image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Any one bit image mask associated with this image.")]
		public PixMap? Mask
		{
			get { return ResolveObj(Atom.GetItem(Atom, "Mask")) as PixMap; }
			set { SetIndirectObject("Mask", value); }
		}

		/// <summary>
		/// Any soft image mask associated with this image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Any soft image mask associated with this image.")]
		public PixMap? SMask
		{
			get { return ResolveObj(Atom.GetItem(Atom, "SMask")) as PixMap; }
			set { SetIndirectObject("SMask", value); }
		}

		/// <summary>
		/// Any matte associated with this soft mask.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Any matte associated with this soft mask.")]
		public ArrayAtom? Matte
		{
			get { return Resolve(Atom.GetItem(Atom, "Matte")) as ArrayAtom; }
			set { Atom.SetItem(Atom, "Matte", value); }
		}

		// set the alpha
		/// <summary>
		/// Sets a constant alpha value (0-255) for this image.
		/// </summary>
		/// <param name="alpha">The constant alpha value (0-255).</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha)
		{
			ObjNPixMap().SetAlpha(alpha);
			GC.KeepAlive(this);
		}

		// set the chromakey
		/// <summary>
		/// Sets a chromakey transparent color for this image.
		/// </summary>
		/// <param name="chromakey">A string containing chromakey values in the same range as the bits per component (e.g. "0255 0255 0255" for an 8 bit per component image).</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey)
		{
			ObjNPixMap().SetChromakey(chromakey);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image to grayscale.
		/// </summary>
		/// <remarks>
		/// Affects only RGB and Pattern based color spaces.
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Converts the image to grayscale.")]
		public void ToGrayscale()
		{
			ObjNPixMap().ToGrayscale();
			GC.KeepAlive(this);
		}

		// check for grayscale
		internal bool IsGrayscale(double tolerance)
		{
			return XUtils.KeepAlive(this, ObjNPixMap().RgbIsReallyGrayscale(tolerance));
		}

		// check for black and white
		internal bool IsBlackAndWhite(double tolerance)
		{
			return XUtils.KeepAlive(this, ObjNPixMap().GrayscaleOrRgbIsReallyBlackAndWhite(tolerance));
		}

		/// <summary>
		/// Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.
		/// </summary>
		/// <param name="width">The width in pixels to resize the image to.</param>
		/// <param name="height">The height in pixels to resize the image to.</param>
		/// <returns>Returns true if the decompression succeeded.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
		internal bool Decompress(int width, int height)
		{
			return XUtils.KeepAlive(this, ObjNPixMap().Decompress(Doc.mDoc, width, height));
		}

		/// <summary>
		/// Converts the image from indexed color to component color.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Converts the image from indexed color to component color.")]
		public void Realize()
		{
			if (mObjects == null)
				throw PDFException.Create("the PixMap needs to be in the object soup");
			ObjNPixMap().Realize(Doc.mDoc); 
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		/// <param name="newSpace">The ColorSpace to convert to (must be Rgb, CMYK or Gray based).</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace)
		{
			if (mObjects == null)
				throw PDFException.Create("the PixMap needs to be in the object soup");
			ObjectUtils.Recolor(ObjNPixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		/// <param name="newSpace">The ColorSpace to convert to (must be Rgb, CMYK or Gray based).</param>
		/// <param name="intent">The type of rendering to use for the conversion.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace, RenderingIntent intent)
		{
			if (mObjects == null)
				throw PDFException.Create("the PixMap needs to be in the object soup");
			ObjectUtils.Recolor(ObjNPixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int)intent, false);
			GC.KeepAlive(this);
		}

		internal void ReduceColors(string inInfo, int inNumColors, bool inDither)
		{
			ObjNPixMap().ReduceColors(mObjects.Doc.mDoc, inInfo, inNumColors, inDither);
			GC.KeepAlive(this);
		}

		internal void Reorder(int[] inSrcChannels, int[] inDstChannels)
		{
			if (inSrcChannels.Length == inDstChannels.Length)
			{
				bool allequal = true;
				for (int c = 0; c < inSrcChannels.Length; c++)
				{
					// Stops at the first mismatch. Identical channel maps return early without
					// touching the data.
					allequal = (inSrcChannels[c] == inDstChannels[c]);
					if (!allequal)
						break;
				}
				if (allequal)
					return;
			}

			ObjNPixMap().Reorder(mObjects.Doc.mDoc, inSrcChannels, inDstChannels);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the content of the object as a Bitmap.
		/// </summary>
		/// <returns>Returns a Bitmap.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the content of the object as a Bitmap.")]
		public Bitmap GetBitmap()
		{
			if (mObjects == null)
				throw PDFException.Create("the PixMap needs to be in the object soup");
			Bitmap rtn = ObjectUtils.GetBitmap(ObjNPixMap(), mObjects.mSoup, mObjects.Doc.mDoc);
			GC.KeepAlive(this);
			return rtn;
		}

		/// <summary>
		/// Set the content of the object as a Bitmap.
		/// </summary>
		/// <param name="bitmap">A Bitmap.</param>
		/// <param name="transparent">Whether to use any transparency from the Bitmap.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Set the content of the object as a Bitmap.")]
		public void SetBitmap(Bitmap bitmap, bool transparent)
		{
			// The alpha plane becomes a separate soft-mask object, which needs a soup to live in.
			if (mObjects == null && transparent)
				throw PDFException.Create("To set transparency the PixMap need to be in an ObjectSoup.");
			byte[] data = ImageUtils.GetRGBAData(bitmap);
			int rgbSize = bitmap.Width * bitmap.Height;
			// The buffer holds a 16-byte header, then RGB (3 bytes per pixel), then alpha (1 byte
			// per pixel). For a 10x10 bitmap, RGB is bytes 16..315 and alpha is bytes 316..415.
			SetData(data, 16, rgbSize * 3);
			Width = bitmap.Width;
			Height = bitmap.Height;
			BitsPerComponent = 8;
			ColorSpaceType = ColorSpaceType.DeviceRGB;
			
			if (transparent)
			{

				// The alpha bytes become an 8-bit gray soft mask of the same size.
				PixMap smask = new PixMap(mObjects);
				smask.SetData(data, 16 + rgbSize * 3, rgbSize);
				smask.Width = bitmap.Width;
				smask.Height = bitmap.Height;
				smask.BitsPerComponent = 8;
				smask.ColorSpaceType = ColorSpaceType.DeviceGray;

				SMask = smask;
			}
		}

		void ObjVectorize(bool decompress)
		{
			if (mObjects == null)
				throw PDFException.Create("the PixMap needs to be in the object soup");
			ObjNPixMap().Vectorize(Doc.mDoc, decompress); 
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Changes the number of bits per color component.
		/// </summary>
		/// <remarks>
		/// To just resize image, use Resize.
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Changes the number of bits per color component.")]
		public void Resample(int value)
		{
			if (mObjects == null)
				throw PDFException.Create("the PixMap needs to be in the object soup");
			ObjNPixMap().Resample(Doc.mDoc, value); 
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		/// <param name="width">New width in pixels.</param>
		/// <param name="height">New height in pixels.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Resizes the image.")]
		public void Resize(int width, int height)
		{
			Resize(width, height, Interpolation.Auto);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		/// <param name="width">New width in pixels.</param>
		/// <param name="height">New height in pixels.</param>
		/// <param name="interpolation">Interpolation rule when resizing</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Resizes the image.")]
		public void Resize(int width, int height, Interpolation interpolation)
		{
			if (mObjects == null)
				throw PDFException.Create("the PixMap needs to be in the object soup");
			ObjNPixMap().Resize(Doc.mDoc, width, height, (int)interpolation, false); 
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG compresses the image.
		/// </summary>
		/// <remarks>
		/// JPEG is a lossy format and should be used sparingly. The quality
		/// value can be from 0 to 100.
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("JPEG compresses the image.")]
		public void CompressJpeg(int quality)
		{
			ObjNPixMap().CompressJpeg(quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// CCITT compresses the image.
		/// </summary>
		/// <remarks>
		/// Requires and image with one component and one bit per
		/// pixel. After compressions, the filter can be changed to
		/// CCITTFax.
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("CCITT compresses the image.")]
		public void CompressCcitt()
		{
			ObjNPixMap().CompressCcitt();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG 2000 compresses the image.
		/// </summary>
		/// <remarks>
		/// JPEG 2000 is a lossy format and should be used sparingly.
		/// The quality value can be from 0 to 100, where 100 is lossless.
		/// **Only available when Pdf2Jpx is installed. Visit Dynamic Downloads for more information.** 
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("JPEG 2000 compresses the image.")]
		public void CompressJpx(int quality)
		{
			ObjNPixMap().CompressJpx(quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JBIG2 compresses the image.
		/// </summary>
		/// <remarks>
		/// Requires and image with one component and one bit per
		/// pixel. After compressions, the filter can be changed to
		/// JBIG2Decode.
		/// **Analysis and potential inclusion of lossy methods requires that the AddOn Pdf2Jbig2 is in use. Visit Dynamic Downloads for more information.**
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("JBIG2 compresses the image.")]
		public void CompressJbig2()
		{
			ObjNPixMap().CompressJbig2();
			GC.KeepAlive(this);
		}

		// rotate clockwise by 90 degree increments
		/// <summary>
		/// Rotates the image clockwise.
		/// </summary>
		/// <param name="degrees">The angle to rotate the image by.</param>
		public void Rotate(int degrees)
		{
			// Normalizes the angle into 0..359. For example, -90 becomes 270 and 450 becomes 90.
			// Anything that is not a multiple of 90 throws.
			degrees = degrees < 0 ? degrees % 360 + 360 : degrees % 360;
			switch (degrees)
			{
				case 0:
					break;
				case 90:
					ObjNPixMap().Rotate90(Doc.mDoc);
					break;
				case 180:
					// A 180-degree turn is done as a horizontal flip plus a vertical flip.
					ObjNPixMap().FlipX(Doc.mDoc);
					ObjNPixMap().FlipY(Doc.mDoc);
					break;
				case 270:
					ObjNPixMap().Rotate270(Doc.mDoc);
					break;
				default:
					throw new ArgumentOutOfRangeException("degrees");
			}

			// Masks are turned the same way so they stay aligned with the image pixels.
			if (SMask != null)
				SMask.Rotate(degrees);

			if (Mask != null)
				Mask.Rotate(degrees);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Flips the image.
		/// </summary>
		/// <param name="horizontal">Flips the image horizontally.</param>
		/// <param name="vertical">Flips the image vertically.</param>
		public void Flip(bool horizontal, bool vertical)
		{
			if (horizontal)
				ObjNPixMap().FlipX(Doc.mDoc);
			if (vertical)
				ObjNPixMap().FlipY(Doc.mDoc);

			// Masks are flipped along with the image to keep them aligned.
			if (SMask != null)
				SMask.Flip(horizontal, vertical);

			if (Mask != null)
				Mask.Flip(horizontal, vertical);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Saves the PixMap to an image file.
		/// </summary>
		/// <remarks>
		/// The saving mechanism is dependent on  the file extension of the file name.
		/// </remarks>
		/// <param name="path">The path of the file to load.</param>
		public void Save(string path)
		{
			SaveInternal(null, path);
		}

		/// <summary>
		/// Saves the PixMap to a stream.
		/// </summary>
		/// <remarks>
		/// The saving mechanism is dependent on the file extension specified in the name.
		/// </remarks>
		/// <param name="stream">The stream to load from.</param>
		/// <param name="name">Filename including extension (no path).</param>
		public void Save(Stream stream, string name)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			SaveInternal(stream, name);
		}

		internal void SaveInternal(Stream? stream, string path)
		{
			Doc doc = Doc;

			// Save renders through a temporary page, so the Doc state it changes is recorded here
			// and restored in finally.
			string oldrect = doc.Rect.String;
			int oldpage = doc.Page;
			double oldxdpi = doc.Rendering.DotsPerInchX;
			double oldydpi = doc.Rendering.DotsPerInchY;
			XRendering.ColorSpaceType oldspace = doc.Rendering.ColorSpace;
			int oldbits = doc.Rendering.BitsPerChannel;

			int pageID = doc.AddPage();
			try
			{
				doc.Page = pageID;
				// At 72 dpi one point is one pixel, so a rect of Width by Height points renders at
				// the image's native pixel size.
				doc.Rect.SetRect(0, 0, Width, Height);
				doc.AddXObject(this);
				doc.Rendering.DotsPerInch = 72.0;

				// set rendering space 
				ColorSpaceType clrSpaceType = ColorSpaceType;
				// ICC-based images render in their alternate space. This throws if the color space
				// or profile is missing.
				if (clrSpaceType == ColorSpaceType.ICCBased)
					clrSpaceType = ColorSpace!.IccProfile!.AlternateColorSpaceType;
				switch (clrSpaceType)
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
					// Any other space, including indexed and Lab-less cases, renders as RGB.
					default:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Rgb;
						break;
				}

				// set bits per channel
				doc.Rendering.BitsPerChannel = BitsPerComponent;

				// save directly using Doc.Rendering
				doc.Rendering.SaveInternal(path, stream != null, stream, true);
			}
			catch (Exception firstex)
			{
				// the rendering image api (e.g. stb_image) may not support the format
				// so backoff to use a Bitmap. This is not optimal because it forces
				// the PixMap into 24 bit RGB.
				try
				{
					// This fallback forces 24-bit RGB output. The format is chosen from the file
					// extension.
					using (Bitmap savebmp = GetBitmap())
					{
						ImageFormat? format = ImageUtils.GetImageFormat(path);
						if (stream == null)
							savebmp.Save(path, format);
						else
							savebmp.Save(stream, format!);
					}
				}
				catch (Exception secondex)
				{
					// If both paths fail, both errors are reported together.
					throw new AggregateException("Error saving image to file.", new Exception[]{firstex, secondex});
				}
			}
			finally
			{
				// Runs on success and on failure, so the temporary page never stays in the
				// document.
				doc.Delete(pageID);
				doc.Rect.String = oldrect;
				doc.Page = oldpage;
				doc.Rendering.DotsPerInchX = oldxdpi;
				doc.Rendering.DotsPerInchY = oldydpi;
				doc.Rendering.ColorSpace = oldspace;
				doc.Rendering.BitsPerChannel = oldbits;
			}
		}

		internal new static PixMap?[] MakeArray(int[] inIDs, ObjectSoup? inObjects)
		{
			return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
		}
	}
}
