/*
 * Wraps a native NColor handle and exposes its string form and its RGB, grayscale, CMYK, alpha and
 * color-space values as properties. An XColor made with the public constructor allocates its own
 * NColor and deletes it on dispose. One made through the internal constructor with a non-null
 * owner only drops its reference and leaves deletion to that owner. Each property except Color
 * reads or writes the handle directly and keeps this wrapper reachable afterwards, so the
 * disposing finalizer cannot delete the handle during the native access. Color converts through
 * the Red, Green and Blue properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf6
{
    #region XColor

    /// <summary>
    /// A class representing a graphical color.
    /// </summary>
    [Category("Component")]
    [Description("XColor Class.")]
    public class XColor : IDisposable
    {
        /// <summary>
        /// Native color handle. Dispose replaces it with a default NColor.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf14.Internal.NColor mC;
        /// <summary>
        /// Non-null when another object owns mC. Dispose then skips deleting the handle.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private object mOwner;

        /// <summary>
        /// Wraps an existing handle as given. With a non-null owner, the handle's lifetime stays
        /// with that owner.
        /// </summary>
        internal XColor(WebAlvetor.ABCpdf14.Internal.NColor color, object inOwner)
        {
            mC = color;
            mOwner = inOwner;
        }

        /// <summary>
        /// XColor constructor.
        /// </summary>
        [Category("Settings")]
        [Description("XColor constructor.")]
        public XColor()
        {
		    mC = ABCpdf14.Internal.NColor.New();
		    // A null handle from NColor.New means allocation failed, so the constructor throws
		    // instead of returning a wrapper around nothing.
		    if (mC.IsNull) throw PDFException.Create(Localize.MEM_XCOLOR);
		    mOwner = null;
        }

        /// <summary>
        /// XColor destructor.
        /// </summary>
        /// 
        [Category("Settings")]
        [Description("XColor destructor.")]
        ~XColor()
        {
            // Runs only when Dispose was never called, because Dispose suppresses finalization.
            Dispose(false);
        }

        /// <summary>
        /// Dispose of the XColor.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the XColor.")]
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after Dispose(true) keeps the finalizer from running the
            // same cleanup a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the XColor.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the XColor.")]
        protected virtual void Dispose(bool disposing)
        {
            // Only a live handle is touched. Owned handles are left to their owner, and only
            // unowned ones are deleted.
            if (!mC.IsNull)
            {
                if (mOwner == null) mC.Delete();
                // Drops the reference to the deleted or owner-held handle by storing a default
                // NColor in its place.
                mC = new ABCpdf14.Internal.NColor();
            }
            mOwner = null;
            GC.KeepAlive(this);
        }

        #region properties & rest

        /// <summary>
        /// String representation of the color.
        /// </summary>
        /// 
        [Category("Settings")]
        [Description("A string representation of the color.")]
        public override string ToString()
        {
            // Returns the same text as the String property.
            return this.String;
        }

        /// <summary>
        /// String representation of the color.
        /// </summary>
        /// 
        [Category("Settings")]
        [Description("A string representation of the color.")]
        public virtual string String
        {
            // The value read from mC is passed with this to XUtils.KeepAlive, and that result is
            // returned. The setter writes first and then calls GC.KeepAlive(this), so the wrapper
            // outlives the native write.
            get { return ABCpdf14.Internal.XUtils.KeepAlive<string>(this, mC.String); }
            set { mC.String = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Red intensity of the color.
        /// </summary>
        [Category("RGB Settings")]
        [Description("The red intensity of the color (0 to 255).")]
        public virtual int Red
        {
            // Described as 0 to 255. This wrapper passes values through without any range check.
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Red); }
            set { mC.Red = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Green intensity of the color.
        /// </summary>
        [Category("RGB Settings")]
        [Description("The green intensity of the color (0 to 255).")]
        public virtual int Green
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Green); }
            set { mC.Green = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Blue intensity of the color.
        /// </summary>
        [Category("RGB Settings")]
        [Description("The blue intensity of the color (0 to 255).")]
        public virtual int Blue
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Blue); }
            set { mC.Blue = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Gray intensity of the color.
        /// </summary>
        [Category("Grayscale Settings")]
        [Description("The gray intensity of the color (0 to 255).")]
        public virtual int Gray
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Gray); }
            set { mC.Gray = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Cyan intensity of the color.
        /// </summary>
        [Category("CMYK Settings")]
        [Description("The cyan intensity of the color (0 to 100).")]
        public virtual int Cyan
        {
            // The CMYK channels are described as 0 to 100, unlike the 0 to 255 RGB, gray and alpha
            // channels. No conversion or clamping happens here.
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Cyan); }
            set { mC.Cyan = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Magenta intensity of the color.
        /// </summary>
        [Category("CMYK Settings")]
        [Description("The magenta intensity of the color (0 to 100).")]
        public virtual int Magenta
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Magenta); }
            set { mC.Magenta = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Yellow intensity of the color.
        /// </summary>
        [Category("CMYK Settings")]
        [Description("The yellow intensity of the color (0 to 100).")]
        public virtual int Yellow
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Yellow); }
            set { mC.Yellow = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Black intensity of the color.
        /// </summary>
        [Category("CMYK Settings")]
        [Description("The black intensity of the color (0 to 100).")]
        public virtual int Black
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Black); }
            set { mC.Black = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Alpha opacity of the color.
        /// </summary>
        [Category("Settings")]
        [Description("The alpha opacity of the color (0 to 255).")]
        public virtual int Alpha
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.Alpha); }
            set { mC.Alpha = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Native color space of the color.
        /// </summary>
        [Category("Settings")]
        [Description("The native color space for the color.")]
        public virtual int ColorSpace
        {
            // Exposed as a plain int that goes straight to the handle.
            get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mC.ColorSpace); }
            set { mC.ColorSpace = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Coerce to Color.
        /// </summary>
        /// 
        [Category("Settings")]
        [Description("The color as a System.Drawing.Color.")]
        public virtual Color Color
        {
            // The three-argument Color.FromArgb always yields an opaque color, so Alpha is not
            // reflected. It throws ArgumentException if any channel is outside 0 to 255.
            get { return Color.FromArgb(this.Red, this.Green, this.Blue); }
            set 
            { 
                // Only R, G and B are copied, and value.A is ignored. For example, setting
                // Color.FromArgb(128, 10, 20, 30) leaves Alpha unchanged, and each channel is a
                // separate native write.
                this.Red = value.R; 
                this.Green = value.G; 
                this.Blue = value.B; 
            }
        }

        #endregion
    }

    #endregion
}
