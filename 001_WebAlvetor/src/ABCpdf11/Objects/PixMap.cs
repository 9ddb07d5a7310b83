/*
 * Wraps an image stream held in a document's object soup and exposes its dictionary entries and
 * pixel operations. Property getters read through a native pixmap wrapper built fresh from the
 * stream object on each call, while most setters write the image dictionary entries (Width,
 * Height, BitsPerComponent, ColorSpace, ImageMask, Mask, SMask, Matte) straight onto the atom.
 * Pixel operations hand the work to the native wrapper, usually passing the owning document, and
 * then call GC.KeepAlive so this object stays reachable until the native call has returned. Many
 * operations require the image to belong to an ObjectSoup and throw otherwise. Saving renders the
 * image on a temporary page with temporarily changed rendering settings, falls back to a GDI
 * bitmap if that fails, and always restores the document state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// A bitmap based image.
    /// </summary>
	[Category("Component"), Description("A bitmap based image.")]
	public class PixMap : StreamObject, IEquatable<PixMap>
    {
        /// <summary>
        /// Wraps a native indirect object that already exists in the given soup, rather than
        /// creating a new image stream.
        /// </summary>
        internal PixMap(NIndirectObject inIndirectObject,  ObjectSoup objects) : base(inIndirectObject, objects) { }

        #region public

        /// <summary>
        /// PixMap constructor.
        /// </summary>
        [Category("Settings"), Description("PixMap constructor.")]
        public PixMap(ObjectSoup soup) : base("Image")
        {
            // With a null soup the image stays detached, so every member below that checks
            // mObjects will throw for it.
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        /// PixMap static constructor.
        /// </summary>
        [Category("Settings"), Description("PixMap static constructor.")]
        public static PixMap FromXImage(ObjectSoup soup, XImage image)
        {
            // Transparency is kept only when the image has read options and PreserveTransparency
            // is set; with no read options it is false. The document adds the image and returns
            // the new object's ID.
            int newId = soup.Doc.AddImageObj(image, !object.ReferenceEquals(image.mReadOptions, null) && image.mReadOptions.PreserveTransparency, false, true);
            // The ID is looked up in the document's soup; the cast gives null if the object there
            // is not a PixMap.
            return soup.Doc.ObjectSoup[newId] as PixMap;
        }

        /// <summary>
        /// PixMap static constructor.
        /// </summary>
        [Category("Settings"), Description("PixMap static constructor.")]
        internal static PixMap FromData(ObjectSoup soup, ColorSpaceType colorspace, int bitsPerComponent, int width, int height, byte[] data)
        {
            // The color space and bit depth go into the dictionary first; the data is then stored
            // and the pixel size written last.
            var oPixMap = new PixMap(soup)
            {
                ColorSpaceType = colorspace,
                BitsPerComponent = bitsPerComponent
            };
            oPixMap.SetData(data);
            oPixMap.Width = width;
            oPixMap.Height = height;

            return oPixMap;
        }

        /// <summary>
        /// No wrapper is cached, so each property read or operation builds a new native wrapper
        /// over the same stream object.
        /// </summary>
        NPixMap GetPixMap()
        {
            return new NPixMap(mStreamObj);
        }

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
            // KeepAlive returns the native value while keeping this object reachable until the
            // read has finished.
            get { return XUtils.KeepAlive(this, GetPixMap().Width); }
            // Only the dictionary entry changes; the pixel data is not resized, so data and
            // dimensions must be kept consistent by the caller.
            set { Atom.SetItem(Atom, "Width", new NumAtom(value)); }
        }

        /// <summary>
        /// The height of the image in pixels.
        /// </summary>
        [Category("Settings"), Description("The height of the image in pixels.")]
        public int Height
        {
            get { return XUtils.KeepAlive(this, GetPixMap().Height); }
            set { Atom.SetItem(Atom, "Height", new NumAtom(value)); }
        }

        /// <summary>
        /// The number of color components for each pixel.
        /// </summary>
        [Category("Settings"), Description("The number of color components for each pixel.")]
        public int Components
        {
            get { return XUtils.KeepAlive(this, GetPixMap().Components); }
        }

        /// <summary>
        /// The number of bits per color component.
        /// </summary>
        [Category("Settings"), Description("The number of bits per color component.")]
        public int BitsPerComponent
        {
            get { return XUtils.KeepAlive(this, GetPixMap().BitsPerComponent); }
            set { Atom.SetItem(Atom, "BitsPerComponent", new NumAtom(value)); }
        }

        /// <summary>
        /// The type of color space for this image.
        /// </summary>
        [Category("Settings"), Description("The type of color space for this image.")]
        public ColorSpaceType ColorSpaceType
        {
            // The native integer is cast directly to the enum, so both must use the same
            // numbering.
            get { return (ColorSpaceType)XUtils.KeepAlive(this, GetPixMap().ColorSpaceType); }
            // The color space name from GetColorSpaceString replaces any existing ColorSpace
            // entry, including a reference to a color space object.
            set { Atom.SetItem(Atom, "ColorSpace", Atom.FromString(ColorSpace.GetColorSpaceString(value))); }
        }
        
        /// <summary>
        /// The ColorSpace for this image.
        /// </summary>
        [Category("Settings"), Description("The ColorSpace for this image.")]
        public ColorSpace ColorSpace
        {
            get
            {
                // The native color space ID is looked up in the soup; the result is null for a
                // detached image or when the object is not a ColorSpace.
                return (mObjects == null) ? null : mObjects[XUtils.KeepAlive(this, GetPixMap().ColorSpaceID)] as ColorSpace;
            }
            set
            {
                // Assigning the space already in use returns early without touching the soup or
                // the component check.
                if (object.Equals(value, this.ColorSpace)) return;
                if (mObjects == null) throw PDFException.Create("Object does not belong to an ObjectSoup.");

                int id;
                // A space not yet in the soup is added and receives its ID from the add; a space
                // already present keeps its own ID.
                if (mObjects.Contains(value) == false) {
                    id = mObjects.Add(value);
                }
                else {
                    id = value.ID;
                }
                
                // The space must have as many components as the image, so a 3-component RGB image
                // cannot take a 4-component CMYK space.
                if (value.Components != Components) throw PDFException.Create("Number of color space components do not match.");

                // The stream's color space reference is changed by ID through the native wrapper,
                // not by writing the atom.
                this.GetPixMap().SetColorSpaceID(id);

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Whether corrupt data should automatically be fixed.
        /// </summary>
       [Category("Settings"), Description("Whether corrupt data should automatically be fixed.")]
        public bool AutoFix
        {   
            get { return XUtils.KeepAlive(this, GetPixMap().AutoFix); }
            set 
            {
                this.GetPixMap().SetAutoFix(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Whether this image is a one bit image mask.
        /// </summary>
        [Category("Settings"), Description("Whether this image is a one bit image mask.")]
        public bool ImageMask
        {
            get { return XUtils.KeepAlive(this, GetPixMap().ImageMask); }
            set
            {
                // Setting the current value again does nothing, so neither the checks below nor
                // the dictionary edits run.
                if (ImageMask == value) return;
                if (value)
                {
                    // An image mask must not carry a Mask of its own and must be one bit per
                    // component; either condition throws before anything is changed.
                    if (Mask != null) throw PDFException.Create("Unable to set ImageMask when ImageMask is true.");
                    if (BitsPerComponent != 1) throw PDFException.Create("Unable to set ImageMask when BitsPerComponent is not equal to 1.");
                    // The PDF format forbids a ColorSpace entry on an image mask, so it is removed
                    // before the ImageMask flag is set.
                    Atom.RemoveItem(Atom, "ColorSpace");
                    Atom.SetItem(Atom, "ImageMask", new BoolAtom(true));
                }
                else
                {
                    Atom.RemoveItem(Atom, "ImageMask");
                    // Clearing the flag gives the image a DeviceGray space so it remains a
                    // one-component image.
                    Atom.SetItem(Atom, "ColorSpace", new NameAtom("DeviceGray"));
                }
            }
        }

        /// <summary>
        /// Any one bit image mask associated with this image.
        /// </summary>
        [Category("Settings"), Description("Any one bit image mask associated with this image.")]
        public PixMap Mask
        {   
            // The Mask entry is resolved through any indirect reference; a missing entry or a
            // non-image object gives null.
            get { return ResolveObj(Atom.GetItem(Atom, "Mask")) as PixMap; }
            set { SetIndirectObject("Mask", value); }
        }

        /// <summary>
        /// Any soft image mask associated with this image.
        /// </summary>
        [Category("Settings"), Description("Any soft image mask associated with this image.")]
        public PixMap SMask
        {
            get { return ResolveObj(Atom.GetItem(Atom, "SMask")) as PixMap; }
            set { SetIndirectObject("SMask", value); }
        }

        /// <summary>
        /// Any matte associated with this soft mask.
        /// </summary>
        [Category("Settings"), Description("Any matte associated with this soft mask.")]
        public ArrayAtom Matte
        {
            // A missing Matte entry or one that is not an array gives null.
            get { return Resolve(Atom.GetItem(Atom, "Matte")) as ArrayAtom; }
            set { Atom.SetItem(Atom, "Matte", value); }
        }
 
        /// <summary>
        /// Sets a constant alpha value (0-255) for this image.
        /// </summary>
        [Category("Settings"), Description("Sets a constant alpha value (0-255) for this image.")]
        public void SetAlpha(double alpha)
        {
            // The value is handed unchanged to the native wrapper; the summary gives its range as
            // 0 to 255.
            this.GetPixMap().SetAlpha(alpha);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets a chromakey transparent color for this image.
        /// </summary>
        [Category("Settings"), Description("Sets a chromakey transparent color for this image.")]
        public void SetChromakey(string chromakey)
        {
            this.GetPixMap().SetChromakey(chromakey);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Converts the image to grayscale.
        /// </summary>
        [Category("Settings"), Description("Converts the image to grayscale.")]
        public void ToGrayscale()
        {
            this.GetPixMap().ToGrayscale();
            GC.KeepAlive(this);
        }

        internal bool IsGrayscale(double tolerance)
        {
            // The tolerance is passed to the native check of whether an RGB image's pixels are
            // close enough to gray.
            return XUtils.KeepAlive(this, GetPixMap().RgbIsReallyGrayscale(tolerance));
        }

        internal bool IsBlackAndWhite(double tolerance)
        {
            return XUtils.KeepAlive(this, GetPixMap().GrayscaleOrRgbIsReallyBlackAndWhite(tolerance));
        }

        /// <summary>
        /// Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may
        /// change the depth of the image. Only some compression types support on-the-fly resizing.
        /// </summary>
        [Category("Settings"), Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
        internal bool Decompress(int width, int height)
        {
            // The native result is returned so callers know whether on-the-fly resizing was
            // applied for this compression.
            bool result = this.GetPixMap().Decompress(this.Doc.mDoc, width, height);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Converts the image from indexed color to component color.
        /// </summary>
        [Category("Settings"), Description("Converts the image from indexed color to component color.")]
        public void Realize()
        {
            if (mObjects == null) throw PDFException.Create("Object does not belong to an ObjectSoup.");

            this.GetPixMap().Realize(this.Doc.mDoc);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Converts the image from one color space to another.
        /// </summary>
        [Category("Settings"), Description("Converts the image from one color space to another.")]
        public void Recolor(ColorSpace newSpace)
        {
            if (mObjects == null) throw PDFException.Create("Object does not belong to an ObjectSoup.");

            // Passes -1 as the rendering intent argument, while the overload below passes the
            // chosen intent as an integer.
            ObjectUtils.Recolor(this.GetPixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Converts the image from one color space to another.
        /// </summary>
        [Category("Settings"), Description("Converts the image from one color space to another.")]
        public void Recolor(ColorSpace newSpace, RenderingIntent intent)
        {
            if (mObjects == null) throw PDFException.Create("Object does not belong to an ObjectSoup.");

            ObjectUtils.Recolor(this.GetPixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int)intent, false);
            GC.KeepAlive(this);
        }

        internal void ReduceColors(string inInfo, int inNumColors, bool inDither)
        {
            this.GetPixMap().ReduceColors(mObjects.Doc.mDoc, inInfo, inNumColors, inDither);
            GC.KeepAlive(this);
        }

        internal void Reorder(int[] inSrcChannels, int[] inDstChannels)
        {
            // Channel lists of equal length are compared first; for example {0,1,2} to {0,1,2}
            // returns without work, while {0,1,2} to {2,1,0} stops at the first index and goes on
            // to the native reorder.
            if (inSrcChannels.Length == inDstChannels.Length)
            {
                bool sameOrder = true;
                for (int i = 0; i < inSrcChannels.Length; i++)
                {
                    sameOrder = inSrcChannels[i] == inDstChannels[i];
                    if (!sameOrder) break;
                }
                // Lists of different lengths skip the comparison and are always passed to the
                // native reorder.
                if (sameOrder) return;
            }

            this.GetPixMap().Reorder(mObjects.Doc.mDoc, inSrcChannels, inDstChannels);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets the content of the object as a Bitmap.
        /// </summary>
        [Category("Settings"), Description("Gets the content of the object as a Bitmap.")]
        public Bitmap GetBitmap()
        {
            if (mObjects == null) throw PDFException.Create("Object does not belong to an ObjectSoup.");

            // GetBitmap needs the soup and document, which is why a detached image throws above.
            Bitmap result = ObjectUtils.GetBitmap(GetPixMap(), mObjects.mSoup, mObjects.Doc.mDoc);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Set the content of the object as a Bitmap.
        /// </summary>
        [Category("Settings"), Description("Set the content of the object as a Bitmap.")]
        public void SetBitmap(Bitmap bitmap, bool transparent)
        {
            // A soup is needed only for transparency, because the soft mask is a second PixMap
            // created in that soup.
            if (mObjects == null && transparent == true) throw PDFException.Create("Soup should be non-null if transparent is true.");
            byte[] rgbaData = ImageUtils.GetRGBAData(bitmap);

            // The RGBA buffer is read as 16 skipped bytes, then three RGB bytes per pixel, then
            // one alpha byte per pixel; for a 10 by 10 bitmap, len is 100, the color data is 300
            // bytes from offset 16 and the alpha data is 100 bytes from offset 316.
            int len = bitmap.Width * bitmap.Height;
            SetData(rgbaData, 16, len * 3);
            Width = bitmap.Width;
            Height = bitmap.Height;
            // The main image is always stored as 8-bit DeviceRGB, whatever the source bitmap's
            // pixel format.
            BitsPerComponent = 8;
            ColorSpaceType = ColorSpaceType.DeviceRGB;
            if (transparent == true)
            {
                // The soft mask shares the bitmap's size and holds the alpha bytes as 8-bit
                // DeviceGray before it is linked as this image's SMask.
                PixMap pmSMask = new PixMap(mObjects);
                pmSMask.SetData(rgbaData, 16 + len * 3, len);
                pmSMask.Width = bitmap.Width;
                pmSMask.Height = bitmap.Height;
                pmSMask.BitsPerComponent = 8;
                pmSMask.ColorSpaceType = ColorSpaceType.DeviceGray;
                SMask = pmSMask;
            }
        }

        void Vectorize(bool monochromatic)
        {
            if (mObjects == null) throw PDFException.Create("Object does not belong to an ObjectSoup.");

            // The monochromatic flag is passed to the native vectorizer together with the
            // document.
            this.GetPixMap().Vectorize(this.Doc.mDoc, monochromatic);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Changes the number of bits per color component.
        /// </summary>
        [Category("Settings"), Description("Changes the number of bits per color component.")]
        public void Resample(int value)
        {
            if (mObjects == null) throw PDFException.Create("Object does not belong to an ObjectSoup.");

            // The new bits per component are applied by the native wrapper, which rewrites the
            // image data.
            this.GetPixMap().Resample(this.Doc.mDoc, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Resizes the image.
        /// </summary>
        [Category("Settings"), Description("Resizes the image.")]
        public void Resize(int width, int height)
        {
            // Uses automatic interpolation.
            this.Resize(width, height, Interpolation.Auto);
        }

        /// <summary>
        /// Resizes the image.
        /// </summary>
        [Category("Settings"), Description("Resizes the image.")]
        public void Resize(int width, int height, Interpolation interpolation)
        {
            if (mObjects == null) throw PDFException.Create("Object does not belong to an ObjectSoup.");

            // The interpolation enum is passed to the native wrapper as an integer.
            this.GetPixMap().Resize(this.Doc.mDoc, width, height, (int)interpolation, false);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// JPEG compresses the image.
        /// </summary>
        [Category("Settings"), Description("JPEG compresses the image.")]
        public void CompressJpeg(int quality)
        {
            // The quality value is handed directly to the native compressor.
            this.GetPixMap().CompressJpeg(quality);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// CCITT compresses the image.
        /// </summary>
        [Category("Settings"), Description("CCITT compresses the image.")]
        public void CompressCcitt()
        {
            this.GetPixMap().CompressCcitt();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// JPEG 2000 compresses the image.
        /// </summary>
        [Category("Settings"), Description("JPEG 2000 compresses the image.")]
        public void CompressJpx(int quality)
        {
            this.GetPixMap().CompressJpx(quality);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// JBIG2 compresses the image.
        /// </summary>
        [Category("Settings"), Description("JBIG2 compresses the image.")]
        public void CompressJbig2()
        {
            this.GetPixMap().CompressJbig2();
            GC.KeepAlive(this);
        }

        public void Rotate(int degrees)
        {
            // Negative angles are shifted into range, so -90 becomes 270 and 450 becomes 90; any
            // value that does not end on a multiple of 90, such as 45, reaches the default case
            // and throws.
            degrees = (degrees < 0) ? (degrees % 360) + 360 : degrees % 360;

            switch (degrees)
            {
                case 0: break;
                // A quarter turn swaps the image's width and height.
                case 90: this.GetPixMap().Rotate90(this.Doc.mDoc); break;
                // A half turn is done as a flip on both axes of this image only. The mask lines
                // below rotate the masks.
                case 180: this.GetPixMap().FlipX(this.Doc.mDoc); this.GetPixMap().FlipY(this.Doc.mDoc); break;
                case 270: this.GetPixMap().Rotate270(this.Doc.mDoc); break;
                default: throw new ArgumentOutOfRangeException("InRotation must be divideable by 90.");
            }

            // Each mask is rotated by the same normalized angle, and its own Rotate call also
            // handles its masks in turn.
            if (SMask != null) SMask.Rotate(degrees);
            if (Mask != null) Mask.Rotate(degrees);
            GC.KeepAlive(this);
        }

        public void Flip(bool horizontal, bool vertical)
        {
            if (horizontal) this.GetPixMap().FlipX(this.Doc.mDoc);
            if (vertical) this.GetPixMap().FlipY(this.Doc.mDoc);
            // Masks get the same flips so they stay aligned with the image pixels.
            if (SMask != null) SMask.Flip(horizontal, vertical);
            if (Mask != null) Mask.Flip(horizontal, vertical);
            GC.KeepAlive(this);
        }

        public void Save(string path)
        { 
            // A null stream makes SaveInternal write to the file path.
            SaveInternal(null, path);
        }

        public void Save(Stream stream, string name)
        { 
            // The stream overload requires a stream, and the name is then used only to choose the
            // image format.
            if (stream == null) throw new ArgumentNullException("stream");
            SaveInternal(stream, name);
        }

        internal void SaveInternal(Stream stream, string path)
        {
            // All document settings changed below are recorded first so the finally block can put
            // them back.
            Doc doc = Doc;

            // ** backup current doc settings
            string rect = doc.Rect.String;
            int page = doc.Page;
            double resolutionx = doc.Rendering.DotsPerInchX;
            double resolutiony = doc.Rendering.DotsPerInchY;
            XRendering.ColorSpaceType colorSpace = doc.Rendering.ColorSpace;
            int bitsPerChannel = doc.Rendering.BitsPerChannel;

            // ** add a page in case it renders to vector, do stuff and restore
            int pageID = doc.AddPage();
            try
            {
                doc.Page = pageID;
                // The rect takes the image's pixel width and height, which together with the 72
                // dots per inch set below sizes the render from the pixel counts.
                doc.Rect.SetRect(0, 0, Width, Height);
                doc.AddXObject(this);
                doc.Rendering.DotsPerInch = 72;
                ColorSpaceType csType = ColorSpaceType;
                // An ICC-based image renders in its profile's alternate space; for example, an ICC
                // space with a DeviceCMYK alternate renders as Cmyk.
                if (csType == ColorSpaceType.ICCBased) csType = ColorSpace.IccProfile.AlternateColorSpaceType;
                // Gray and CalGray map to Gray, Lab to Lab and DeviceCMYK to Cmyk; every other
                // type, indexed included, renders as Rgb.
                switch (csType)
                {
                    case ColorSpaceType.DeviceGray:
                    case ColorSpaceType.CalGray: doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Gray; break;
                    case ColorSpaceType.Lab: doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Lab; break;
                    case ColorSpaceType.DeviceCMYK: doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Cmyk; break;
                    default: doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Rgb; break;
                }
                // The render keeps the image's own bit depth.
                doc.Rendering.BitsPerChannel = BitsPerComponent;
                // The stream flag tells rendering whether to write to the stream or to the path.
                doc.Rendering.SaveInternal(path, stream != null, stream, true);
            }
            catch (Exception ex)
            {
                // ** fall back onto bitmap repres if we can't write vector
                try
                {
                    // The fallback writes a GDI bitmap in a format chosen from the path or name;
                    // this needs the image to be in a soup.
                    using (Bitmap bitmap = GetBitmap())
                    {
                        ImageFormat imageFormat = ImageUtils.GetImageFormat(path);
                        // With no stream the bitmap goes to the file path, otherwise to the given
                        // stream.
                        if (stream == null) bitmap.Save(path, imageFormat);
                        else bitmap.Save(stream, imageFormat);
                    }
                }
                catch (Exception ex2)
                {
                    // Both the render failure and the bitmap failure are kept together in one
                    // exception.
                    throw new AggregateException("ST17074-Saving a PixMap image to a file requires a GDI bitmap or a vector path that will save to the file", ex, ex2);
                }
            }
            finally
            {
                // ** restore current doc settings
                doc.Delete(pageID);
                // The rect, current page and rendering settings are restored after the temporary
                // page has been deleted.
                doc.Rect.String = rect;
                doc.Page = page;
                doc.Rendering.DotsPerInchX = resolutionx;
                doc.Rendering.DotsPerInchY = resolutiony;
                doc.Rendering.ColorSpace = colorSpace;
                doc.Rendering.BitsPerChannel = bitsPerChannel;
            }
        }

        internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Each ID is turned into its PixMap through the shared generic helper.
            return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
        }
        #endregion

    }
}
