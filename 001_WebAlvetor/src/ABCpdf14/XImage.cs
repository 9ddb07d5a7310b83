/*
 * Wraps a native image handle (NImage) for COM and .NET callers, and keeps track of the resources
 * that a load leaves behind. The static From* methods have XReadOptions build a new XImage. The
 * Set* methods clear this instance and then move a new image's state into it through Assign.
 * Property getters ask the native image when OwnResources holds, that is when there are no read
 * options or they are unmanaged, and otherwise return fields cached at load time. Clear, Dispose
 * and SplitResources decide which read options, stream, document and owned file are disposed,
 * deleted or handed back to the caller.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
    /// <summary>
    /// Image class.
    /// </summary>
    [
    Guid("D44DAB92-4489-451C-9AB0-E59DF13A2606"),
    ClassInterface(ClassInterfaceType.None),
    ProgId("ABCpdf14.Image"),
    ComDefaultInterface(typeof(Internal.IXImage)),
    ComVisible(true)
    ]
    [System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Image class.")]
    public partial class XImage : Internal.IXImage, IDisposable
    {
		#region -- Properties -----------------------------------
		/// <summary>
		/// When false, the native image belongs to someone else, so Dispose and Assign drop the
		/// handle without calling Delete on it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mOwnInternalData = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal NImage mImage;
		/// <summary>
		/// Read options that produced this image; non-null managed options switch the property
		/// getters to the cached fields below.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal XReadOptions mReadOptions;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal ReadModuleType mReadModule;
		/// <summary>
		/// Path the reader kept; if mOwnPath is set, ClearIOResources deletes this file when the
		/// image is cleared or disposed.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string mReadPath;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool mOwnPath;
		/// <summary>
		/// Set by FromFile only when the reader kept the very path it was given, meaning that file
		/// must stay on disk.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mNeedsFile;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Stream mReadStream;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Doc mReadDoc;
		/// <summary>
		/// Set by FromStream only when the reader kept the caller's own stream object;
		/// SplitResources then hands that stream back instead of leaving it to be disposed.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mNeedsStream;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int mDocCount;
		/// <summary>
		/// Cached metrics returned by the getters when OwnResources is false; ClearResources resets
		/// them all to zero.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int mPageCount;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int mFrameCount;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double mFrameRate;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double mWidth;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double mHeight;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal double mHRes, mVRes;
		/// <summary>
		/// Stored by reference only: ClearResources never disposes it, and Assign carries it
		/// across.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal XImage mMask;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool mInvertMask;
		#endregion

		/// <summary>
		/// Wraps an existing native image without taking ownership, so Dispose clears this wrapper
		/// but never deletes the native object.
		/// </summary>
		internal XImage(NImage inImage)
		{
			mImage = inImage;
			mOwnInternalData = false;
		}

		/// <summary>
		/// XImage constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Image constructor.")]
		public XImage()
		{
			// A null handle means the native allocation failed, and the constructor throws instead
			// of returning an unusable object.
			mImage = NImage.New();
			if (mImage.IsNull)
				throw PDFException.Create(AmStr.ExThree);
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		IComFactory Internal.IXImage.ComFactory => Internal.ComFactory.Instance;

		/// <summary>
		/// The returned wrapper is created with false, so it does not take ownership of the
		/// pointer.
		/// </summary>
		/// <summary>
		/// Hands the native image to library code, which passes ManagedInvoke.Data as its key.
		/// </summary>
		IntPtr Internal.IXImage.GetInternalData(IntPtr p)
		{
			// Any key other than ManagedInvoke.Data gets IntPtr.Zero. KeepAlive keeps this object
			// reachable until the pointer has been read, so the finalizer cannot delete the image
			// during the call.
			return p == Internal.ManagedInvoke.Data ? Internal.XUtils.KeepAlive(this, mImage.P) : IntPtr.Zero;
		}

		internal static NImage GetInternalData(Internal.IXImage image)
		{
			// A zero pointer, whether from a key mismatch or from an implementation that refuses,
			// is turned into an exception here so callers never wrap a null handle.
			IntPtr p = image.GetInternalData(Internal.ManagedInvoke.Data);
			if (p == IntPtr.Zero)
				throw PDFException.Create(AmStr.ExZero);

			return new NImage(false, p);
		}

		void Internal.IXImage.SetData(object data)
		{
			// An object that is not a byte array arrives as null through the "as" cast.
			this.SetData(data as byte[]);
		}

		#region IDisposable Members

		/// <summary>
		/// XImage destructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XPoint destructor.")]
		~XImage()
		{
            // The finalizer passes false, so only the native image and the owned file are
            // released, and other managed objects are not touched.
            this.Dispose(false);
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XImage.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XImage.")]
		public void Dispose(out XReadOptions outOptions, out Stream outStream)
		{
			// The split has to happen first: it detaches the options and any stream that is still
			// needed, so the Dispose call that follows cannot dispose them.
			SplitResources(out outOptions, out outStream);
			Dispose();
		}

		/// <summary>
		/// Dispose of the XImage.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing)
		{
            // Replacing the handle with an empty NImage makes a second Dispose a no-op for the
            // native part.
            if (!mImage.IsNull)
            {
                if (mOwnInternalData)
					mImage.Delete();
				mImage = new NImage();
			}

			// Restoring ownership to true lets an image that wrapped a borrowed handle own
			// whatever is loaded into it later.
			mOwnInternalData = true;
			ClearIOResources();

			// Options, stream and document are managed objects, so they are disposed only on an
			// explicit Dispose and never from the finalizer.
			if (disposing)
				ClearResources();

			GC.KeepAlive(this);
		}
		#endregion

        /// <summary>
		/// Load an image from a file.
		/// </summary>
		/// <param name="path">The full path to the image.</param>
		/// <param name="options">The read options for the image, null yields defaults.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from a file.")]
		public static XImage FromFile(string path, XReadOptions options)
		{
            // Null options are replaced with defaults, so the reader path below always runs.
            if (options == null)
                options = new XReadOptions();

            XImage rv = null;
            if (options != null)
            {
                // The result object only lives for the duration of the reader call and is disposed
                // right after it.
                using (XReadResult result = new XReadResult(96, 96))
                {
                    rv = options.NewImageFromFile(path, result);
                }

                // Reference-equal strings are not required; if the reader kept a path equal to the
                // caller's, for example "C:\a.png" both times, NeedsFile becomes true.
                rv.mNeedsFile = rv.mReadPath == path;
            }
            else
            {
                rv = new XImage();
                rv.SetFileUnmanaged(path, options);
            }

			return rv;
		}

		/// <summary>
		/// Load an image from data.
		/// </summary>
		/// <param name="data">The image data.</param>
		/// <param name="options">The read options for the image, null yields defaults.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from data.")]
		public static XImage FromData(byte[] data, XReadOptions options)
		{
			if (options == null)
				options = new XReadOptions();

            if (options != null)
            {
                using (XReadResult result = new XReadResult(96, 96))
                {
                    // The result is disposed when the return leaves the using block, after the
                    // image has been built.
                    return options.NewImageFromData(data, result);
                }
            }

            XImage rv = new XImage();
			rv.SetDataUnmanaged(data, options);
			return rv;
		}

        /// <summary>
		/// Load an image from a stream.
		/// </summary>
		/// <param name="stream">The image stream.</param>
		/// <param name="options">The read options for the image, null yields defaults.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from a stream.")]
		public static XImage FromStream(Stream stream, XReadOptions options)
		{
			if (options == null)
				options = new XReadOptions();

            if (options != null)
            {
                XImage rv;
                using (XReadResult result = new XReadResult(96, 96))
                {
                    rv = options.NewImageFromStream(stream, result);
                }

                // The check uses reference equality: NeedsStream is true only when the reader kept
                // this exact stream object, not a copy of it.
                rv.mNeedsStream = rv.mReadStream == stream;
                return rv;
            }

            XImage rv1 = new XImage();
			rv1.SetStreamUnmanaged(stream, options, false);
			return rv1;
		}

		/// <summary>
		/// Load an image from a file.
		/// </summary>
		/// <param name="path">The full path to the image.</param>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from a file.")]
		public virtual void SetFile(string path)
        {
			// The new image is built separately and then moved into this instance by Assign, so
			// this object's identity is kept for callers that hold it.
			Clear();
			XImage i = XImage.FromFile(path, null);
			if (i != null)
				Assign(i, this);
		}
        internal void SetFileUnmanaged(string path, XReadOptions options)
        {
			// Clearing first disposes earlier options, streams and owned files before the native
			// loader runs.
			Clear();
			this.SetReadOptions(options);
			string error = null;
			// The native call reports failure through the error text rather than by throwing, so a
			// non-null error is turned into a PDFException.
			this.mImage.SetFile(path, out error);
			GC.KeepAlive(this);
			if (error != null)
				throw PDFException.Create(error);
		}

		/// <summary>
		/// Load an image from data.
		/// </summary>
		/// <param name="data">The image data.</param>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from data.")]
		public virtual void SetData(byte[] data)
        {
			Clear();
			XImage i = XImage.FromData(data, null);
			if (i != null)
				Assign(i, this);
		}
        /// <summary>
        /// Load an image from the data of a stream. With fromCurrentPosition the data is read from
        /// where the stream stands (its caller has recorded that position); otherwise a seekable
        /// stream is read from its start.
        /// </summary>
        internal void SetStreamUnmanaged(Stream stream, XReadOptions options, bool fromCurrentPosition)
        {
			// Only seekable streams are rewound; a non-seekable stream is read from wherever it
			// stands.
			if (!fromCurrentPosition && stream.CanSeek)
				stream.Position = 0;
			using (MemoryStream copy = new MemoryStream())
			{
				// The whole remaining stream is copied into memory, so the caller's stream is not
				// kept after the load.
				stream.CopyTo(copy);
				SetDataUnmanaged(copy.ToArray(), options);
			}
		}

        internal void SetDataUnmanaged(byte[] data, XReadOptions options)
        {
			Clear();
			this.SetReadOptions(options);
			string error = null;
			// A null array is passed with length 0, and any failure is left to the native loader
			// to report as error text.
			this.mImage.SetData(data, (data == null) ? 0 : data.Length, out error);
			GC.KeepAlive(this);
			if (error != null)
				throw PDFException.Create(error);
		}

		/// <summary>
		/// Load an image from a stream.
		/// </summary>
		/// <param name="stream">The image stream.</param>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load an image from a stream.")]
		public virtual void SetStream(Stream stream)
        {
			Clear();
			XReadOptions options = null;
			// Reading Position or calling Seek throws NotSupportedException on a non-seekable
			// stream, so this method needs a seekable stream.
			if (stream.Position != 0)
				stream.Seek(0, SeekOrigin.Begin);
			XImage i = XImage.FromStream(stream, options);
			if (i != null)
				Assign(i, this);
		}

		private void SetReadOptions(XReadOptions options)
		{
			if (options != null)
			{
				// With no options, module 0 and defaults 0 are applied, so a reused native image
				// does not keep settings from an earlier load.
				this.mImage.SetModule((int)options.ReadModule);
				this.mImage.SetEPSDefaults((int)options.ErrorHandling);
			}
			else
			{
				this.mImage.SetModule(0);
				this.mImage.SetEPSDefaults(0);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Assign a soft mask to the image.
		/// </summary>
		/// <param name="mask">The soft mask image.</param>
		/// <param name="invert">Whether to invert the mask.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert)
        {
			mMask = mask;
			mInvertMask = invert;
		}

		private bool OwnResources()
		{
			// This is true for images read natively; for managed readers the native handle may not
			// describe the content, so the getters use cached fields instead.
			return (this.mReadOptions == null || this.mReadOptions.IsUnmanaged);
		}

		/// <summary>
		/// The type of image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type of image.")]
		public virtual string Type
        {
			get
			{
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.Type);

				// Managed readers report a type based on their read module; any module without a
				// case here yields an empty string.
				switch (this.mReadOptions.ReadModule)
				{
					case ReadModuleType.SwfVector:
						return AmStr.Two.Trim();
					case ReadModuleType.Xps:
						return AmStr.Three.Trim();
					case ReadModuleType.XpsAny:
						return AmStr.Three.Trim();
					case ReadModuleType.OpenOffice:
						return AmStr.FourVertical.Trim();
					case ReadModuleType.Pdf:
						return AmStr.FourVertical.Trim();
					case ReadModuleType.Svg:
						return AmStr.FourVertical.Trim();
					case ReadModuleType.RichTextFormat:
						return AmStr.Four.Trim();
					case ReadModuleType.FlashNative:
						return AmStr.Two.Trim();
					default:
						return string.Empty;
				}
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
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.FrameCount);
				else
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
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.FrameRate);
				else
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
			get { return XUtils.KeepAlive(this, this.mImage.Frame); }
			set
			{
				// Out-of-range frames, including 0 or FrameCount+1, throw unless Type equals the
				// string given for the SwfVector and FlashNative modules; then the value goes to
				// the native image unchecked.
				if (value < 1 || value > this.FrameCount)
					if (this.Type != AmStr.Two.Trim())
						throw new ArgumentOutOfRangeException();
				this.mImage.Frame = value;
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
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.Width);
				else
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
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.Height);
				else 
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
			// Images from managed readers always report false, whatever the cached resolution
			// fields hold.
			get { return (this.OwnResources() && XUtils.KeepAlive(this, this.mImage.HasRealRes)); }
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
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.HRes);
				else
					return this.mHRes;
			}
		}

		/// <summary>
		/// The vertical	resolution of the current frame (DPI).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes
        {
			get 
			{
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.VRes);
				else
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
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.Orientation);
				else
					return 0;
			}
		}

		/// <summary>
		/// The applied orientation.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The applied orientation of the current frame.")]
		public virtual int AppliedOrientation
        {
			get
			{
				if (this.OwnResources())
					return XUtils.KeepAlive(this, this.mImage.AppliedOrientation);
				else
					return 0;
			}
			set
			{
				// Orientation can only be applied to natively read images; for any other image the
				// setter throws before touching the handle.
				if (!this.OwnResources())
					throw PDFException.Create(AmStr.One);
				this.mImage.AppliedOrientation = value;
				GC.KeepAlive(this);
			}
		}
		
        public virtual string GetInfo(string type)
        {
            return this.mImage.GetInfo(type);
        }

		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The current selection rectangle.")]
		public virtual XRect Selection
        {
			// Height goes through OwnResources, so for a managed reader the rectangle is built
			// with the cached height, not the native one.
			get { return new XRect(XUtils.KeepAlive(this, this.mImage.Selection), this.Height, this); }
		}

		/// <summary>
		/// The physical bounds of the image in points.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The physical bounds of the image in points.")]
		public virtual XRect BoundingBox
        {
			get { return new XRect(XUtils.KeepAlive(this, this.mImage.BoundingBox), this.Height, this); }
		}

		/// <summary>
		/// Whether the image can be added indirect.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the image can be added indirect.")]
		public virtual bool Indirect
        {
			get { return XUtils.KeepAlive(this, this.mImage.Indirect); }
		}

		/// <summary>
		/// Whether the file needs to exist.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the file needs to exist.")]
		public virtual bool NeedsFile
        {
			get { return this.mNeedsFile; }
		}

		/// <summary>
		/// Whether the stream needs be kept open.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the stream needs be kept open.")]
		public virtual bool NeedsStream
        {
			get { return this.mNeedsStream; }
		}

		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Clears the image freeing up resources.")]
		public virtual void Clear()
        {
			// The native content is released first, then the owned file is deleted and the managed
			// resources are disposed; the mask reference is kept.
			this.mImage.Clear();
			GC.KeepAlive(this);
			this.ClearIOResources();
			this.ClearResources();
		}

		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Clears the image freeing up resources.")]
		public virtual void Clear(out XReadOptions outOptions, out Stream outStream)
		{
			// Detaching first lets the caller keep the options and any needed stream while
			// everything else is released.
			this.SplitResources(out outOptions, out outStream);
			this.Clear();
		}

		private void SplitResources(out XReadOptions outOptions, out Stream outStream)
        {
			// Options are always handed over, but the stream only when NeedsStream is set;
			// otherwise it stays and is disposed by the next Clear.
			outOptions = this.mReadOptions;
			this.mReadOptions = null;
			outStream = null;
			if (this.mNeedsStream)
            {
				outStream = this.mReadStream;
				this.mReadStream = null;
				this.mNeedsStream = false;
			}
		}
		
        private void ClearIOResources()
		{
			// Only a file this image owns is deleted. A failed delete is ignored so that Clear and
			// Dispose do not throw, and the path is forgotten either way.
			if (this.mOwnPath && this.mReadPath != null && File.Exists(this.mReadPath))
			{
				try
				{
					File.Delete(this.mReadPath);
				}
				catch
				{
				}
			}

			this.mReadPath = null;
			this.mOwnPath = false;
			this.mNeedsFile = false;
		}
		
        private void ClearResources() {
			// Each resource is disposed and then set to null, so calling this twice does not
			// dispose anything a second time.
			if (this.mReadOptions != null)
            {
				this.mReadOptions.Dispose();
				this.mReadOptions = null;
			}
			if (this.mReadStream != null)
            {
				this.mReadStream.Dispose();
				this.mReadStream = null;
			}
			if (this.mReadDoc != null)
            {
				this.mReadDoc.Dispose();
				this.mReadDoc = null;
			}

			this.mNeedsStream = false;
			this.mDocCount = 0;
			this.mPageCount = 0;
			this.mFrameCount = 0;
			this.mFrameRate = 0;
			this.mWidth = 0;
			this.mHeight = 0;
			this.mHRes = 0;
			this.mVRes = 0;
		}

		/// <summary>
		/// Moves every piece of state from a into b. Ownership of the native handle moves with it,
		/// and any native image b owned is deleted first.
		/// </summary>
		private static void Assign(XImage a, XImage b)
        {
			b.Clear();
			if (!b.mImage.IsNull && b.mOwnInternalData)
				b.mImage.Delete();
			b.mOwnInternalData = a.mOwnInternalData;
			b.mImage = a.mImage;
			b.mReadOptions = a.mReadOptions;
			b.mReadPath = a.mReadPath;
			b.mOwnPath = a.mOwnPath;
			b.mNeedsFile = a.mNeedsFile;
			b.mReadStream = a.mReadStream;
			b.mReadDoc = a.mReadDoc;
			b.mNeedsStream = a.mNeedsStream;
			b.mDocCount = a.mDocCount;
			b.mPageCount = a.mPageCount;
			b.mFrameCount = a.mFrameCount;
			b.mFrameRate = a.mFrameRate;
			b.mWidth = a.mWidth;
			b.mHeight = a.mHeight;
			b.mHRes = a.mHRes;
			b.mVRes = a.mVRes;
			b.mMask = a.mMask;
			b.mInvertMask = a.mInvertMask;
			// The references are nulled on a before a.Clear, so that call does not dispose the
			// options, stream or document, or delete the file, that b now holds. Because mReadPath
			// is null, ClearIOResources skips the delete even though mOwnPath is still set.
			a.mImage = new NImage();
			a.mReadOptions = null;
			a.mReadPath = null;
			a.mReadStream = null;
			a.mReadDoc = null;
			a.mMask = null;
			a.Clear();
		}
	}
}
