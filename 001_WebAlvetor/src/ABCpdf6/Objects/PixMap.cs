/*
 * Wraps a PDF image stream so callers can read its pixel layout and color settings and run
 * in-place edits such as recoloring, resizing, bit-depth changes and compression. Reads and edits
 * go through PixMapObj, which builds a new native NPixMap view over the stream on each call, so
 * this class caches no pixel state. Color space changes, Realize, Recolor, Resample and Resize
 * need the owning soup or document and throw a PDFException when the image has no soup. The alpha,
 * chromakey, grayscale and compression calls work on the stream alone. After each native call the
 * wrapper is kept reachable so it cannot be collected mid-call.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
    [Description("A bitmap based image.")]
    [Category("Component")]
    public class PixMap : StreamObject
    {
        #region Constructors

        internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Returns a fresh wrapper rather than a stored one, and mStreamObj is itself rebuilt on
        /// every read, so values reflect the stream's current state after earlier edits.
        /// </summary>
        private NPixMap PixMapObj()
        {
            return new NPixMap(mStreamObj);
        }

        #endregion

        #region Settings

        [Description("The width of the image in pixels.")]
        [Category("Settings")]
        public int Width {
            get { return XUtils.KeepAlive(this, PixMapObj().Width); }
        }

        [Description("The height of the image in pixels.")]
        [Category("Settings")]
        public int Height {
            get { return XUtils.KeepAlive(this, PixMapObj().Height); }
        }

        [Description("The number of color components for each pixel.")]
        [Category("Settings")]
        public int Components {
            get { return XUtils.KeepAlive(this, PixMapObj().Components); }
        }

        [Description("The number of bits per color component.")]
        [Category("Settings")]
        public int BitsPerComponent {
            get { return XUtils.KeepAlive(this, PixMapObj().BitsPerComponent); }
        }

        [Description("The type of color space for this image.")]
        [Category("Settings")]
        public ColorSpaceType ColorSpaceType {
            get { return (ColorSpaceType) XUtils.KeepAlive(this, (int) PixMapObj().ColorSpaceType); }
        }

        [Description("The ColorSpace for this image.")]
        [Category("Settings")]
        public ColorSpace ColorSpace {
            // Resolves the stored color space ID through the soup. The result is null when the
            // image has no soup or when the object at that ID is not a ColorSpace.
            get { return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, PixMapObj().ColorSpaceID)] as ColorSpace; }
            set {
                // Assigning the color space already in use does nothing: no object is added and no
                // component check runs.
                if (Equals(value, ColorSpace)) {
                    return;
                }
                if (mObjects == null) {
                    throw PDFException.Create("iC");
                }
                int id;
                // A color space not yet in this soup is added to it and gets a new ID. One already
                // present keeps its existing ID.
                if (!mObjects.Contains(value)) {
                    id = mObjects.Add(value);
                } else {
                    id = value.ID;
                }
                // The new space must have as many components as the image's pixels. For example,
                // an image with 3 components per pixel rejects a space with 1 component by
                // throwing a PDFException.
                if (value.Components != Components) {
                    throw PDFException.Create("iN");
                }
                PixMapObj().SetColorSpaceID(id);
                GC.KeepAlive(this);
            }
        }

        [Description("Whether this image is a one bit image mask.")]
        [Category("Settings")]
        public bool ImageMask {
            get { return XUtils.KeepAlive(this, PixMapObj().ImageMask); }
        }

        [Description("Sets a constant alpha value (0-255) for this image.")]
        [Category("Settings")]
        public void SetAlpha(double alpha)
        {
            // The value is handed to the native image unchanged, with no range check made here.
            PixMapObj().SetAlpha(alpha);
            GC.KeepAlive(this);
        }

        [Description("Sets a chromakey transparent color for this image.")]
        [Category("Settings")]
        public void SetChromakey(string chromakey)
        {
            PixMapObj().SetChromakey(chromakey);
            GC.KeepAlive(this);
        }

        [Description("Converts the image to grayscale.")]
        [Category("Settings")]
        public void ToGrayscale()
        {
            PixMapObj().ToGrayscale();
            GC.KeepAlive(this);
        }

        [Description("Converts the image from indexed color to component color.")]
        [Category("Settings")]
        public void Realize()
        {
            // Realize needs the owning document, so it refuses to run on an image that has no
            // soup.
            if (mObjects == null) {
                throw PDFException.Create("iC");
            }
            PixMapObj().Realize(Doc.mDoc);
            GC.KeepAlive(this);
        }

        [Description("Converts the image from one color space to another.")]
        [Category("Settings")]
        public void Recolor(ColorSpace newSpace)
        {
            if (mObjects == null) {
                throw PDFException.Create("iC");
            }
            // Passes -1 in place of a rendering intent, while the overload below passes the
            // caller's intent cast to int. Both overloads hand over the soup, the document and the
            // new space's native object.
            ObjectUtils.Recolor(PixMapObj(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
            GC.KeepAlive(this);
        }

        [Description("Converts the image from one color space to another.")]
        [Category("Settings")]
        public void Recolor(ColorSpace newSpace, RenderingIntent intent)
        {
            if (mObjects == null) {
                throw PDFException.Create("iC");
            }
            ObjectUtils.Recolor(PixMapObj(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int) intent, false);
            GC.KeepAlive(this);
        }

        [Category("Settings")]
        private void Vectorize(bool decodeLines)
        {
            if (mObjects == null) {
                throw PDFException.Create("iC");
            }
            PixMapObj().Vectorize(Doc.mDoc, decodeLines);
            GC.KeepAlive(this);
        }

        [Description("Changes the number of bits per color component.")]
        [Category("Settings")]
        public void Resample(int value)
        {
            if (mObjects == null) {
                throw PDFException.Create("iC");
            }
            // The requested bits per component go straight to the native image along with the
            // owning document, with no validation here.
            PixMapObj().Resample(Doc.mDoc, value);
            GC.KeepAlive(this);
        }

        [Description("Resizes the image.")]
        [Category("Settings")]
        public void Resize(int width, int height)
        {
            // Delegates with Interpolation.Auto, so both overloads share the soup check and the
            // native call.
            Resize(width, height, Interpolation.Auto);
        }

        [Description("Resizes the image.")]
        [Category("Settings")]
        public void Resize(int width, int height, Interpolation interpolation)
        {
            if (mObjects == null) {
                throw PDFException.Create("iC");
            }
            PixMapObj().Resize(Doc.mDoc, width, height, (int) interpolation, false);
            GC.KeepAlive(this);
        }

        [Description("JPEG compresses the image.")]
        [Category("Settings")]
        public void CompressJpeg(int quality)
        {
            // Quality is forwarded unchanged. Unlike the editing methods above, compression does
            // not require the image to be in a soup.
            PixMapObj().CompressJpeg(quality);
            GC.KeepAlive(this);
        }

        [Description("CCITT compresses the image.")]
        [Category("Settings")]
        public void CompressCcitt()
        {
            PixMapObj().CompressCcitt();
            GC.KeepAlive(this);
        }

        [Description("JPEG 2000 compresses the image.")]
        [Category("Settings")]
        public void CompressJpx(int quality)
        {
            PixMapObj().CompressJpx(quality);
            GC.KeepAlive(this);
        }


        #endregion

        #region Internal

        /// <summary>
        /// Turns object IDs from the given soup into typed PixMap objects through the shared
        /// generic helper.
        /// </summary>
        internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<PixMap>(inIDs, inObjects);
        }

        #endregion
    }
}
