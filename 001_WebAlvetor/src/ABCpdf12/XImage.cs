/*
 * Wraps a native NImage handle that loads image input from a file, a byte array or a stream and
 * reports its frames, size, resolution and orientation. The static loaders go through
 * XReadOptions, which can leave the image in one of two modes. With no read options, or options
 * flagged unmanaged, properties query the native handle; otherwise they return cached fields such
 * as mWidth and mFrameCount. Besides the handle, the object may own a temp file, read options, a
 * source stream and a Doc. Clear and Dispose release these, while the out overloads first hand the
 * options and any needed stream back to the caller. Calls into mImage are followed by GC.KeepAlive
 * so the finalizer cannot delete the handle mid-call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12
{
    [Category("Component"), Description("Image class.")]
	public partial class XImage : IDisposable
	{
		/// <summary>
		/// Native handle. Dispose deletes it when owned and then replaces it with a default NImage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal NImage mImage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XReadOptions mReadOptions;
        /// <summary>
        /// Path the image was read from. When mOwnPath is set, the file belongs to this object and
        /// is deleted during cleanup.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal string mReadPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool mOwnPath;
        /// <summary>
        /// True when the image still reads from the caller's own path, so that file must stay in
        /// place.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mNeedsFile;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Stream mReadStream;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Doc mReadDoc;
        /// <summary>
        /// True when mReadStream is the caller's own stream; only then do the out overloads hand
        /// the stream back instead of disposing it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mNeedsStream;
        /// <summary>
        /// Cached values used in managed mode; CleanUpStreamAssociates resets all of them to zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int mDocCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int mPageCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int mFrameCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double mFrameRate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double mWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double mHeight;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double mHRes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double mVRes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XImage mMask;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool mInvertMask;
        /// <summary>
        /// When false, Dispose forgets the handle without deleting it; Dispose then sets the flag
        /// back to true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mOwnImage = true;

		[Category("Settings"), Description("Image constructor.")]
		public XImage()
		{
			this.mImage = NImage.New();
			// A null handle means allocation failed, so the constructor throws rather than return
			// an unusable object.
			if (mImage.IsNull)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create("Failed to initialize image, unspecified error.");
			}
		}

		[Category("Settings"), Description("XPoint destructor.")]
		~XImage()
		{
			// Finalizer path: only the native handle and any owned temp file are released, because
			// managed members may already have been finalized.
			Dispose(false);
		}

		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose(out XReadOptions outOptions, out Stream outStream)
		{
			// Detaching first keeps the read options and any needed stream out of the disposal
			// below, so the caller receives them undisposed. A stream that was not needed is still
			// disposed.
			CleanUpAssociates(out outOptions, out outStream);
			Dispose();
		}

		[Category("Settings"), Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing)
		{
			if (!(mImage.IsNull))
			{
				// A borrowed handle is only forgotten, not deleted.
				if (mOwnImage)
				{
					mImage.Delete();
				}
				mImage = new NImage();
			}
			mOwnImage = true;
			// Runs even from the finalizer, so an owned temp file is deleted either way.
			CleanUpFileAssociates();
			// Streams, read options and the Doc are managed objects and are released only on an
			// explicit Dispose.
			if (disposing)
			{
				CleanUpStreamAssociates();
			}
			GC.KeepAlive(this);
		}

        [Category("Settings"), Description("Load an image from a file.")]
        public static XImage FromFile(string path, XReadOptions options)
        {
            if (options == null)
            {
                // A null options argument is replaced with defaults, so every load goes through
                // XReadOptions.
                options = new XReadOptions();
            }
            XImage result = null;
            if (options != null)
            {
                // The read result is created with 96 and 96 and is disposed as soon as the image
                // is built; the image does not keep it.
                using (XReadResult readStatusOut = new XReadResult(96, 96))
                {
                    result = options.NewImageFromFile(path, readStatusOut);
                }
                // NeedsFile is true only when the loaded image still refers to exactly the path
                // the caller passed in.
                result.mNeedsFile = result.mReadPath == path;
            }
            else
            {
                result = new XImage();
                result.SetFile(path);
            }
            return result;
        }

        [Category("Settings"), Description("Load an image from data.")]
        public static XImage FromData(byte[] data, XReadOptions options)
        {
            if (options == null)
            {
                options = new XReadOptions();
            }
            if (options != null)
            {
                using (XReadResult readStatusOut = new XReadResult(96, 96))
                {
                    return options.NewImageFromData(data, readStatusOut);
                }
            }
            XImage result = new XImage();
            result.SetData(data);
            return result;
        }

        [Category("Settings"), Description("Load an image from a stream.")]
        public static XImage FromStream(Stream stream, XReadOptions options)
        {
            if (options == null)
            {
                options = new XReadOptions();
            }
            if (options != null)
            {
                XImage xImage;
                using (XReadResult readStatusOut = new XReadResult(96, 96))
                {
                    xImage = options.NewImageFromStream(stream, readStatusOut);
                }
                // The stream must stay open only when the loader kept the very stream passed in;
                // the two are compared by reference.
                xImage.mNeedsStream = xImage.mReadStream == stream;
                return xImage;
            }
            XImage result = new XImage();
            result.SetStream(stream);
            return result;
        }

		[Category("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(string path)
		{
			SetFile(path, null);
		}

		internal void SetFile(string path, XReadOptions options)
		{
			// Clear first releases the previous image and any temp file, stream or options, so a
			// reload starts from an empty state.
			Clear();
			ApplyOptions(options);
			string s;
			mImage.SetFile(path, out s);
			GC.KeepAlive(this);
			// The native call reports failure through a message string: non-null means the load
			// failed, and that text becomes the exception message.
			if (s != null)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create(s);
			}
		}

		[Category("Settings"), Description("Load an image from data.")]
		public virtual void SetData(byte[] data)
		{
			SetData(data, null);
		}

		internal void SetData(byte[] data, XReadOptions options)
		{
			Clear();
			ApplyOptions(options);
			string s;
			// A null array is passed to the native call with length 0.
			mImage.SetData(data, data == null ? 0 : data.Length, out s);
			GC.KeepAlive(this);
			if (s != null)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create(s);
			}
		}

		[Category("Settings"), Description("Load an image from a stream.")]
		public virtual void SetStream(Stream stream)
		{
			SetStream(stream, null, false);
		}

		private void ApplyOptions(XReadOptions options)
		{
			// Without options, the native reader gets module 0 and EPS defaults 0; otherwise
			// ReadModule and ErrorHandling are passed as their integer values.
			if (options == null)
			{
				mImage.SetModule(0);
				mImage.SetEPSDefaults(0);
			}
			else
			{
				mImage.SetModule((int)options.ReadModule);
				mImage.SetEPSDefaults((int)options.ErrorHandling);
			}
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert)
		{
			// Only the reference is stored. Dispose and Clear leave mMask alone, so the caller
			// keeps ownership of the mask image.
			mMask = mask;
			mInvertMask = invert;
		}

        private bool IsUnmanaged()
        {
            // Unmanaged mode means no read options, or options that report IsUnmanaged. After any
            // Clear, mReadOptions is null, so the properties fall back to native values.
            return mReadOptions == null || mReadOptions.IsUnmanaged;
        }

		[Category("Settings"), Description("The type of image.")]
		public virtual string Type
		{
			get
			{
                if (IsUnmanaged())
                {
                    return XUtils.KeepAlive<string>(this, mImage.Type);
                }
                // Managed mode names the type from the read module; for example, Pdf and Svg both
                // give "Vector PS Document". Any other module gives an empty string.
                switch (mReadOptions.ReadModule)
                {
                case ReadModuleType.SwfVector:
                    return "SWF/FLV Vector";
                case ReadModuleType.Xps:
                case ReadModuleType.XpsAny:
                    return "XPS";
                case ReadModuleType.OpenOffice:
                case ReadModuleType.Pdf:
                case ReadModuleType.Svg:
                    return "Vector PS Document";
                case ReadModuleType.RichTextFormat:
                    return "Rich Text Format";
                default:
                    return string.Empty;
                }
			}
		}

		[Category("Settings"), Description("The number of frames in the image.")]
		public virtual int FrameCount
		{
			get
			{
                if (IsUnmanaged())
                {
                    return XUtils.KeepAlive<int>(this, mImage.FrameCount);
                }
                return mFrameCount;
			}
		}

		[Category("Settings"), Description("The default frame rate for a moving image.")]
		public virtual double FrameRate
		{
			get
			{
                if (IsUnmanaged())
                {
                    return XUtils.KeepAlive<double>(this, mImage.FrameRate);
                }
                return mFrameRate;
			}
		}

		[Category("Settings"), Description("The currently selected frame.")]
		public virtual int Frame
		{
			get
			{
                // Read from the native handle in both modes, unlike FrameCount.
                return XUtils.KeepAlive<int>(this, mImage.Frame);
			}
			set
			{
                // Frames are numbered from 1. An out-of-range value throws unless Type is "SWF/FLV
                // Vector", which passes it on unchanged; for example, with FrameCount 3, setting 5
                // throws for any other type.
                if (value < 1 || value > FrameCount)
				{
					if (Type != "SWF/FLV Vector")
                    {
                        throw new ArgumentOutOfRangeException();
                    }
				}
				mImage.Frame = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width
		{
			get
			{
                if (IsUnmanaged())
                {
                    return XUtils.KeepAlive<int>(this, mImage.Width);
                }
                // The managed size is stored as a double and truncated here, so 612.9 becomes 612.
                return (int)mWidth;
			}
		}

		[Category("Settings"), Description("The height of the current frame (pixels).")]
		public virtual int Height
		{
			get
			{
                if (IsUnmanaged())
                {
                    return XUtils.KeepAlive<int>(this, mImage.Height);
                }
                return (int)mHeight;
			}
		}

		[Category("Settings"), Description("Whether the image specifies the resolution.")]
		public virtual bool HasRealRes
		{
			get
			{
                // Managed images always report false.
                return IsUnmanaged() && XUtils.KeepAlive<bool>(this, mImage.HasRealRes);
			}
		}

		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes
		{
			get
			{
				if (IsUnmanaged())
				{
					return XUtils.KeepAlive<double>(this, mImage.HRes);
				}
				return mHRes;
			}
		}

		[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes
		{
			get
			{
				if (IsUnmanaged())
				{
					return XUtils.KeepAlive<double>(this, mImage.VRes);
				}
				return mVRes;
			}
		}

		[Category("Settings"), Description("The orientation of the current frame.")]
		public virtual int Orientation
		{
			get
			{
                if (IsUnmanaged())
                {
                    return XUtils.KeepAlive<int>(this, mImage.Orientation);
                }
                // Managed images report 0, and the AppliedOrientation setter below throws for
                // them.
                return 0;
			}
		}

		[Category("Settings"), Description("The applied orientation of the current frame.")]
		public virtual int AppliedOrientation
		{
            get
            {
                if (IsUnmanaged())
                {
                    return XUtils.KeepAlive<int>(this, mImage.AppliedOrientation);
                }
                return 0;
            }
            set
            {
                if (!IsUnmanaged())
                {
                    throw WebAlvetor.ABCpdf14.PDFException.Create("Not supported by this rendering engine.");
                }
                mImage.AppliedOrientation = value;
                GC.KeepAlive(this);
            }
		}

		public virtual string GetInfo(string type)
		{
			return mImage.GetInfo(type);
		}

		[Category("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection
		{
			get
			{
                // The native rectangle is wrapped together with Height, which in managed mode
                // comes from the cached mHeight.
                return new XRect(XUtils.KeepAlive<NRect>(this, mImage.Selection), Height, this);
			}
		}

		[Category("Settings"), Description("The physical bounds of the image in points.")]
		public virtual XRect BoundingBox
		{
			get
			{
                return new XRect(XUtils.KeepAlive<NRect>(this, mImage.BoundingBox), Height, this);
			}
		}

		[Category("Settings"), Description("Whether the image can be added indirect.")]
		public virtual bool Indirect
		{
			get
			{
                return XUtils.KeepAlive<bool>(this, mImage.Indirect);
			}
		}

		[Category("Settings"), Description("Whether the file needs to exist.")]
		public virtual bool NeedsFile
		{
			get
			{
                return mNeedsFile;
			}
		}

		[Category("Settings"), Description("Whether the stream needs be kept open.")]
		public virtual bool NeedsStream
		{
			get
			{
                return mNeedsStream;
			}
		}

        [Category("Operation"), Description("Clears the image freeing up resources.")]
        public virtual void Clear()
        {
            mImage.Clear();
            GC.KeepAlive(this);
            CleanUpFileAssociates();
            CleanUpStreamAssociates();
        }

        [Category("Operation"), Description("Clears the image freeing up resources.")]
        public virtual void Clear(out XReadOptions outOptions, out Stream outStream)
        {
            CleanUpAssociates(out outOptions, out outStream);
            Clear();
        }

        private void CleanUpAssociates(out XReadOptions readOptions, out Stream readStream)
        {
            // Read options are always detached. The stream is detached only when NeedsStream is
            // set; otherwise it stays for CleanUpStreamAssociates to dispose.
            readOptions = mReadOptions;
            mReadOptions = null;
            readStream = null;
            if (mNeedsStream)
            {
                readStream = mReadStream;
                mReadStream = null;
                mNeedsStream = false;
            }
        }

        private void CleanUpFileAssociates()
        {
            // Only a file this object owns is deleted, never one the caller supplied. Delete
            // failures are ignored, so the fields below are still reset.
            if (mOwnPath && mReadPath != null && File.Exists(mReadPath))
            {
                try
                {
                    File.Delete(mReadPath);
                }
                catch
                {
                    //skip
                }
            }
            mReadPath = null;
            mOwnPath = false;
            mNeedsFile = false;
        }

        private void CleanUpStreamAssociates()
        {
            // Each member is disposed and then nulled, so a second cleanup does nothing.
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
            // Once mReadOptions is null the properties read the native handle, so these zeroed
            // values are only seen through direct field access.
            mDocCount = 0;
            mPageCount = 0;
            mFrameCount = 0;
            mFrameRate = 0;
            mWidth = 0;
            mHeight = 0;
            mHRes = 0;
            mVRes = 0;
        }
	}
}
