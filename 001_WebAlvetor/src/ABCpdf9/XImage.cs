using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
//
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Security.Permissions;
//
namespace WebAlvetor.ABCpdf9
{
	#region XImage

	/// <summary>
	/// Image class.
	/// </summary>
	[Category("Component")]
	[Description("Image class.")]
  public partial class XImage : IDisposable
  {
    #region Constructors

    /// <summary>
    /// Image constructor.
    /// </summary>
    [Category("Settings")]
    [Description("Image constructor.")]
    public XImage()
    {
			// The native image is created at once, so a failed allocation surfaces here rather
			// than on first use.
			mImage = NImage.New();
			if (mImage.IsNull)
			{
				throw PDFException.Create(am.bkj(1512981770));
			}
    }

    #endregion

    #region Destructors

    /// <summary>
    /// XImage destructor.
    /// </summary>
    [Category("Settings")]
    [Description("XPoint destructor.")]
    ~XImage()
    {
      Dispose(false);
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Dispose of the XImage.
    /// </summary>
    /// <seealso cref="M:System.IDisposable.Dispose"></seealso>
    [Category("Settings")]
    [Description("Dispose of the XImage.")]
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Dispose of the XImage.
    /// </summary>
    /// <remarks>When reading from a path or stream, calling this version 
    /// of Dispose will release the underlying resource rather than closing it.</remarks>
    [Category("Settings")]
    [Description("Dispose of the XImage.")]
    public void Dispose(out XReadOptions outOptions, out Stream outStream)
    {
      // Ownership of the options and of any stream still needed moves to the caller first, so the
      // Dispose that follows does not close them.
      DetachReadResources(out outOptions, out outStream);
      Dispose();
    }

    /// <summary>
    /// Dispose of the XImage.
    /// </summary>
    [Category("Settings")]
    [Description("Dispose of the XImage.")]
    protected virtual void Dispose(bool disposing)
    {
			// Deletes the native image only when this object owns it, then swaps in an empty
			// handle so a second Dispose or the finalizer does nothing.
			if (!mImage.IsNull)
      {
				if (mOwnsImage)
				{
					mImage.Delete();
				}
				mImage = new NImage();
      }
			// Reset to true so the object is back in its default state for any later load.
			mOwnsImage = true;
      // Runs on both the finalizer and the Dispose paths, so a temporary file owned by this image
      // is removed even if Dispose is never called.
      ReleaseReadPath();
      // Managed objects such as the options, stream and Doc are disposed only on the Dispose path;
      // from the finalizer they may already have been collected.
      if (disposing)
      {
        ResetReadState();
      }
			// Keeps this object reachable until the native calls above have finished, so the
			// finalizer cannot run part way through.
			GC.KeepAlive(this);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Load an image from a file.
    /// </summary>
    /// <remarks>Loads an image file. The loaded image can be manipulated in a variety of ways. See remarks.</remarks>
    /// <example>
    /// <para>Loading an image without specifying any options:</para>
    /// <code>
    /// using (XImage image = XImage.FromFile(@"C:\my\photo.jpg", null))
    /// {
    ///   // Writing an image without specified resolution to 
    ///   // a document will result in it being scaled to 72 dpi.
    ///   image.SetResolution(200, 200);
    ///   theDoc.AddImage(image);
    /// }
    /// </code>
    /// <para>Loading an image with a read option:</para>
    /// <code>
    /// using (XReadOptions readOptions = new XReadOptions())
    /// {
    ///     readOptions.ReadModule = ReadModuleType.RasterAny;
    ///     using (XImage image = XImage.FromFile(@"C:\my\drawing.svg", readOptions))
    ///     {
    ///         theDoc.AddImage(image);
    ///     }
    /// }
    /// </code>
    /// </example>
    [Category("Settings")]
    [Description("Load an image from a file.")]
    public static XImage FromFile(string path, XReadOptions options)
    {
			// With options the options object loads the image; NeedsFile is set only when the
			// loaded image still reads from the very path given, so the file must stay.
			if (options != null)
			{
				XImage image = options.NewImageFromFile(path);
				image.mNeedsFile = image.mReadPath == path;
				return image;
			}
			XImage result = new XImage();
      // Without options the native module is used with module 0 and error handling 0.
      result.SetFile(path);
			return result;
    }

    /// <summary>
    /// Load an image from data.
    /// </summary>
    /// <remarks>
    /// <para>This method can be used to load in-memory image data. See <see cref="M:WebAlvetor.ABCpdf9.XImage.FromFile(System.String,WebAlvetor.ABCpdf9.XReadOptions)"></see> for details.
    /// </para>
    /// <para>Only the unmanaged image loading module supports FromData. Use <see cref="M:WebAlvetor.ABCpdf9.XImage.FromStream(System.IO.Stream,WebAlvetor.ABCpdf9.XReadOptions)"></see> for 
    /// any other loading module.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("Load an image from data.")]
    public static XImage FromData(byte[] data, XReadOptions options)
    {
			if (options != null)
			{
				// Unlike FromFile and FromStream nothing is marked as needed, since the data is
				// handed over in full.
				return options.NewImageFromData(data);
			}
			XImage result = new XImage();
      result.SetData(data);
      return result;
    }

    /// <summary>
    /// Load an image from a stream.
    /// </summary>
    /// <remarks>
    /// <para>This method can be used to load image data from a stream. See 
    /// <see cref="M:WebAlvetor.ABCpdf9.XImage.FromFile(System.String,WebAlvetor.ABCpdf9.XReadOptions)"></see> for details.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("Load an image from a stream.")]
    public static XImage FromStream(Stream stream, XReadOptions options)
    {
			if (options != null)
			{
				// NeedsStream is true only when the image kept the caller's own stream, which must
				// then stay open until the image is cleared or disposed.
				XImage image = options.NewImageFromStream(stream);
				image.mNeedsStream = image.mReadStream == stream;
				return image;
			}
			XImage result = new XImage();
      result.SetStream(stream);
			return result;
    }

    /// <summary>
    /// Load an image from a file.
    /// </summary>
    /// <remarks>
    /// <para>This method is equivalent to calling <see cref="M:WebAlvetor.ABCpdf9.XImage.FromFile(System.String,WebAlvetor.ABCpdf9.XReadOptions)">FromFile</see>.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("Load an image from a file.")]
    public virtual void SetFile(string path)
    {
      SetFile(path, null);
    }
    
    internal void SetFile(string path, XReadOptions options)
    {
      // Clearing first drops any earlier image, temporary file, options and stream before the new
      // load begins.
      Clear();
      ApplyReadOptions(options);
			string err = null;
			// The native loader reports failure through err rather than throwing; a null err means
			// success.
			mImage.SetFile(path, out err);
			GC.KeepAlive(this);
			if (err != null)
			{
				throw PDFException.Create(err);
			}
    }

    /// <summary>
    /// Load an image from data.
    /// </summary>
    /// <remarks>
    /// <para>This method is equivalent to calling <see cref="M:WebAlvetor.ABCpdf9.XImage.FromData(System.Byte[],WebAlvetor.ABCpdf9.XReadOptions)">FromData</see>.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("Load an image from data.")]
    public virtual void SetData(byte[] data)
    {
      SetData(data, null);
    }

    internal void SetData(byte[] data, XReadOptions options)
    {
      Clear();
      ApplyReadOptions(options);
      string err = null;
			// A null array is passed on with a length of 0, so the native loader reports the error
			// instead of a NullReferenceException here.
			mImage.SetData(data, data == null ? 0 : data.Length, out err);
			GC.KeepAlive(this);
			if (err != null)
			{
				throw PDFException.Create(err);
			}
    }

    /// <summary>
    /// Load an image from a stream.
    /// </summary>
    /// <remarks>
    /// <para>This method is equivalent to calling <see cref="M:WebAlvetor.ABCpdf9.XImage.FromStream(System.IO.Stream,WebAlvetor.ABCpdf9.XReadOptions)">FromStream</see>.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("Load an image from a stream.")]
    public virtual void SetStream(Stream stream)
    {
      SetStream(stream, null, false);
    }

    private void ApplyReadOptions(XReadOptions options)
    {
      if (options == null)
      {
        // Null options mean module 0 and error handling 0 for the native image.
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
    /// <remarks>
    /// <para>The image can be used as a soft mask in another image by specifying it as the argument for 
    /// this method.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("Assign a soft mask to the image.")]
    public virtual void SetMask(XImage mask, bool invert)
    {
      // Only the reference is stored; the mask image must stay alive and undisposed while this
      // image is in use.
      mMask = mask;
      mInvertMask = invert;
    }

		private bool IsNativeRead()
		{
			// Without read options, or with unmanaged options, all image details come from the
			// native image; otherwise they come from the cached fields set by the read.
			return mReadOptions == null || mReadOptions.IsUnmanaged;
		}

    #endregion

    #region Properties

    /// <summary>
    /// The type of image.
    /// </summary>
    /// <remarks>
    /// <para>Discover the type of image.</para>
    /// <example>
    /// <para>A selection of types include the following:</para>
    /// <list type="table">
    ///   <listheader>
    ///     <term>Type</term>
    ///     <description>Description</description>
    ///   </listheader>
    ///   <item>
    ///     <term>JPG</term>
    ///     <description>Baseline JPEG.</description>
    ///   </item>
    ///   <item>
    ///     <term>PNG</term>
    ///     <description>Portable Network Graphics.</description>
    ///   </item>
    ///   <item>
    ///     <term>GIF</term>
    ///     <description>Compuserve GIF.</description>
    ///   </item>
    ///   <item>
    ///     <term>TIFF</term>
    ///     <description>TIFF (any). If the type of TIFF is reported, it may not be supported.</description>
    ///   </item>
    ///   <item>
    ///     <term>ICO</term>
    ///     <description>Icon.</description>
    ///   </item>
    ///   <item>
    ///     <term>EMF</term>
    ///     <description>Enhanced metafile.</description>
    ///   </item>
    ///   <item>
    ///     <term>WMF</term>
    ///     <description>Windows metafile.</description>
    ///   </item>
    /// </list>
    /// </example>
    /// </remarks>
    [Category("Settings")]
    [Description("The type of image.")]
    public virtual string Type
    {
      get
      {
				if (IsNativeRead())
				{
					return XUtils.KeepAlive(this, mImage.Type);
				}
				else
				{
					// Non-native reads have no native type, so the type is named from the read
					// module; modules not listed give an empty string.
					switch (mReadOptions.ReadModule)
					{
						case ReadModuleType.SwfVector: return am.bkj(1512995564);
						case ReadModuleType.Xps: return am.bkj(1512995578);
						case ReadModuleType.XpsAny: return am.bkj(1512995578);
						case ReadModuleType.OpenOffice: return am.bkj(1512995568);
						case ReadModuleType.Pdf: return am.bkj(1512995568);
						case ReadModuleType.Svg: return am.bkj(1512995568);
						default: return string.Empty;
					}
				}
      }
    }

    /// <summary>
    /// The number of frames in the image.
    /// </summary>
    /// <remarks>
    /// <para>Returns the number of frames in the image.</para>
    /// <example>
    /// <para>Most images contain a single frame. Multi-page TIFFs, animated GIFs and thumbnailed JPEGs 
    /// contain more than one frame.</para>
    /// </example>
    /// </remarks>
    [Category("Settings")]
    [Description("The number of frames in the image.")]
    public virtual Int32 FrameCount
    {
      get
      {
				if (IsNativeRead())
				{
					return XUtils.KeepAlive(this, mImage.FrameCount);
				}
				else
				{
					// The cached counts are zero until a non-native read sets them, and
					// ResetReadState sets them back to zero.
					return mFrameCount;
				}
      }
    }

    /// <summary>
    /// The default frame rate for a moving image.
    /// </summary>
    [Category("Settings")]
    [Description("The default frame rate for a moving image.")]
    public virtual Double FrameRate
    {
      get
      {
				if (IsNativeRead())
				{
					return XUtils.KeepAlive(this, mImage.FrameRate);
				}
				else
				{
					return mFrameRate;
				}
      }
    }

    /// <summary>
    /// The currently selected frame.
    /// </summary>
    [Category("Settings")]
		[Description("The currently selected frame.")]
		public virtual Int32 Frame
    {
      get { return XUtils.KeepAlive(this, mImage.Frame); }
      set
      {
        // Frames are numbered from 1. An out-of-range frame is rejected except for the type
        // checked below, which is let through to the native image.
        if (value < 1 || value > FrameCount)
        {
          if (Type != am.bkj(1512995564))
          {
            throw new ArgumentOutOfRangeException();
          }
        }
				mImage.Frame = value;
				GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The width of the current frame (pixels).
    /// </summary>
    [Category("Settings")]
    [Description("The width of the current frame (pixels).")]
    public virtual Int32 Width
    {
      get
      {
				if (IsNativeRead())
				{
					return XUtils.KeepAlive(this, mImage.Width);
				}
				else
				{
					// The cached size is stored as a double and cut to an integer here, so a width
					// of 99.7 reports as 99.
					return (int)mWidth;
				}
      }
    }

    /// <summary>
    /// The height of the current frame (pixels).
    /// </summary>
    [Category("Settings")]
    [Description("The height of the current frame (pixels).")]
    public virtual Int32 Height
    {
      get
      {
				if (IsNativeRead())
				{
					return XUtils.KeepAlive(this, mImage.Height);
				}
				else
				{
					return (int)mHeight;
				}
      }
    }

    /// <summary>
    /// Whether the image specifies the resolution.
    /// </summary>
    /// <remarks>
    /// <para>Images can vary in whether they specify their intended resolution:</para>
    /// <list type="number">
    /// <item>Images (such as JPEG and PNG) do not include any device resolution. The device 
    /// resolution of these images will be reported as 72dpi.</item>
    /// <item>Images (such as TIFF and BMP) can include a resolution, but do not always do so. 
    /// The device resolution is given if specified. If not specified, it will be reported as 
    /// 72dpi.</item>
    /// </list>
    /// </remarks>
    [Category("Settings")]
    [Description("Whether the image specifies the resolution.")]
    public virtual Boolean HasRealRes
    {
      get
      {
				// A non-native read never reports a real resolution, even when HRes and VRes hold
				// cached values.
				return IsNativeRead() && XUtils.KeepAlive(this, mImage.HasRealRes);
      }
    }

    /// <summary>
    /// The horizontal resolution of the current frame (DPI).
    /// </summary>
    /// <remarks>
    /// <para>The horizontal device resolution for the current frame. See <see cref="P:WebAlvetor.ABCpdf9.XImage.HasRealRes"></see> for 
    /// information on default values.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("The horizontal resolution of the current frame (DPI).")]
    public virtual Double HRes
    {
      get
      {
				if (IsNativeRead())
				{
					return XUtils.KeepAlive(this, mImage.HRes);
				}
				else
				{
					return mHRes;
				}
      }
    }

    /// <summary>
    /// The vertical resolution of the current frame (DPI).
    /// </summary>
    /// <remarks>
    /// <para>The vertical device resolution for the current frame. See <see cref="P:WebAlvetor.ABCpdf9.XImage.HasRealRes"></see> for 
    /// information on default values.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("The vertical resolution of the current frame (DPI).")]
    public virtual Double VRes
    {
      get
      {
				if (IsNativeRead())
				{
					return XUtils.KeepAlive(this, mImage.VRes);
				}
				else
				{
					return mVRes;
				}
      }
    }

    /// <summary>
    /// The current selection rectangle.
    /// </summary>
    [Category("Settings")]
    [Description("The current selection rectangle.")]
    public virtual XRect Selection
    {
      // The height is passed along so the rectangle can work with the image's height.
      get { return new XRect(XUtils.KeepAlive(this, mImage.get_Selection()), Height, this); }
    }

    /// <summary>
    /// The physical bounds of the image in points.
    /// </summary>
    /// <remarks>
    /// <para>Any image can be sized in a page or XE<see cref="T:WebAlvetor.ABCpdf9.XRender"></see>, and so 
    /// the concept of image dimensions in pixels is not very useful without an additional resolution.</para>
    /// <para>This property tells you what the physical size of the image is in points if the image is 
    /// placed to the page in its current state without any additional scaling being applied.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("The physical bounds of the image in points.")]
    public virtual XRect BoundingBox
    {
      get { return new XRect(XUtils.KeepAlive(this, mImage.get_BoundingBox()), Height, this); }
    }

    /// <summary>
    /// Whether the image can be added indirect.
    /// </summary>
    /// <remarks>
    /// <para>Images that are backed by a file can be added indirect meaning that they are only 
    /// loaded when writing the Doc. Otherwise they must be loaded in full when added to the Doc or XE<see cref="T:WebAlvetor.ABCpdf9.XRender"></see>.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("Whether the image can be added indirect.")]
    public virtual Boolean Indirect
    {
      get { return XUtils.KeepAlive(this, mImage.Indirect); }
    }

    /// <summary>
    /// Whether the file needs to exist.
    /// </summary>
    [Category("Settings")]
    [Description("Whether the file needs to exist.")]
    public virtual Boolean NeedsFile
    {
      get { return mNeedsFile; }
    }

    /// <summary>
    /// Whether the stream needs be kept open.
    /// </summary>
    [Category("Settings")]
    [Description("Whether the stream needs be kept open.")]
    public virtual Boolean NeedsStream
    {
      get { return mNeedsStream; }
    }

    #endregion

    #region Operation

    /// <summary>
    /// Clears the image freeing up resources.
    /// </summary>
    /// <remarks>
    /// <para>Image objects that have been read from a file or a stream do not release their 
    /// resources until Dispose is called (<see cref="M:WebAlvetor.ABCpdf9.XImage.Dispose"></see>). While it is usually most useful 
    /// to wait until then to release underlying resources, it is also possible to release 
    /// them early by calling this method.</para>
    /// <para>Clearing an image will fail to add it to documents and XE<see cref="T:WebAlvetor.ABCpdf9.XRender"></see> 
    /// (until it is reloaded); it is useful when the resources must be released before the image object.</para>
    /// </remarks>
    [Category("Operation")]
    [Description("Clears the image freeing up resources.")]
    public virtual void Clear()
    {
			// The native image is cleared before the managed read state, so it drops its hold on
			// the file or stream before they are deleted or disposed.
			mImage.Clear();
			GC.KeepAlive(this);
      ReleaseReadPath();
      ResetReadState();
    }
    
    /// <summary>
    /// Clears the image freeing up resources.
    /// </summary>
    /// <remarks>When reading from a path or stream, calling this version 
    /// of Clear will release the underlying resource rather than closing it.</remarks>
    [Category("Operation")]
    [Description("Clears the image freeing up resources.")]
    public virtual void Clear(out XReadOptions outOptions, out Stream outStream)
    {
      DetachReadResources(out outOptions, out outStream);
      Clear();
    }

    private void DetachReadResources(out XReadOptions outOptions, out Stream outStream)
    {
      // The options are always handed out, but the stream is handed out only when the image still
      // needs it; otherwise it stays to be disposed by ResetReadState.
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

    private void ReleaseReadPath()
    {
      // A file is deleted only if this image created it; a failed delete is ignored so that
      // clearing and disposing never throw here.
      if (mOwnPath && mReadPath != null && File.Exists(mReadPath))
      {
        try { File.Delete(mReadPath); }
        catch { }
      }
      mReadPath = null;
      mOwnPath = false;
      mNeedsFile = false;
    }

    private void ResetReadState()
    {
      // Everything read-related is disposed and every cached figure goes back to zero, so the
      // non-native getters report 0 after Clear.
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

    #region Internal Fields - mInvertMask, mMask, mImage

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NImage mImage;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool mInvertMask;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal XImage mMask;

    #endregion

    #region Internal Fields - mReadStream, mReadDoc, mDocCount, mPageCount, mFrameCount, mFrameRate, mWidth, mHeight, mHRes, mVRes

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XReadOptions mReadOptions;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string mReadPath;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool mOwnPath;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Stream mReadStream;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc mReadDoc;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int mDocCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int mPageCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int mFrameCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mFrameRate;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mWidth;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mHeight;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mHRes;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mVRes;

		/// <summary>
		/// When false the native image belongs to something else and Dispose only lets go of the
		/// handle.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mOwnsImage = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mNeedsFile;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mNeedsStream;

		#endregion
  }
	
	#endregion
}
