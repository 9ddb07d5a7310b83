/*
 * Represents an image stream and forwards nearly every property and operation to a native pixmap
 * wrapper built from the stream object on each call. Operations that need the document or the
 * object collection throw when the image belongs to no collection. Mask, soft mask and matte
 * entries are read and written directly in the image's dictionary atom.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using am = WebAlvetor.ABCpdf14.Internal.Strings9;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf9.Atoms;

namespace WebAlvetor.ABCpdf9.Objects
{
	[Category("Component")]
	[Description("A bitmap based image.")]
	public class PixMap : StreamObject
	{
		internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// A new wrapper is made on every access, so this class caches no image state and each
		/// property reads current values.
		/// </summary>
		private NPixMap PixMapImpl()
		{
			return new NPixMap(mStreamObj);
		}

		[Category("Settings")]
		[Description("The width of the image in pixels.")]
		public int Width { get { return PixMapImpl().Width; } }

		[Category("Settings")]
		[Description("The height of the image in pixels.")]
		public int Height { get { return PixMapImpl().Height; } }

		[Category("Settings")]
		[Description("The number of color components for each pixel.")]
		public int Components { get { return PixMapImpl().Components; } }

		[Category("Settings")]
		[Description("The number of bits per color component.")]
		public int BitsPerComponent { get { return PixMapImpl().BitsPerComponent; } }

		[Category("Settings")]
		[Description("The type of color space for this image.")]
		public ColorSpaceType ColorSpaceType { get { return (ColorSpaceType)PixMapImpl().ColorSpaceType; } }

		[Category("Settings")]
		[Description("The ColorSpace for this image.")]
		public ColorSpace ColorSpace
		{
			get 
			{
				// Null when there is no collection; otherwise the native color space ID is
				// resolved and cast, giving null if it is not a ColorSpace.
				if(mObjects != null)
					return mObjects[PixMapImpl().ColorSpaceID] as ColorSpace;
				return null;
			}
			set 
			{
				// Assigning the color space already in use returns at once.
				if(object.Equals(value, this.ColorSpace))
					return;
				if(mObjects == null)
					throw PDFException.Create(am.Tight_error);
				int ID;
				// The color space is added to the collection if absent, so the ID handed to the
				// native side exists.
				if(!mObjects.Contains(value))
					ID = mObjects.Add(value);
				else
					ID = value.ID;
				// A color space whose component count differs from the image's is rejected with an
				// exception; for example, a three-component space cannot be set on a one-component
				// image.
				if(value.Components != Components)
					throw PDFException.Create(am.CSComponentsMismatch_error);
				PixMapImpl().SetColorSpaceID(ID);
			}
		}

		[Category("Settings")]
		[Description("Whether corrupt data should automatically be fixed.")]
		public bool AutoFix
		{
			get { return PixMapImpl().AutoFix; }
			set { PixMapImpl().SetAutoFix(value); }
		}

		[Category("Settings")]
		[Description("Whether this image is a one bit image mask.")]
		public bool ImageMask { get { return PixMapImpl().ImageMask; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PixMap Mask
		{
			get
			{
				// The Mask entry is looked up in the image dictionary and resolved; a missing
				// entry or one that is not an image gives null.
				return ResolveObj(Atom.GetItem(Atom, "Mask")) as PixMap;
			}
			set
			{
				// The image is stored under the key as an indirect object.
				SetIndirectObject("Mask", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PixMap SMask
		{
			get
			{
				return ResolveObj(Atom.GetItem(Atom, "SMask")) as PixMap;
			}
			set
			{
				SetIndirectObject("SMask", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ArrayAtom Matte
		{
			get
			{
				// The resolved entry is returned only if it is an array, otherwise null.
				return Resolve(Atom.GetItem(Atom, "Matte")) as ArrayAtom;
			}
			set
			{
				// The value is written directly into the image dictionary.
				Atom.SetItem(Atom, "Matte", value);
			}
		}

		[Category("Settings")]
		[Description("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha)
		{
			// The value is passed through as given; no range check is done here.
			PixMapImpl().SetAlpha(alpha);
		}

		[Category("Settings")]
		[Description("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey)
		{
			PixMapImpl().SetChromakey(chromakey);
		}

		[Category("Settings")]
		[Description("Converts the image to grayscale.")]
		public void ToGrayscale()
		{
			PixMapImpl().ToGrayscale();
		}

		[Category("Settings")]
		[Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
		internal bool Decompress(int width, int height)
		{
			// The native side resizes while decompressing and reports through the result whether
			// it could.
			return PixMapImpl().Decompress(Doc.mDoc, width, height);
		}

		[Category("Settings")]
		[Description("Converts the image from indexed color to component color.")]
		public void Realize()
		{
			if(mObjects == null)
				throw PDFException.Create(am.Tight_error);
			PixMapImpl().Realize(Doc.mDoc);
		}

		[Category("Settings")]
		[Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace)
		{
			if(mObjects == null)
				throw PDFException.Create(am.Tight_error);
			// Passes -1 in the position where the overload below passes the rendering intent.
			ObjectUtils.Recolor(PixMapImpl(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
		}

		[Category("Settings")]
		[Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace, RenderingIntent intent)
		{
			if(mObjects == null)
				throw PDFException.Create(am.Tight_error);
			ObjectUtils.Recolor(PixMapImpl(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int)intent, false);
		}

		[Category("Settings")]
		[Description("Gets the content of the object as a Bitmap.")]
		public System.Drawing.Bitmap GetBitmap()
		{
			if(mObjects == null)
				throw PDFException.Create(am.Tight_error);
			// The bitmap is built from native image data together with the collection and the
			// document.
			return ObjectUtils.GetBitmap(PixMapImpl(), mObjects.mSoup, mObjects.Doc.mDoc);
		}

		private void Vectorize(bool separateShades)
		{
			if(mObjects == null)
				throw PDFException.Create(am.Tight_error);
			PixMapImpl().Vectorize(Doc.mDoc, separateShades);
		}

		[Category("Settings")]
		[Description("Changes the number of bits per color component.")]
		public void Resample(int value)
		{
			if(mObjects == null)
				throw PDFException.Create(am.Tight_error);
			PixMapImpl().Resample(Doc.mDoc, value);
		}

		[Category("Settings")]
		[Description("Resizes the image.")]
		public void Resize(int width, int height)
		{
			// Resizing defaults to automatic interpolation.
			Resize(width, height, Interpolation.Auto);
		}

		[Category("Settings")]
		[Description("Resizes the image.")]
		public void Resize(int width, int height, Interpolation interpolation)
		{
			if(mObjects == null)
				throw PDFException.Create(am.Tight_error);
			// The interpolation enum is passed to the native side as its integer value.
			PixMapImpl().Resize(Doc.mDoc, width, height, (int)interpolation, false);
		}

		[Category("Settings")]
		[Description("JPEG compresses the image.")]
		public void CompressJpeg(int quality)
		{
			// The compression calls need no collection and go straight to the native wrapper.
			PixMapImpl().CompressJpeg(quality);
		}

		[Category("Settings")]
		[Description("CCITT compresses the image.")]
		public void CompressCcitt()
		{
			PixMapImpl().CompressCcitt();
		}

		[Category("Settings")]
		[Description("JPEG 2000 compresses the image.")]
		public void CompressJpx(int quality)
		{
			PixMapImpl().CompressJpx(quality);
		}

		[Category("Settings")]
		[Description("JBIG2 compresses the image.")]
		public void CompressJbig2()
		{
			PixMapImpl().CompressJbig2();
		}

		internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// IDs are resolved to images in the given collection.
			return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
		}
	}
}
