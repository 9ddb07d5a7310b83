/*
 * XImage wraps a native NImage handle and tracks the resources that one loaded image may depend
 * on: a path that the object may own, a read stream, a read document and read options. Images load
 * either natively through SetFile, SetData or SetStream, or through XReadOptions in the static
 * From methods. Read-module loads keep metrics in cached fields, and the accessors choose between
 * those fields and the native handle using Managed(). Clear and Dispose release the dependent
 * resources, and the Suppress-based overloads first hand the options and needed stream back to the
 * caller so they are not disposed.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11
{
	using System.IO;

	/// <summary>
	/// Image class.
	/// </summary>
	[Category("Component"), Description("Image class.")]
	public partial class XImage : IDisposable
	{
		#region Fields
		/// <summary>
		/// Native image handle; after disposal it is replaced by a default NImage, whose IsNull is
		/// what Dispose checks.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NImage             mImage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XReadOptions       mReadOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string             mReadPath;
		/// <summary>
		/// When true, DeletePath deletes the file at mReadPath.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool               mOwnPath;
		/// <summary>
		/// Set by FromFile when the loaded image still refers to the caller's path; exposed as
		/// NeedsFile.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool                        mPathNeeded;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Stream             mReadStream;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc                mReadDoc;
		/// <summary>
		/// Set by FromStream when the image still reads from the caller's stream; this decides
		/// whether Suppress hands the stream back.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool                        mStreamNeeded;
		/// <summary>
		/// The counts, sizes and resolutions below are the values the accessors return when
		/// Managed() is false; DeleteStream resets them all to zero.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int                mDocCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int                mPageCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int                mFrameCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double             mFrameRate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double             mWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double             mHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double             mHRes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double             mVRes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XImage             mMask;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool               mInvertMask;

		/// <summary>
		/// When false, Dispose drops the native handle without deleting it; Dispose then resets
		/// this flag to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool                        mAllowDelete = true;
		#endregion

		#region Constructors
		/// <summary>
		/// Image constructor.
		/// </summary>
		[Category("Settings"), Description("Image constructor.")]
		public XImage()
		{
			mImage = NImage.New();

			// A null handle from NImage.New() is reported as an out-of-memory failure instead of
			// leaving an unusable object.
			if (mImage.IsNull)
				throw PDFException.Create("Insufficient memory to create a new XImage.");
		}

		/// <summary>
		/// XPoint destructor.
		/// </summary>
		[Category("Settings"), Description("XPoint destructor.")]
		~XImage()
		{ Dispose(false); }
		#endregion

		#region Methods
		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose()
		{
			Dispose(true);
			// The finalizer is suppressed after a full dispose so that Dispose(false) does not run
			// again on the cleared object.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		public void Dispose(out XReadOptions outOptions, out Stream outStream)
		{
			// Suppress runs before Dispose so that DeleteStream finds the options and a needed
			// stream already detached, and the caller owns them instead.
			Suppress(out outOptions, out outStream);
			Dispose();
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing)
		{
			// Guarded so that repeated Dispose calls, or a finalizer run after Clear, do not
			// delete the same native handle twice.
			if (!mImage.IsNull)
			{
				if (mAllowDelete)
					mImage.Delete();

				mImage = new NImage();
			}

			mAllowDelete = true;
			DeletePath();

			// The stream, options and read document are managed objects, so they are disposed only
			// on an explicit Dispose and never from the finalizer.
			if (disposing)
				DeleteStream();

			// Keeps this object reachable until the native cleanup above has finished.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[Category("Settings"), Description("Load an image from a file.")]
		public static XImage FromFile(
			string path,
			XReadOptions options)
		{
			// A null options argument is replaced by default XReadOptions, so every load goes
			// through the read-options path.
			if (options == null)
				options = new XReadOptions();

			if (options != null)
			{
				XImage img = new XImage();
				// The read result exists only for the duration of the call and is disposed before
				// the image is returned.
				using (XReadResult result = new XReadResult())
					img = options.NewImageFromFile(path, result);
				// For example, if the read module kept reading from the given path itself,
				// mReadPath equals path and NeedsFile becomes true; a converted temporary file
				// gives false.
				img.mPathNeeded = (img.mReadPath == path);
				return img;
			}
			else
			{
				XImage img = new XImage();
				img.SetFile(path);
				return img;
			}
		}

		/// <summary>
		/// Load an image from data.
		/// </summary>
		[Category("Settings"), Description("Load an image from data.")]
		public static XImage FromData(
			byte[] data,
			XReadOptions options)
		{
			if (options == null)
				options = new XReadOptions();

			if (options != null)
				using (XReadResult result = new XReadResult())
					return options.NewImageFromData(data, result);
			else
			{
				XImage img = new XImage();
				img.SetData(data);
				return img;
			}
		}

		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		[Category("Settings"), Description("Load an image from a stream.")]
		public static XImage FromStream(
			Stream stream,
			XReadOptions options)
		{
			if (options == null)
				options = new XReadOptions();

			if (options != null)
			{
				XImage img;
				using (XReadResult result = new XReadResult())
					img = options.NewImageFromStream(stream, result);
				// Reference comparison: true only when the image holds the exact Stream instance
				// passed in, so the caller must keep it open (NeedsStream).
				img.mStreamNeeded = (img.mReadStream == stream);
				return img;
			}
			else
			{
				XImage img = new XImage();
				img.SetStream(stream);
				return img;
			}
		}

		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[Category("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(
			string path)
		{ SetFile(path, null); }

		/// <summary>
		/// Load an image from a file.
		/// </summary>
		internal void SetFile(
			string path,
			XReadOptions options)
		{
			// Clear frees any previous image and disposes stored options and stream before the new
			// load, so one XImage never mixes two sources.
			Clear();
			Assign(options);

			string err;
			mImage.SetFile(path, out err);
			// Keeps the wrapper alive across the native call so that the finalizer cannot delete
			// the handle mid-load.
			GC.KeepAlive(this);

			// The native loader reports failure through a non-null error string, which is turned
			// into a PDFException after the state is already cleared.
			if (err != null)
				throw PDFException.Create(err);
		}

		/// <summary>
		/// Load an image from data.
		/// </summary>
		[Category("Settings"), Description("Load an image from data.")]
		public virtual void SetData(
			byte[] data)
		{ SetData(data, null); }

		/// <summary>
		/// Load an image from data.
		/// </summary>
		internal void SetData(
			byte[] data,
			XReadOptions options)
		{
			Clear();
			Assign(options);

			string err;
			// A null array is passed with length 0, leaving the native side to report the error.
			mImage.SetData(data, data == null ? 0 : data.Length, out err);
			GC.KeepAlive(this);

			if (err != null)
				throw PDFException.Create(err);
		}

		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		[Category("Settings"), Description("Load an image from a stream.")]
		public virtual void SetStream(
			Stream stream)
		{ SetStream(stream, null, false); }

		void Assign(XReadOptions options)
		{
			// Without options, module and EPS defaults are both set to 0; with options, the enum
			// values are passed through as integers.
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

		/// <summary>
		/// Assign a soft mask to the image.
		/// </summary>
		[Category("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(
			XImage mask,
			bool invert)
		{
			// Only the reference is stored; this class never disposes or clears the mask, so its
			// lifetime stays with the caller.
			mMask = mask;
			mInvertMask = invert;
		}
		#endregion

		#region Accessors
		/// <summary>
		/// True when there are no read options or they are unmanaged; in that case properties come
		/// from the native handle, otherwise from the cached fields.
		/// </summary>
		bool Managed()
		{ return mReadOptions == null || mReadOptions.IsUnmanaged; }

		/// <summary>
		/// The type of image.
		/// </summary>
		[Category("Settings"), Description("The type of image.")]
		public virtual string Type
		{
			get
			{
				if (Managed()) return XUtils.KeepAlive<string>(this, mImage.Type);
				// For read-module images, the type is derived from the module: for example, Svg
				// and OpenOffice report "PDF", and any unlisted module reports an empty string.
				switch (mReadOptions.ReadModule)
				{
					case ReadModuleType.SwfVector: return "SWF";
					case ReadModuleType.Xps: return "XPS";
					case ReadModuleType.XpsAny: return "XPS";
					case ReadModuleType.OpenOffice: return "PDF";
					case ReadModuleType.Pdf: return "PDF";
					case ReadModuleType.Svg: return "PDF";
					case ReadModuleType.RichTextFormat: return "RTF";
					default: return string.Empty;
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
				if (Managed()) return XUtils.KeepAlive<int>(this, mImage.FrameCount);
				else return mFrameCount;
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
				if (Managed()) return XUtils.KeepAlive<double>(this, mImage.FrameRate);
				else return mFrameRate;
			}
		}

		/// <summary>
		/// The currently selected frame.
		/// </summary>
		[Category("Settings"), Description("The currently selected frame.")]
		public virtual int Frame
		{
			get { return XUtils.KeepAlive<int>(this, mImage.Frame); }
			
			set
			{
				// Valid frames are 1 to FrameCount; out-of-range values are still passed to the
				// native image when Type is "SWF".
				if (value < 1 || value > FrameCount)
				{
					if (Type != "SWF")
						throw new ArgumentOutOfRangeException();
				}

				mImage.Frame = value;

				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The width of the current frame (pixels).
		/// </summary>
		[Category("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width
		{
			get
			{
				// The cached width is a double and is truncated, so 612.7 becomes 612.
				if (Managed()) return XUtils.KeepAlive<int>(this, mImage.Width);
				else return (int)mWidth;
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
				if (Managed()) return XUtils.KeepAlive<int>(this, mImage.Height);
				else return (int)mHeight;
			}
		}

		/// <summary>
		/// Whether the image specifies the resolution.
		/// </summary>
		[Category("Settings"), Description("Whether the image specifies the resolution.")]
		public virtual bool HasRealRes
		{ get { return Managed() && XUtils.KeepAlive<bool>(this, mImage.HasRealRes); } }

		/// <summary>
		/// The horizontal resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes
		{
			get
			{
				if (Managed()) return XUtils.KeepAlive<double>(this, mImage.HRes);
				else return mHRes;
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
				if (Managed()) return XUtils.KeepAlive<double>(this, mImage.VRes);
				else return mVRes;
			}
		}

		/// <summary>
		/// The orientation of the current frame.
		/// </summary>
		[Category("Settings"), Description("The orientation of the current frame.")]
		public virtual int Orientation
		{
			get
			{
				if (Managed()) return XUtils.KeepAlive<int>(this, mImage.Orientation);
				else return 0;
			}
		}

		/// <summary>
		/// The applied orientation of the current frame.
		/// </summary>
		[Category("Settings"), Description("The applied orientation of the current frame.")]
		public virtual int AppliedOrientation
		{
			get
			{
				if (Managed()) return XUtils.KeepAlive<int>(this, mImage.AppliedOrientation);
				else return 0;
			}
			
			set
			{
				// Read-module images keep no native orientation, which is why Orientation reports
				// 0 for them and changes are rejected.
				if (!Managed())
					throw PDFException.Create("Cannot change the Applied Orientation of an image opened by another Read Module.");

				mImage.AppliedOrientation = value;

				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[Category("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection
		{ get { return new XRect(XUtils.KeepAlive<NRect>(this, mImage.Selection), Height, this); } }

		/// <summary>
		/// The physical bounds of the image in points.
		/// </summary>
		[Category("Settings"), Description("The physical bounds of the image in points.")]
		public virtual XRect BoundingBox
		{ get { return new XRect(XUtils.KeepAlive<NRect>(this, mImage.BoundingBox), Height, this); } }

		/// <summary>
		/// Whether the image can be added indirect.
		/// </summary>
		[Category("Settings"), Description("Whether the image can be added indirect.")]
		public virtual bool Indirect
		{ get { return XUtils.KeepAlive<bool>(this, mImage.Indirect); } }

		/// <summary>
		/// Whether the file needs to exist.
		/// </summary>
		[Category("Settings"), Description("Whether the file needs to exist.")]
		public virtual bool NeedsFile
		{ get { return mPathNeeded; } }

		/// <summary>
		/// Whether the stream needs be kept open.
		/// </summary>
		[Category("Settings"), Description("Whether the stream needs be kept open.")]
		public virtual bool NeedsStream
		{ get { return mStreamNeeded; } }
		#endregion

		#region Clearing
		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear()
		{
			mImage.Clear();
			GC.KeepAlive(this);
			DeletePath();
			// DeleteStream also zeroes the cached metrics, so after Clear a read-module image
			// reports zero sizes and frames.
			DeleteStream();
		}

		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear(out XReadOptions outOptions, out Stream outStream)
		{
			Suppress(out outOptions, out outStream);
			Clear();
		}

		/// <summary>
		/// Detaches the read options unconditionally but the stream only when NeedsStream is true;
		/// a stream that is not needed, and mReadDoc, stay attached and are disposed later by
		/// DeleteStream.
		/// </summary>
		void Suppress(out XReadOptions outOptions, out Stream outStream)
		{
			outOptions = mReadOptions;
			mReadOptions = null;

			outStream = null;
			if (mStreamNeeded)
			{
				outStream = mReadStream;
				mReadStream = null;
				mStreamNeeded = false;
			}
		}

		void DeletePath()
		{
			// Only a file this object owns is deleted, and deletion errors are swallowed so that
			// Clear and Dispose still finish resetting state.
			if (mOwnPath && mReadPath != null && File.Exists(mReadPath))
				try { File.Delete(mReadPath); } catch {}

			mReadPath = null;
			mOwnPath = false;

			mPathNeeded = false;
		}

		void DeleteStream()
		{
			// The options, stream and document are each disposed and nulled, so a second call
			// finds nothing to dispose.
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

			mStreamNeeded = false;

			mDocCount = 0;
			mPageCount = 0;
			mFrameCount = 0;
			mFrameRate = 0;
			mWidth = 0;
			mHeight = 0;
			mHRes = 0;
			mVRes = 0;
		}
		#endregion
	}
}
