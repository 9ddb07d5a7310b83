using System;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using Strings = WebAlvetor.ABCpdf14.Internal.als;
namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// XImage class.
	/// </summary>
	[Category("Component")]
	[Description("Image class.")]
	public partial class XImage : IDisposable
	{
		/// <summary>
		/// Native image handle; released in Dispose only when mOwnImage is set, otherwise only
		/// detached.
		/// </summary>
		internal NImage mImage;
		internal XReadOptions mReadOptions = null;
		internal String mReadPath = null;
		/// <summary>
		/// Set when mReadPath is a file this object owns, so OnClearRead deletes it from disk.
		/// </summary>
		internal bool mOwnPath = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mNeedsFile = false;
		internal Stream mReadStream = null;
		internal Doc mReadDoc = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mNeedsStream = false;
		/// <summary>
		/// These cached values are what the getters report when a non-unmanaged read module
		/// produced the image; DisposeReadAllocations zeroes them.
		/// </summary>
		internal int mDocCount = 0;
		internal int mPageCount = 0;
		internal int mFrameCount = 0;
		internal double mFrameRate = 0;
		internal double mWidth = 0;
		internal double mHeight = 0;
		internal double mHRes = 0;
		internal double mVRes = 0;
		internal XImage mMask = null;
		internal bool mInvertMask = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mOwnImage = true;
		#region Setup

		/// <summary>
		/// Image constructor.
		/// </summary>
		[Category("Settings"), Description("Image constructor.")]
		public XImage()
		{
			mImage = NImage.New();
			if (mImage.IsNull) throw PDFException.Create(Strings.bkj(1512981770));
		}
		/// <summary>
		/// XImage destructor.
		/// </summary>
		[Category("Settings"), Description("XPoint destructor.")]
		~XImage()
		{
			// Finalizer path skips DisposeReadAllocations, so read options, stream and document
			// are disposed only by an explicit Dispose or Clear.
			Dispose(false);
		}
		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose(out XReadOptions outOptions, out Stream outStream)
		{
			// Restore runs first so the options and a still-needed stream are handed back before
			// Dispose would dispose them.
			Restore(out outOptions, out outStream);
			Dispose();
		}
		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing)
		{
			// The handle is replaced with an empty one, so a second Dispose or the finalizer after
			// Dispose does not delete it twice.
			if (!mImage.IsNull)
			{
				if (mOwnImage)
					mImage.Delete();
				mImage = new NImage();
			}
			// Reset so a later load through this object owns its native image again.
			mOwnImage = true;
			OnClearRead();
			if (disposing)
				DisposeReadAllocations();
			// Keeps this object alive until the native calls above finish, so the finalizer cannot
			// run mid-call.
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[Category("Settings"), Description("Load an image from a file.")]
		public static XImage FromFile(String path, XReadOptions options)
		{
			if (options != null)
			{
				XImage image = options.NewImageFromFile(path);
				// The file must stay on disk only when the read module kept the caller's path; if
				// it substituted its own copy, the caller's file is not needed.
				image.mNeedsFile = image.mReadPath == path;
				return image;
			}
			else
			{
				XImage image = new XImage();
				image.SetFile(path);
				return image;
			}
		}

		/// <summary>
		/// Load an image from data.
		/// </summary>
		[Category("Settings"), Description("Load an image from data.")]
		public static XImage FromData(byte[] data, XReadOptions options)
		{
			if (options != null)
				return options.NewImageFromData(data);
			else
			{
				XImage image = new XImage();
				image.SetData(data);
				return image;
			}
		}

		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		[Category("Settings"), Description("Load an image from a stream.")]
		public static XImage FromStream(Stream stream, XReadOptions options)
		{
			if (options != null)
			{
				XImage image = options.NewImageFromStream(stream);
				// Likewise the caller's stream must stay open only when the read module kept a
				// reference to that same stream.
				image.mNeedsStream = image.mReadStream == stream;
				return image;
			}
			else
			{
				XImage image = new XImage();
				image.SetStream(stream);
				return image;
			}
		}
		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[Category("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(String path)
		{
			SetFile(path, null);
		}
		internal void SetFile(String path, XReadOptions options)
		{
			// Clear first releases any earlier temp file, stream or options before the new load
			// replaces them.
			Clear();
			ApplyOptions(options);
			String error = null;
			// Failures come back through error rather than an exception, and are rethrown only
			// after the native call completes.
			mImage.SetFile(path, out error);
			GC.KeepAlive(this);
			if (error != null)
				throw PDFException.Create(error);
		}

		/// <summary>
		/// Load an image from data.
		/// </summary>
		[Category("Settings"), Description("Load an image from data.")]
		public virtual void SetData(byte[] data)
		{
			SetData(data, null);
		}
		internal void SetData(byte[] data, XReadOptions options)
		{
			Clear();
			ApplyOptions(options);
			String error = null;
			// A null array is passed with length 0.
			mImage.SetData(data, data == null ? 0 : data.Length, out error);
			GC.KeepAlive(this);
			if (error != null)
				throw PDFException.Create(error);
		}
		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		[Category("Settings"), Description("Load an image from a stream.")]
		public virtual void SetStream(Stream stream)
		{
			SetStream(stream, null, false);
		}
		void ApplyOptions(XReadOptions it)
		{
			if (it == null)
			{
				// Without options, module and EPS defaults are reset to 0 so settings from an
				// earlier load do not carry over.
				mImage.SetModule(0);
				mImage.SetEPSDefaults(0);
			}
			else
			{
				mImage.SetModule((int)it.ReadModule);
				mImage.SetEPSDefaults((int)it.ErrorHandling);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Assign a soft mask to the image.
		/// </summary>
		[Category("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert)
		{
			mMask = mask;
			mInvertMask = invert;
		}
		bool IsManagedBacked()
		{
			// True both without options and with an unmanaged module; in those cases the native
			// image holds the real values, otherwise the cached fields do.
			return mReadOptions == null || mReadOptions.IsUnmanaged;
		}

		/// <summary>
		/// The type of image.
		/// </summary>
		[Category("Settings"), Description("The type of image.")]
		public virtual String Type
		{ 
			get 
			{
				if (IsManagedBacked())
					return XUtils.KeepAlive(this, mImage.Type);
				// For other read modules the type is fixed per module; an unlisted module yields
				// an empty string.
				switch (mReadOptions.ReadModule)
				{
					case ReadModuleType.SwfVector: return Strings.bkj(1512995564);
					case ReadModuleType.Xps: return Strings.bkj(1512995578);
					case ReadModuleType.XpsAny: return Strings.bkj(1512995578);
					case ReadModuleType.OpenOffice: return Strings.bkj(1512995568);
					case ReadModuleType.Pdf: return Strings.bkj(1512995568);
					case ReadModuleType.Svg: return Strings.bkj(1512995568);
					default: return String.Empty;
				}
			}
		}
		/// <summary>
		/// The number of frames in the image.
		/// </summary>
		[Category("Settings"), Description("The number of frames in the image.")]
		public virtual int FrameCount
		{ 
			get
			{
				if (IsManagedBacked())
					return XUtils.KeepAlive(this, mImage.FrameCount);
				return mFrameCount;
			}
		}
		/// <summary>
		/// The default frame rate for a moving image.
		/// </summary>
		[Category("Settings"), Description("The default frame rate for a moving image.")]
		public virtual double FrameRate
		{ 
			get
			{
				if (IsManagedBacked())
					return XUtils.KeepAlive(this, mImage.FrameRate);
				return mFrameRate;
			}
		}
		/// <summary>
		/// The currently selected frame.
		/// </summary>
		[Category("Settings"), Description("The currently selected frame.")]
		public virtual int Frame
		{
			get { return XUtils.KeepAlive(this, mImage.Frame); }
			set { mImage.Frame = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// The width of the current frame (pixels).
		/// </summary>
		[Category("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width 
		{ 
			get 
			{
				if (IsManagedBacked())
					return XUtils.KeepAlive(this, mImage.Width);
				// Cached size is stored as double and truncated here, so 99.9 reports 99.
				return (int)mWidth;
			} 
		}
		/// <summary>
		/// The height of the current frame (pixels).
		/// </summary>
		[Category("Settings"), Description("The height of the current frame (pixels).")]
		public virtual int Height 
		{ 
			get
			{
				if (IsManagedBacked())
					return XUtils.KeepAlive(this, mImage.Height);
				return (int)mHeight;
			} 
		}

		/// <summary>
		/// Whether the image specifies the resolution.
		/// </summary>
		[Category("Settings"), Description("Whether the image specifies the resolution.")]
		public virtual bool HasRealRes
		{ 
			get 
			{
				// Images from non-unmanaged read modules always report no real resolution.
				return IsManagedBacked() ? XUtils.KeepAlive(this, mImage.HasRealRes) : false;
			} 
		}
		/// <summary>
		/// The horizontal resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes
		{ 
			get
			{
				if (IsManagedBacked())
					return XUtils.KeepAlive(this, mImage.HRes);
				return mHRes;
			}
		}
		/// <summary>
		/// The vertical resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes
		{ 
			get
			{
				if (IsManagedBacked())
					return XUtils.KeepAlive(this, mImage.VRes);
				return mVRes;
			}
		}
		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[Category("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection 
		{
			get
			{
				// Height is passed so the rectangle can convert between top-down and bottom-up
				// coordinates.
				return new XRect(XUtils.KeepAlive(this, mImage.Selection), this.Height, this);
			}
		}
		/// <summary>
		/// The physical bounds of the image in points.
		/// </summary>
		[Category("Settings"), Description("The physical bounds of the image in points.")]
		public virtual XRect BoundingBox 
		{
			get
			{
				return new XRect(XUtils.KeepAlive(this, mImage.BoundingBox), this.Height, this);
			}
		}
		/// <summary>
		/// Whether the image can be added indirect.
		/// </summary>
		[Category("Settings"), Description("Whether the image can be added indirect.")]
		public virtual bool Indirect
		{ 
			get 
			{
				return XUtils.KeepAlive(this, mImage.Indirect);
			} 
		}
		/// <summary>
		/// Whether the file needs to exist.
		/// </summary>
		[Category("Settings"), Description("Whether the file needs to exist.")]
		public virtual bool NeedsFile 
		{ 
			get { return mNeedsFile; } 
		}
		/// <summary>
		/// Whether the stream needs be kept open.
		/// </summary>
		[Category("Settings"), Description("Whether the stream needs be kept open.")]
		public virtual bool NeedsStream 
		{ 
			get { return mNeedsStream; } 
		}
		#endregion
		#region Operations

		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear()
		{
			// Native data is cleared before the temp file is deleted, so the file is not removed
			// while still in use.
			mImage.Clear();
			GC.KeepAlive(this);
			OnClearRead();
			DisposeReadAllocations();
		}
		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear(out XReadOptions outOptions, out Stream outStream)
		{
			Restore(out outOptions, out outStream);
			Clear();
		}
		/// <summary>
		/// Hands ownership of the options, and of the stream only if it must stay open, to the
		/// caller; the fields are nulled so the following Clear or Dispose does not dispose them.
		/// </summary>
		void Restore(out XReadOptions outOptions, out Stream outStream)
		{
			outOptions = mReadOptions;
			mReadOptions = null;
			outStream = null;
			if (mNeedsStream)
			{
				outStream = mReadStream;
				mReadStream = null;
				mNeedsStream = false;
			}
		}
		void OnClearRead()
		{
			// Only a file this object owns and that still exists is deleted; deletion failures are
			// ignored so clearing never throws.
			if (mOwnPath && mReadPath != null && File.Exists(mReadPath))
			{
				try
				{
					File.Delete(mReadPath);
				}
				catch
				{
				}
			}
			mReadPath = null;
			mOwnPath = false;
			mNeedsFile = false;
		}
		void DisposeReadAllocations()
		{
			if (mReadOptions != null)
			{
				mReadOptions.Dispose();
				mReadOptions = null;
			}
			if (mReadStream != null)
			{
				mReadStream.Dispose();
				mReadStream = null;
			}
			if (mReadDoc != null)
			{
				mReadDoc.Dispose();
				mReadDoc = null;
			}
			mNeedsStream = false;
			mDocCount = mPageCount = mFrameCount = 0;
			mFrameRate = mWidth = mHeight = mHRes = mVRes = 0;
		}
		#endregion
	}
}
