using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Drawing;

namespace WebAlvetor.ABCpdf5
{
    /// <summary>
    /// XRendering Class.
    /// </summary>
	[Category("Component")]
	[Description("XRendering Class.")]
    public class XRendering
    {
		/// <summary>
		/// Every setting lives in the native document, so mDoc must stay reachable while
		/// mRenderOpts is in use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc mDoc = null;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf14.Internal.NRenderOpts mRenderOpts;
				
		/// <summary>
		/// Render options are taken from the document rather than copied, so changes here apply to
		/// later renders of that document.
		/// </summary>
		internal XRendering(Doc inDoc)
		{
			mDoc = inDoc;
			// The render options belong to mDoc's native object. The GC.KeepAlive(mDoc) calls that
			// follow each access stop the document being collected while its options are read or
			// written.
			mRenderOpts = mDoc.mDoc.RenderOpts;
			GC.KeepAlive(mDoc);
		}
        /// <summary>
        /// The output resolution in dots per inch.
        /// </summary>
        [Category("Settings")]
		[Description("The output resolution in dots per inch.")]
		public virtual Double DotsPerInch
		{
			// DotsPerInch is kept alongside the separate X and Y settings. How the three interact
			// is decided on the native side.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.DotsPerInch); }
			set	{ mRenderOpts.DotsPerInch = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The horizontal output resolution in dots per inch.
        /// </summary>
        [Category("Settings")]
		[Description("The horizontal output resolution in dots per inch.")]
		public virtual Double DotsPerInchX
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.DotsPerInchX); }
			set	{ mRenderOpts.DotsPerInchX = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The vertical output resolution in dots per inch.
        /// </summary>
        [Category("Settings")]
		[Description("The vertical output resolution in dots per inch.")]
		public virtual Double DotsPerInchY
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.DotsPerInchY); }
			set	{ mRenderOpts.DotsPerInchY = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// A string representation of the output colorspace.
        /// </summary>
        [Category("Settings")]
		[Description("A string representation of the output colorspace.")]
		public virtual string ColorSpace
		{
			// Colour space is exchanged as a string and is not validated here.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.ColorSpaceString); }
			set	{ mRenderOpts.ColorSpaceString = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The output bits per color channel.
        /// </summary>
        [Category("Settings")]
		[Description("The output bits per color channel.")]
		public virtual Int32 BitsPerChannel
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.BitsPerChannel); }
			set	{ mRenderOpts.BitsPerChannel = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to anti-alias text.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to anti-alias text.")]
		public virtual Boolean AntiAliasText
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.AntiAliasText); }
			set	{ mRenderOpts.AntiAliasText = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to anti-alias polygons.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to anti-alias polygons.")]
		public virtual Boolean AntiAliasPolygons
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.AntiAliasPolygons); }
			set	{ mRenderOpts.AntiAliasPolygons = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to anti-alias images.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to anti-alias images.")]
		public virtual Boolean AntiAliasImages
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.AntiAliasImages); }
			set	{ mRenderOpts.AntiAliasImages = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to apply entire scene anti-aliasing.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to apply entire scene anti-aliasing.")]
		public virtual Boolean AntiAliasScene
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.AntiAliasScene); }
			set	{ mRenderOpts.AntiAliasScene = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The output file quality factor for lossy compression (0 to 100).
        /// </summary>
        [Category("Settings")]
		[Description("The output file quality factor for lossy compression (0 to 100).")]
		public virtual Int32 SaveQuality
		{
			// The documented range is 0 to 100. Values are passed through unchecked.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.SaveQuality); }
			set	{ mRenderOpts.SaveQuality = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The path to the default Gray ICC color profile.
        /// </summary>
        [Category("Settings")]
		[Description("The path to the default Gray ICC color profile.")]
		public virtual string IccGray
		{
			// The ICC settings are file paths handed to the native engine as given.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.IccGray); }
			set	{ mRenderOpts.IccGray = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The path to the default RGB ICC color profile.
        /// </summary>
        [Category("Settings")]
		[Description("The path to the default RGB ICC color profile.")]
		public virtual string IccRgb
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.IccRgb); }
			set	{ mRenderOpts.IccRgb = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The path to the default CMYK ICC color profile.
        /// </summary>
        [Category("Settings")]
		[Description("The path to the default CMYK ICC color profile.")]
		public virtual string IccCmyk
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.IccCmyk); }
			set	{ mRenderOpts.IccCmyk = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The path to the Output ICC color profile.
        /// </summary>
        [Category("Settings")]
		[Description("The path to the Output ICC color profile.")]
		public virtual string IccOutput
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.IccOutput); }
			set	{ mRenderOpts.IccOutput = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to apply overprint.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to apply overprint.")]
		public virtual Boolean Overprint
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.Overprint); }
			set	{ mRenderOpts.Overprint = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to render fields and annotations.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to render fields and annotations.")]
		public virtual Boolean DrawAnnotations
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.DrawAnnotations); }
			set	{ mRenderOpts.DrawAnnotations = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The named separation.
        /// </summary>
        [Category("Settings")]
		[Description("The named separation.")]
		public virtual string NamedSeparation
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.NamedSeparation); }
			set	{ mRenderOpts.NamedSeparation = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Halftone type and options.
        /// </summary>
        [Category("Settings")]
		[Description("Halftone type and options.")]
		public virtual string DefaultHalftone
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.DefaultHalftone); }
			set	{ mRenderOpts.DefaultHalftone = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// Whether to use embedded halftones.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to use embedded halftones.")]
		public virtual Boolean UseEmbeddedHalftone
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.UseEmbeddedHalftone); }
			set	{ mRenderOpts.UseEmbeddedHalftone = value; GC.KeepAlive(mDoc); }
		}
        /// <summary>
        /// The log for the last render.
        /// </summary>
        [Category("Settings")]
		[Description("The log for the last render.")]
		public virtual string Log
		{
			// Read-only. It reflects the most recent render of this document.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mRenderOpts.Log); }
		}

        /// <summary>
        /// Renders and saves the current area of the current page as data.
        /// </summary>
        [Category("Operation")]
		[Description("Renders and saves the current area of the current page as data.")]
		public virtual Byte[] GetData(string name)
		{
			// Renders using the current render options and the document's current page and area.
			// name is passed through to the native side.
			byte[] ret = WebAlvetor.ABCpdf14.Internal.XUtils.RenderGetData(mDoc.mDoc, name);
			// Keeps the document alive until native rendering has finished with mDoc.mDoc.
			GC.KeepAlive(mDoc);
			return ret;
		}
        /// <summary>
        /// Renders and saves the current area of the current page to a Bitmap.
        /// </summary>
        [Category("Operation")]
		[Description("Renders and saves the current area of the current page to a Bitmap.")]
        public virtual Bitmap GetBitmap()
		{
			// Produces a new Bitmap. The caller owns it and should dispose it.
			Bitmap ret = WebAlvetor.ABCpdf14.Internal.XUtils.RenderGetBitmap(mDoc.mDoc);
			GC.KeepAlive(mDoc);
			return ret;
		}
        /// <summary>
        /// Renders and saves the current area of the current page as a file.
        /// </summary>
        [Category("Operation")]
		[Description("Renders and saves the current area of the current page as a file.")]
		public virtual void Save(string path)
		{
			// Renders and writes to path using the current options.
			WebAlvetor.ABCpdf14.Internal.XUtils.RenderSave(mDoc.mDoc, path, false);
			GC.KeepAlive(mDoc);
		}
        /// <summary>
        /// Renders and saves the current area of the current page to a stream.
        /// </summary>
        [Category("Operation")]
		[Description("Renders and saves the current area of the current page to a stream.")]
		public virtual void Save(string name, Stream stream)
		{
			// Writes to a caller-supplied stream, which this method does not close.
			WebAlvetor.ABCpdf14.Internal.XUtils.RenderSave(mDoc.mDoc, name, stream, false);
			GC.KeepAlive(mDoc);
		}
    }
}
