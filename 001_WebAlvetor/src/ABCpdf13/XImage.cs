/*
 * XImage wraps a native image handle (mImage) and loads it from a file, a byte array or a stream.
 * The public SetFile, SetData and SetStream methods build default XReadOptions and call the static
 * From* methods, which let the options object create a new XImage; CopyImage then moves that
 * image's handle and state into this instance and empties the source. Each property reads from the
 * native handle when the image is unmanaged, meaning it has no read options or its options report
 * IsUnmanaged; otherwise it uses cached fields or a mapping from the read module. Clear and
 * Dispose delete any file the image owns, dispose its read options, stream and document, and zero
 * the cached metrics. GC.KeepAlive follows native calls so that the finalizer cannot run while a
 * call on the handle is still in progress.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf13
{
	/// <summary>
	/// Image class.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Image class.")]
	public partial class XImage
		: IDisposable
	{
        /// <summary>
        /// Wraps an existing native image without taking ownership: mReleaseImage is false, so
        /// neither Dispose nor CopyImage will Delete this handle.
        /// </summary>
        internal XImage( NImage inImage )
        {
            mImage					= inImage;
            mReleaseImage			= false;
        }
        /// <summary>
		/// Image constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Image constructor.")]
		public XImage()
		{
			// mReleaseImage keeps its field default of true, so this instance owns and later
			// deletes the new handle. A failed allocation shows up as a null handle and raises an
			// exception.
			mImage					= ABCpdf14.Internal.NImage.New();

			if ( mImage.IsNull ) 
				throw PDFException.Create( Config.XmlPrefix + "2" );
		}

		/// <summary>
		/// XImage destructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XPoint destructor.")]
        ~XImage()
		{
			// Passes false so that FreeUnmanagedResources, which disposes other managed objects,
			// is skipped on the finalizer thread. The native handle and any owned file are still
			// released.
			Dispose( false );
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XImage.")]
		public void Dispose()
		{
			// Dispose(true) also disposes the read options, stream and document. SuppressFinalize
			// stops the finalizer from running the same release a second time.
			Dispose( true );
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XImage.")]

		public void Dispose(out XReadOptions outOptions, out Stream outStream)
		{
			// Hands the read options out first, along with the source stream when the image still
			// needs it open, so that Dispose finds those fields null and leaves them undisposed;
			// the caller then owns them. outStream is null when mNeedsOpenStream is false.
			ReleaseModuleResources(out outOptions, out outStream);
			Dispose();
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XImage.")]
		protected virtual void Dispose( bool disposing )
		{
			// Deletes the handle only when this instance owns it, then swaps in an empty handle so
			// a repeated Dispose sees IsNull and deletes nothing.
			if ( !mImage.IsNull ) 
			{
				if ( mReleaseImage )
					mImage.Delete();
				mImage				= new ABCpdf14.Internal.NImage();
			}
			// Resets the ownership flag to its default; the handle is empty at this point, so
			// nothing is deleted until a new handle is assigned.
			mReleaseImage			= true;
			
			// ensure any module resources are released as soon as possible
			ReleaseModuleResources();
      
			// Only explicit disposal disposes the read options, stream and document and zeroes the
			// cached metrics.
			if ( disposing )
				FreeUnmanagedResources();
			GC.KeepAlive(this);
		}

		#region Load

		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from a file.")]
		public static XImage FromFile(string path, XReadOptions options)
		{
			// A null options is replaced with defaults, so the read always goes through
			// options.NewImageFromFile with a read result built from 96, 96; the read result is
			// disposed as soon as the image exists.
			if (options == null)
				options = new XReadOptions();

			if (options != null)
			{
				XImage tempImage = null;
				using (XReadResult result = new XReadResult(96, 96))
					tempImage = options.NewImageFromFile(path, result);
				// Compares the path strings: NeedsFile becomes true only when the new image still
				// reads from the same path. Any other mReadPath, including null, leaves it false.
				tempImage.mNeedsPath = tempImage.mReadPath == path; // <-- check whether this new image references the source file
				return tempImage;
			}
			else
			{
				XImage tempImage = new XImage();
				tempImage.SetFileUnmanaged(path, options);
				return tempImage;
			}
		}
		/// <summary>
		/// Load an image from data.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from data.")]

		public static XImage FromData(byte[] data, XReadOptions options)
		{
			// Follows the same route as FromFile, but no needs flag is set, because a byte array
			// has no file or stream that must remain available.
			if (options == null)
				options = new XReadOptions();

			if (options != null)
			{
				using (XReadResult result = new XReadResult(96, 96))
					return options.NewImageFromData(data, result);
			}
			else
			{
				XImage tempImage = new XImage();
				tempImage.SetDataUnmanaged(data, options);
				return tempImage;
			}
		}
		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from a stream.")]
		public static XImage FromStream(Stream stream, XReadOptions options)
		{
			if (options == null)
				options = new XReadOptions();

			if (options != null)
			{
				XImage tempImage;
				using(XReadResult result = new XReadResult(96, 96))
					tempImage = options.NewImageFromStream(stream, result);
				// Stream has no == overload, so this compares references: NeedsStream is true only
				// when the image kept the very stream object the caller passed.
				tempImage.mNeedsOpenStream = tempImage.mReadStream == stream;// <-- check whether this new image references the source stream				
				return tempImage;
			}
			else
			{
				XImage tempImage = new XImage();
				tempImage.SetStreamUnmanaged(stream, options, false); //we want an exception if the stream passed has been disposed
				return tempImage;
			}
		}
		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from a file.")]
		public virtual void SetFile(string path)
		{
			// Clearing first releases the current contents. The image built by FromFile is then
			// moved into this instance by CopyImage, and that image is left empty.
			Clear();
			XReadOptions readOptions = null;
			
			if (readOptions == null)
				readOptions = new XReadOptions();

            //default behavior is to prefer Flash over VectorSWFModule
			readOptions.PreferFlashOverVectorSWFModule = true;
	
			XImage image = FromFile(path, readOptions);
			if (image != null)
				CopyImage(image, this);
		}

		/// <summary>
		/// Load an image from a file.
		/// </summary>
		internal void SetFileUnmanaged(string path, XReadOptions options)
		{
			// Unmanaged load: SetReadOptions configures the native handle before the read. The
			// native SetFile reports failure through a message string instead of throwing, and a
			// non-null message becomes a PDFException.
			Clear();

			SetReadOptions(options);

			string exceptionMsg = null;
			mImage.SetFile(path, out exceptionMsg);
			GC.KeepAlive(this);

			if (exceptionMsg != null)
				throw PDFException.Create(exceptionMsg);
		}
		/// <summary>
		/// Load an image from data.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from data.")]
		public virtual void SetData(byte[] data)
		{
			Clear();
			XReadOptions readOptions = null;
			
			if (readOptions == null)
				readOptions = new XReadOptions();

			readOptions.PreferFlashOverVectorSWFModule = true;
	
			XImage image = FromData(data, readOptions);
			if (image != null)
				CopyImage(image, this);
		}
		/// <summary>
		/// Load an image from data.
		/// </summary>
		internal void SetDataUnmanaged(byte[] data, XReadOptions options)
		{
			Clear();

			SetReadOptions(options);

			string exceptionMsg = null;
			// A null array is passed with a length of 0 instead of being dereferenced.
			mImage.SetData(data, data == null ? 0 : data.Length, out exceptionMsg);
			GC.KeepAlive(this);

			if (exceptionMsg != null)
				throw PDFException.Create(exceptionMsg);
		}
		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from a stream.")]
		public virtual void SetStream(Stream stream)
		{
			Clear();
			XReadOptions readOptions = null;
			
			if (readOptions == null)
				readOptions = new XReadOptions();

			//default behavior is to prefer Flash over VectorSWFModule
			readOptions.PreferFlashOverVectorSWFModule = true;
			// Rewinds the stream so that reading starts at byte 0 even if the caller has already
			// read from it; both Position and Seek need a seekable stream.
			if (stream.Position != 0)
				stream.Seek(0, SeekOrigin.Begin);
			// When the result still reads from this stream, FromStream sets mNeedsOpenStream, and
			// CopyImage carries that flag over, so NeedsStream reports true here.
			XImage image = FromStream(stream, readOptions);
			if (image != null)
				CopyImage(image, this);
		}
		private void SetReadOptions(XReadOptions options)
		{
			// Without options, module 0 and EPS defaults 0 are sent; otherwise the enum values of
			// ReadModule and ErrorHandling are sent as ints.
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
		#endregion

		/// <summary>
		/// Assign a soft mask to the image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert)
		{
			// Stores only the reference. Clear and Dispose leave the mask untouched, while
			// CopyImage moves it to the target and nulls it on the source.
			mMask					= mask;
			mInvertMask				= invert;
		}

		private bool IsUnmanaged()
		{
			return mReadOptions == null || mReadOptions.IsUnmanaged;
		}
        #region Properties
		/// <summary>
		/// The type of image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type of image.")]
		public virtual string Type
		{
			get 
			{
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.Type);

				// A managed image reports a type derived from its read module: Pdf, Svg and
				// OpenOffice give "genericdoc", both Xps modules give "genericvec", and any module
				// not listed gives an empty string.
				switch (mReadOptions.ReadModule)
				{
					case ReadModuleType.SwfVector: return "swfmod";
					case ReadModuleType.Xps: return "genericvec";
					case ReadModuleType.XpsAny: return "genericvec";
					case ReadModuleType.OpenOffice: 
					case ReadModuleType.Pdf: 
					case ReadModuleType.Svg: return "genericdoc";
					case ReadModuleType.RichTextFormat: return "genrtf";
				}

				return string.Empty;
			}
		}
		/// <summary>
		/// The number of frames in the image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of frames in the image.")]
		public virtual int FrameCount
		{
			get 
			{
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.FrameCount);

				return this.mFrameCount;
			}
		}
		/// <summary>
		/// The default frame rate for a moving image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The default frame rate for a moving image.")]
		public virtual double FrameRate
		{
			get 
			{ 
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.FrameRate);

				return this.mFrameRate;
			}
		}
		/// <summary>
		/// The currently selected frame.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The currently selected frame.")]
		public virtual int Frame
		{
			get 
			{
				return XUtils.KeepAlive(this, mImage.Frame);
			}
			set
			{
                // Frames are numbered from 1 to FrameCount. For example, with FrameCount 3 a value
                // of 4 throws, unless Type is "swfmod", in which case the value is passed to the
                // native image unchecked.
                if (value < 1 || value > this.FrameCount)
                {
                    if (this.Type != "swfmod")
                        throw new System.ArgumentOutOfRangeException();
                }

				mImage.Frame			= value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The width of the current frame (pixels).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The width of the current frame (pixels).")]
		public virtual int Width
		{
			get 
			{
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.Width);

				// The cached double is truncated toward zero, so 120.7 pixels reads as 120.
				return (int)this.mWidth;
			}
		}
		/// <summary>
		/// The height of the current frame (pixels).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The height of the current frame (pixels).")]
		public virtual int Height
		{
			get 
			{ 
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.Height);

				return (int)this.mHeight;
			}
		}
		/// <summary>
		/// Whether the image specifies the resolution.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the image specifies the resolution.")]
		public virtual bool HasRealRes
		{
			get 
			{
				// A managed image always reports false, and the native handle is not queried.
				return IsUnmanaged() && XUtils.KeepAlive(this, mImage.HasRealRes);
			}
		}
		/// <summary>
		/// The horizontal resolution of the current frame (DPI).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes
		{
			get 
			{ 
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.HRes);

				return this.mHRes;
			}
		}
		/// <summary>
		/// The vertical resolution of the current frame (DPI).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes
		{
			get 
			{
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.VRes);

				return this.mVRes;
			}
		}
		/// <summary>
		/// The orientation of the current frame.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The orientation of the current frame.")]
		public virtual int Orientation
		{
			get 
			{ 
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.Orientation);

				// A managed image always reports orientation 0; Orientation and AppliedOrientation
				// share this rule.
				return 0;
			}
		}
		/// <summary>
		/// The applied orientation of the current frame. 
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The applied orientation of the current frame.")]
		public virtual int AppliedOrientation
		{
			get 
			{ 
				if (IsUnmanaged())
					return XUtils.KeepAlive(this, mImage.AppliedOrientation);

				return 0;
			}
			set
			{ 
				// Only the native handle stores an applied orientation, so setting it on a managed
				// image throws.
				if (!IsUnmanaged())
					throw PDFException.Create(Config.XmlPrefix + "7");

				mImage.AppliedOrientation	= value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Get information about image.
		/// </summary>
		public virtual string GetInfo(string type)
		{
			// Goes straight to the native handle whatever the read module, unlike the properties
			// above.
			return mImage.GetInfo(type);
		}
		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The current selection rectangle.")]
		public virtual XRect Selection
		{
			get 
			{
				// The XRect is built from the native rectangle plus Height and this image; Height
				// follows the managed or unmanaged rule, while the rectangle always comes from the
				// native handle.
				return new XRect(XUtils.KeepAlive(this, mImage.Selection), Height, this);
			}
		}
		/// <summary>
		/// The physical bounds of the image in points.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The physical bounds of the image in points.")]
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
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the image can be added indirect.")]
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
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the file needs to exist.")]
		public virtual bool NeedsFile
		{
            // Set only by FromFile's path check, copied in by CopyImage, and reset by
            // ReleaseModuleResources.
            get { return this.mNeedsPath; }
		}
        /// <summary>
		/// Whether the stream needs be kept open.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the stream needs be kept open.")]
		public virtual bool NeedsStream
		{
            // Set by FromStream and cleared whenever the stream is handed out or disposed.
            get { return this.mNeedsOpenStream; }
		}
        #endregion

        #region Clear
		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Clears the image freeing up resources.")]
		public virtual void Clear()
		{
			// Runs in this order: the native content is cleared, then any owned file is deleted
			// and the path flags reset, then the options, stream and document are disposed and the
			// metrics zeroed. mMask and mReleaseImage are left unchanged.
			mImage.Clear();
			GC.KeepAlive(this);
			ReleaseModuleResources();
			FreeUnmanagedResources();
		}
		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Clears the image freeing up resources.")]

		public virtual void Clear(out XReadOptions outOptions, out Stream outStream)
		{
			// Detaches the options and the needed stream before Clear so that Clear does not
			// dispose them; the caller takes ownership.
			ReleaseModuleResources(out outOptions, out outStream);
			Clear();
		}
		private void ReleaseModuleResources(out XReadOptions outOptions, out Stream outStream)
		{
			// The options are always handed out, possibly as null. The stream is handed out only
			// while the image needs it open; otherwise it stays in place and
			// FreeUnmanagedResources disposes it later. mReadDoc is never handed out.
			outOptions = mReadOptions;
			mReadOptions = null;
			outStream = null;
			if (mNeedsOpenStream)
			{
				outStream = mReadStream;
				mReadStream = null;
				mNeedsOpenStream = false;
			}
		}
		
		private void ReleaseModuleResources()
		{			
			// Delete the file if this image owns it
			if (this.mOwnPath && mReadPath != null && File.Exists(mReadPath))
			{
				// Only a file that this image owns is deleted. Any failure to delete is swallowed
				// so that Clear and Dispose still finish, and the path fields below are reset
				// either way.
				try
				{
					File.Delete(mReadPath);
				}
				catch { }
			}
			mReadPath = null;
			mOwnPath = false;
            mNeedsPath = false;
		}

		/// <summary>
		/// Called from Clear and from Dispose(true). Each reference is nulled after disposal, so a
		/// second call disposes nothing twice.
		/// </summary>
		private void FreeUnmanagedResources()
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
			mNeedsOpenStream = false;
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
        
		private static void CopyImage(XImage from, XImage to)
		{
            // Moves the state rather than copying it: the target is cleared and its owned handle
            // deleted, then every field, including the ownership flag, is taken from the source.
            to.Clear();
			if ( !to.mImage.IsNull && to.mReleaseImage )
				to.mImage.Delete();
			to.mReleaseImage		= from.mReleaseImage;
			to.mImage				= from.mImage;
			
			to.mReadOptions			= from.mReadOptions;
			to.mReadPath			= from.mReadPath;
			to.mOwnPath				= from.mOwnPath;
            to.mNeedsPath			= from.mNeedsPath;
			to.mReadStream			= from.mReadStream;
            to.mReadDoc             = from.mReadDoc;
			to.mNeedsOpenStream		= from.mNeedsOpenStream;
			to.mDocCount			= from.mDocCount;
			to.mPageCount			= from.mPageCount;
			to.mFrameCount			= from.mFrameCount;
			to.mFrameRate			= from.mFrameRate;
			to.mWidth				= from.mWidth;
			to.mHeight				= from.mHeight;
			to.mHRes				= from.mHRes;
			to.mVRes				= from.mVRes;
			to.mMask				= from.mMask;
			to.mInvertMask			= from.mInvertMask;

			// detach the source image so it doesn't release any resources when it is destroyed
			from.mImage				= new ABCpdf14.Internal.NImage();
			from.mReadOptions		= null;
			from.mReadPath			= null;
			from.mReadStream		= null;
            from.mReadDoc           = null;
			from.mMask				= null;
			// mReadPath on the source is already null, so this Clear cannot delete the file now
			// owned by the target, even though from.mOwnPath may still be true.
			from.Clear();
		}

        //data
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal ABCpdf14.Internal.NImage       mImage;
        /// <summary>
        /// Whether this instance deletes mImage when it is disposed or replaced; it is false only
        /// for a handle wrapped through the internal constructor, and Dispose sets it back to true.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool							mReleaseImage = true;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XReadOptions                   mReadOptions; /* The XReadOptions used to create the XImage */

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string                         mReadPath;    /* The file the XImage reads from */
        /// <summary>
        /// When true, ReleaseModuleResources deletes the file at mReadPath.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal bool                           mOwnPath;
        /// <summary>
        /// Backs NeedsFile; true only while the image reads from the exact path it was loaded from.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool                            mNeedsPath;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Stream                         mReadStream;  /* The Stream the XImage reads from */
        /// <summary>
        /// Disposed by FreeUnmanagedResources and moved, never copied, by CopyImage.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Doc                            mReadDoc;
        /// <summary>
        /// Backs NeedsStream; decides whether ReleaseModuleResources(out, out) hands mReadStream
        /// out.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool                            mNeedsOpenStream;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal int                            mDocCount;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int                            mPageCount;
        /// <summary>
        /// The cached values below are filled outside this file, read by the properties only for
        /// managed images, and zeroed by FreeUnmanagedResources.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int                            mFrameCount;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double                         mFrameRate;
        /// <summary>
        /// Stored as doubles; the Width and Height properties truncate them to int.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double                         mWidth;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double                         mHeight;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double                         mHRes;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double                         mVRes;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XImage                         mMask;          /* The image mask */
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool                           mInvertMask;    /* Whether the image mask is inverted */
    }
}
