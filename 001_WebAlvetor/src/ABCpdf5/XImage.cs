using System;
#if CF || CF_COMPACT
#elif SILVERLIGHT
#else
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
#if MAC || NETCORE || NETSTANDARD || NET6
#else
using System.Drawing;
using System.Drawing.Imaging;
#endif
using System.IO;
using System.ComponentModel;
#if NETCORE || NETSTANDARD || NET6
#endif
#endif

namespace WebAlvetor.ABCpdf5 {
#if CF || CF_COMPACT
#elif SILVERLIGHT
#else
	/// <summary>
	/// Image class.
	/// </summary>
	[Category("Component"), Description("Image class.")]
	public class XImage : System.IDisposable	{
		internal NImage mImage;
		internal XImage mMask;
		internal bool mInvertMask;

		/// <summary>
		/// Image constructor.
		/// </summary>
		[Category("Settings"), Description("Image constructor.")]
		public XImage() {
			mImage = NImage.New();
			if(mImage.IsNull) {
				throw PDFException.Create(am.bkj(1512981770));
			}
		}

		/// <summary>
		/// XImage destructor.
		/// </summary>
		[Category("Settings"), Description("XPoint destructor.")]
		~XImage() {
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing) {
			if(!mImage.IsNull) {
				mImage.Delete();
				mImage = new NImage();
			}
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[Category("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(string path) {
			string error = null;
			mImage.SetFile(path, out error);
			System.GC.KeepAlive(this);
			if(error != null) {
				throw PDFException.Create(error);
			}
		}

		/// <summary>
		/// Load an image from data.
		/// </summary>
		[Category("Settings"), Description("Load an image from data.")]
		public virtual void SetData(byte[] data) {
			string error = null;
			mImage.SetData(data,data.Length,out error);
			System.GC.KeepAlive(this);
			if(error != null) {
				throw PDFException.Create(error);
			}
		}

		/// <summary>
		/// Assign a soft mask to the image.
		/// </summary>
		[Category("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert) {
			this.mMask = mask;
			this.mInvertMask = invert;
		}

		/// <summary>
		/// The type of image.
		/// </summary>
		[Category("Settings"), Description("The type of image.")]
		public virtual string Type {
			get { return XUtils.KeepAlive<string>(this,mImage.Type); }
		}

		/// <summary>
		/// The number of frames in the image.
		/// </summary>
		[Category("Settings"), Description("The number of frames in the image.")]
		public virtual int FrameCount {
			get { return XUtils.KeepAlive<int>(this,mImage.FrameCount); }
		}

		/// <summary>
		/// The currently selected frame.
		/// </summary>
		[Category("Settings"), Description("The currently selected frame.")]
		public virtual int Frame {
			get { return XUtils.KeepAlive<int>(this,mImage.Frame); }
			set { mImage.Frame = value; System.GC.KeepAlive(this); }
		}

		/// <summary>
		/// The width of the current frame (pixels).
		/// </summary>
		[Category("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width {
			get { return XUtils.KeepAlive<int>(this,mImage.Width); }
		}

		/// <summary>
		/// The height of the current frame (pixels).
		/// </summary>
		[Category("Settings"), Description("The height of the current frame (pixels).")]
		public virtual int Height {
			get { return XUtils.KeepAlive<int>(this,mImage.Height); }
		}

		/// <summary>
		/// The horizontal resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes {
			get { return XUtils.KeepAlive<double>(this,mImage.HRes); }
		}

		/// <summary>
		/// The vertical resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes {
			get { return XUtils.KeepAlive<double>(this,mImage.VRes); }
		}

		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[Category("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection {
			get { return new XRect(XUtils.KeepAlive<NRect>(this,mImage.Selection),Height,this); }
		}

		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear() {
			mImage.Clear();
			System.GC.KeepAlive(this);
		}
	}
#endif
}
