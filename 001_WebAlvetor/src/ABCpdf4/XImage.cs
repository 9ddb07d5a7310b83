/*
 * Owns a native image created on construction and exposes loading from a file or a byte array,
 * frame selection, and per-frame size and resolution. Native loading errors come back as an out
 * string and are rethrown as PDFException. There is no owner field, so disposing always deletes
 * the native image. Clear calls the native Clear but keeps the handle.
 */
using System;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf4 {
	[Category("Component"), Description("Image class.")]
	public class XImage
	: IDisposable {
		internal WebAlvetor.ABCpdf14.Internal.NImage mImage;
		/// <summary>
		/// Soft mask, held by reference and not copied; mInvertMask is its paired flag. Both are
		/// set together by SetMask.
		/// </summary>
		internal XImage mMask;
		internal bool mInvertMask;
		[Category("Settings"), Description("Image constructor.")]
		public XImage() {
			mImage = WebAlvetor.ABCpdf14.Internal.NImage.New();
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
		protected virtual void Dispose(bool disposing) {
			// Deletes the native image whether or not disposing is true. It then resets the handle
			// so the wrapper no longer refers to the deleted object.
			if ( mImage.IsNull == false ) {
				mImage.Delete();
				mImage = new WebAlvetor.ABCpdf14.Internal.NImage();
			}
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(string path) {
			// The native loader reports failure by setting this out string; null means success.
			string lpszErr = null;
			mImage.SetFile(path, out lpszErr);
			// Keeps this reachable until the native load has returned, before any exception is
			// thrown.
			GC.KeepAlive(this);
			if ( lpszErr != null ) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(lpszErr);
			}
		}
		[Category("Settings"), Description("Load an image from data.")]
		public virtual void SetData(byte[] data) {
			string lpszErr = null;
			// data must not be null, because data.Length is read before the native call. The whole
			// array length is passed, so there is no offset or partial load.
			mImage.SetData(data, data.Length, out lpszErr);
			GC.KeepAlive(this);
			if ( lpszErr != null ) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(lpszErr);
			}
		}
		[Category("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert) {
			// Only records the mask reference and the invert flag; the native image itself is not
			// changed here.
			mMask = mask;
			mInvertMask = invert;
		}
		[Category("Settings"), Description("The type of image.")]
		public virtual string Type {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mImage.Type);
			}
		}
		[Category("Settings"), Description("The number of frames in the image.")]
		public virtual int FrameCount {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mImage.FrameCount);
			}
		}
		[Category("Settings"), Description("The currently selected frame.")]
		public virtual int Frame {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mImage.Frame);
			}
			set {
				mImage.Frame = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mImage.Width);
			}
		}
		[Category("Settings"), Description("The height of the current frame (pixels).")]
		public virtual int Height {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mImage.Height);
			}
		}
		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mImage.HRes);
			}
		}
		[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mImage.VRes);
			}
		}
		[Category("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection {
			get {
				// Wraps the native selection in an XRect whose container height is this image's
				// pixel Height, so XRect.Rectangle flips Y against the image. Passing this as
				// owner stops disposal of the returned XRect from deleting the selection. For
				// example, Height 600 and a selection Top of 500 give a Rectangle Y of 100.
				return new XRect(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mImage.Selection), Height, this);
			}
		}
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear() {
			mImage.Clear();
			GC.KeepAlive(this);
		}
	}
}
