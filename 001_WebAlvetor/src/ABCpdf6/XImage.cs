/*
 * Wraps a native NImage handle. The constructor allocates the handle, SetFile or SetData load
 * content into it, and the properties read back frame count, size, resolution and bounds. Native
 * load errors come back as strings and are raised as PDFException. Dispose or the finalizer
 * deletes the handle, and calls on the handle are followed by a KeepAlive on this object so the
 * finalizer cannot free it mid-call. SetMask only records a mask image and an invert flag in
 * managed fields.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6 {
	[Category("Component"), Description("Image class.")]
	public class XImage : IDisposable {
		/// <summary>
		/// Native handle; a null handle right after allocation is turned into an exception, so a
		/// constructed XImage starts with a live handle.
		/// </summary>
		internal NImage mImage;
		internal XImage mMask;
		/// <summary>
		/// Whether the image in mMask is to be applied inverted; set together with mMask in
		/// SetMask.
		/// </summary>
		internal bool mInvertMask;
		[Category("Settings"), Description("Image constructor.")]
		public XImage() {
			mImage = NImage.New();
			if (mImage.IsNull) {
				throw PDFException.Create(am.bkj(1512981770));
			}
		}
		[Category("Settings"), Description("XPoint destructor.")]
		~XImage() {
			Dispose(false);
		}
		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		[Category("Settings"), Description("Dispose of the XImage.")]
		protected virtual void Dispose(Boolean disposing) {
			// Deletes the native image only while a handle is held, then swaps in a default NImage
			// so the deleted handle is not used again. The same path runs whether disposing is
			// true or false.
			if (!mImage.IsNull) {
				mImage.Delete();
				mImage = new NImage();
			}
			// Keeps this object alive until the delete has finished.
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(string path) {
			string error = null;
			mImage.SetFile(path, out error);
			GC.KeepAlive(this);
			// The native loader reports failure through error instead of throwing; any non-null
			// message becomes a PDFException after the KeepAlive.
			if (error != null) {
				throw PDFException.Create(error);
			}
		}
		[Category("Settings"), Description("Load an image from data.")]
		public virtual void SetData(byte[] data) {
			string error = null;
			// A null array is passed with length 0 rather than being dereferenced.
			mImage.SetData(data, (data == null ? 0 : data.Length), out error);
			GC.KeepAlive(this);
			if (error != null) {
				throw PDFException.Create(error);
			}
		}
		[Category("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert) {
			// Only the reference is stored, with no native call, and the mask is not disposed by
			// this image.
			mMask = mask;
			mInvertMask = invert;
		}
		[Category("Settings"), Description("The type of image.")]
		public virtual string Type {
			get {
				return XUtils.KeepAlive(this, mImage.Type);
			}
		}
		[Category("Settings"), Description("The number of frames in the image.")]
		public virtual int FrameCount {
			get {
				return XUtils.KeepAlive(this, mImage.FrameCount);
			}
		}
		[Category("Settings"), Description("The currently selected frame.")]
		public virtual int Frame {
			get {
				return XUtils.KeepAlive(this, mImage.Frame);
			}
			set {
				// Changing the frame changes what Width, Height, HRes and VRes report.
				mImage.Frame = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width {
			get {
				return XUtils.KeepAlive(this, mImage.Width);
			}
		}
		[Category("Settings"), Description("The height of the current frame (pixels).")]
		public virtual int Height {
			get {
				return XUtils.KeepAlive(this, mImage.Height);
			}
		}
		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes {
			get {
				return XUtils.KeepAlive(this, mImage.HRes);
			}
		}
		[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes {
			get {
				return XUtils.KeepAlive(this, mImage.VRes);
			}
		}
		[Category("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection {
			get {
				// The native rectangle is passed to XRect together with the current frame's Height
				// and this image, which ties the rectangle to this image.
				return new XRect(XUtils.KeepAlive(this, mImage.Selection), Height, this);
			}
		}
		[Category("Settings"), Description("The physical bounds of the image in points.")]
		public virtual XRect BoundingBox {
			get {
				return new XRect(XUtils.KeepAlive(this, mImage.BoundingBox), Height, this);
			}
		}
		[Category("Settings"), Description("Whether the image can be added indirect.")]
		public virtual bool Indirect {
			get {
				return XUtils.KeepAlive(this, mImage.Indirect);
			}
		}
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear() {
			mImage.Clear();
			GC.KeepAlive(this);
		}
	}
}
