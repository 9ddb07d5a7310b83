using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8
{
    /// <summary>
    /// XColor Class.
    /// </summary>
	[Category("Component"), Description("XColor Class.")]
	public class XColor : IDisposable
    {
        #region Members
        internal NColor mColor;
        /// <summary>
        /// When an owner is set, the owner holds the native color and this wrapper must not delete
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] object myOwner;				// the owner of the color
        #endregion
        #region Construction Destruction
		/// <summary>
		/// Wraps an existing native color; a non-null owner means the native color is not deleted
		/// on dispose.
		/// </summary>
		internal XColor( NColor color, object inOwner ) 
        { 
            mColor = color; 
            myOwner = inOwner; 
        }
        /// <summary>
        /// XColor constructor.
        /// </summary>
        [Category("Settings"), Description("XColor constructor.")]
		public XColor() 
        {
            // A standalone color owns its native object, so the owner is null and Dispose deletes
            // it.
            mColor = NColor.New();
            if (mColor.IsNull) throw PDFException.Create("Cannot create color.");
		    myOwner = null;
        }
        /// <summary>
        /// XColor destructor.
        /// </summary>
        [Category("Settings"), Description("XColor destructor.")]
        ~XColor()
        {
            Dispose(false);
        }
        /// <summary>
        /// Dispose of the XColor.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XColor.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose of the XColor.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XColor.")]
        protected virtual void Dispose(bool disposing)
        {
            // Disposing twice is harmless because the handle is replaced with an empty one after
            // the first time.
            if (!mColor.IsNull)
            {
                if (myOwner == null)
                {
                    // Only colors with no owner release the native object; owned colors just drop
                    // their reference.
                    mColor.Delete();
                }
                mColor = new NColor();
            }
            myOwner = null;
            // Keeps the wrapper alive until the native handle has been released.
            GC.KeepAlive(this);
		}
        #endregion
        #region Properties
        /// <summary>
        /// A string representation of the color.
        /// </summary>
        [Category("Settings"), Description("A string representation of the color.")]
        public override string ToString() { return String; }
        /// <summary>
        /// A string representation of the color.
        /// </summary>
        [Category("Settings"), Description("A string representation of the color.")]
        public virtual string String
        {
            // Keeping the wrapper alive stops the finalizer from deleting the native color while
            // it is still being read.
            get { return XUtils.KeepAlive<string >(this, mColor.String); }
            set { mColor.String = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// The red intensity of the color (0 to 255).
        /// </summary>
        [Category("RGB Settings"), Description("The red intensity of the color (0 to 255).")]
		public virtual int Red
		{
            get { return XUtils.KeepAlive(this, mColor.Red); }
			set { mColor.Red = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The green intensity of the color (0 to 255).
        /// </summary>
        [Category("RGB Settings"), Description("The green intensity of the color (0 to 255).")]
		public virtual int Green
		{
			get { return XUtils.KeepAlive(this, mColor.Green); }
            set { mColor.Green = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The blue intensity of the color (0 to 255).
        /// </summary>
        [Category("RGB Settings"), Description("The blue intensity of the color (0 to 255).")]
		public virtual int Blue
		{
			get { return XUtils.KeepAlive(this, mColor.Blue); }
            set { mColor.Blue = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The gray intensity of the color (0 to 255).
        /// </summary>
        [Category("Grayscale Settings"), Description("The gray intensity of the color (0 to 255).")]
		public virtual int Gray
        {
            get { return XUtils.KeepAlive(this, mColor.Gray); }
            set { mColor.Gray = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// The cyan intensity of the color (0 to 100).
        /// </summary>
        [Category("CMYK Settings"), Description("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan
		{
			get { return XUtils.KeepAlive(this, mColor.Cyan); }
            set { mColor.Cyan = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The magenta intensity of the color (0 to 100).
        /// </summary>
        [Category("CMYK Settings"), Description("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta
		{
			get { return XUtils.KeepAlive(this, mColor.Magenta); }
			set { mColor.Magenta = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The yellow intensity of the color (0 to 100).
        /// </summary>
        [Category("CMYK Settings"), Description("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow
		{
			get { return XUtils.KeepAlive(this, mColor.Yellow); }
			set { mColor.Yellow = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The black intensity of the color (0 to 100).
        /// </summary>
        [Category("CMYK Settings"), Description("The black intensity of the color (0 to 100).")]
		public virtual int Black
		{
			get { return XUtils.KeepAlive(this, mColor.Black); }
			set { mColor.Black = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The alpha opacity of the color (0 to 255).
        /// </summary>
        [Category("Settings"), Description("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha
		{
            get { return XUtils.KeepAlive(this, mColor.Alpha); }
			set { mColor.Alpha = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The native color space for the color.
        /// </summary>
        [Category("Settings"), Description("The native color space for the color.")]
		public virtual int ColorSpace
        {
            get { return XUtils.KeepAlive(this, mColor.ColorSpace); }
            set { mColor.ColorSpace = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// The color as a System.Drawing.Color.
        /// </summary>
        [Category("Settings"), Description("The color as a System.Drawing.Color.")]
        public virtual System.Drawing.Color Color
        {
            // Built from the Alpha, Red, Green and Blue properties, so each channel is a separate
            // native read.
            get { return System.Drawing.Color.FromArgb(Alpha, Red, Green, Blue); }
            // Alpha is written last, after the three colour channels.
            set { Red = value.R; Green = value.G; Blue = value.B; Alpha = value.A; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Set the color.
        /// </summary>
        [Category("Settings"), Description("Set the color.")]
        public virtual void SetColor(XColor color)
        {
            // The color is copied into this wrapper's own native object, so the two wrappers
            // never share one and an owner sees the change.
            NColor.CopyColor(mColor, color.mColor);
            GC.KeepAlive(this); GC.KeepAlive(color);
        }
        #endregion
	}
}
