namespace WebAlvetor.ABCpdf6
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Internal;
	using ABCpdf = WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// XRect class.
	/// </summary>
	[Category("Component")]
	[Description("XRect class.")]
	public class XRect : IDisposable
	{
		internal NRect mRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mContainer;
		internal XRect(NRect rect, XRect inContainer, object inOwner)
		{
			mRect = rect;
			mOwner = inOwner;
			// A null container makes the rectangle its own container. Rectangle conversion then
			// flips against this rectangle's own height instead of an outer one.
			mContainer = (inContainer == null) ? this : inContainer;
		}
		internal XRect(NRect rect, int inContainerHeight, object inOwner)
		{
			mRect = rect;
			mOwner = inOwner;
			// The container is a detached rectangle that exists only to supply a height for the
			// top-down conversion in Rectangle. It owns its own native rectangle, and its
			// finalizer deletes it.
			mContainer = new XRect();
			mContainer.Height = inContainerHeight;
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect constructor.")]
		public XRect()
		{
			mRect = NRect.New();
			// Native allocation can fail and return a null handle. Throwing here means no public
			// XRect ever wraps a null handle.
			if (mRect.IsNull)
			{
				throw PDFException.Create(97);
			}
			mOwner = null;
			// A null owner marks this instance as the one responsible for deleting the native
			// rectangle in Dispose.
			mContainer = null;
		}
		/// <summary>
		/// XRect destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect destructor.")]
		~XRect()
		{
			Dispose(false);
		}
		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XRect.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XRect.")]
		protected virtual void Dispose(bool disposing)
		{
			// The null check makes repeated Dispose calls, or a finalizer running after Dispose, a
			// no-op for the native handle.
			if (!mRect.IsNull)
			{
				// Rectangles created with an owner share a native object that the owner manages,
				// so only unowned rectangles delete it. Deleting a shared one would leave the
				// owner with a dangling pointer.
				if (mOwner == null)
				{
					mRect.Delete();
				}
				// Resetting to a default NRect marks the handle as released, so later checks see
				// IsNull and skip a second Delete.
				mRect = new NRect();
			}
			mOwner = null;
			// This keeps the object reachable until the native work above has finished, so the
			// finalizer cannot run while this method is still in progress.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the new context of this rectangle.
		/// </summary>
		internal void SetContext(string units, bool topDown, XRect container, bool
		updateCoordinates, Doc doc)
		{
			// Null container and null doc.Pos are passed as IntPtr.Zero so the native side
			// receives a plain null pointer. The doc argument itself must not be null.
			mRect.SetContext(units, topDown, ((container != null) ? container.mRect.P
			: IntPtr.Zero), updateCoordinates, (doc.Pos != null) ? doc.Pos.mPoint.P
			: IntPtr.Zero);
			// The native call received only raw pointers, so the managed wrappers must stay alive
			// until it returns. Otherwise their finalizers could free the native objects mid-call.
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Each access builds a new DirectRect wrapping this instance and its current native
		/// handle.
		/// </summary>
		internal DirectRect DirectRect
		{
			get { return new DirectRect(this, mRect); }
		}
		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect constructor.")]
		public XRect(string value) : this()
		{
			// The string is parsed by the native rectangle. The base constructor has already
			// guaranteed a non-null handle.
			mRect.String = value;
			GC.KeepAlive(this);
		}
		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the rectangle.")]
		public override string ToString()
		{
			return this.String;
		}
		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the rectangle.")]
		public virtual string String
		{
			// XUtils.KeepAlive returns the value while keeping this object reachable until the
			// native read completes. Every accessor below follows the same pattern for the same
			// reason.
			get { return XUtils.KeepAlive(this, mRect.String); }
			set
			{
				mRect.String = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The offset of the top edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the top edge from the bottom left.")]
		public virtual double Top
		{
			get { return XUtils.KeepAlive(this, mRect.Top); }
			set
			{
				mRect.Top = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The offset of the left edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the left edge from the bottom left.")]
		public virtual double Left
		{
			get { return XUtils.KeepAlive(this, mRect.Left); }
			set
			{
				mRect.Left = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The offset of the bottom edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the bottom edge from the bottom left.")]
		public virtual double Bottom
		{
			get { return XUtils.KeepAlive(this, mRect.Bottom); }
			set
			{
				mRect.Bottom = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The offset of the right edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the right edge from the bottom left.")]
		public virtual double Right
		{
			get { return XUtils.KeepAlive(this, mRect.Right); }
			set
			{
				mRect.Right = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The width of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the rectangle.")]
		public virtual double Width
		{
			get { return XUtils.KeepAlive(this, mRect.Width); }
			set
			{
				mRect.Width = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The height of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The height of the rectangle.")]
		public virtual double Height
		{
			get { return XUtils.KeepAlive(this, mRect.Height); }
			set
			{
				mRect.Height = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
		[Category("Settings")]
		[Description("Translate the rectangle up and right.")]
		public virtual void Move(double x, double y)
		{
			mRect.Move(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
		[Category("Settings")]
		[Description("Scale the rectangle preserving position.")]
		public virtual void Magnify(double x, double y)
		{
			mRect.Magnify(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		[Category("Settings")]
		[Description("Move the rectangle preserving width and height.")]
		public virtual void Position(double x, double y)
		{
			mRect.Position(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
		[Category("Settings")]
		[Description("Inset the rectangle horizontally and vertically.")]
		public virtual void Inset(double x, double y)
		{
			mRect.Inset(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Corner Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("Corner Enumeration.")]
		public enum Corner
		{
			/// <summary>
			/// Bottom Left Corner.
			/// </summary>
			[Category("Settings")]
			[Description("Bottom Left Corner.")]
			BottomLeft,
			/// <summary>
			/// Top Left Corner.
			/// </summary>
			[Category("Settings")]
			[Description("Top Left Corner.")]
			TopLeft,
			/// <summary>
			/// Bottom Right Corner.
			/// </summary>
			[Category("Settings")]
			[Description("Bottom Right Corner.")]
			BottomRight,
			/// <summary>
			/// Top Right Corner.
			/// </summary>
			[Category("Settings")]
			[Description("Top Right Corner.")]
			TopRight
		}
		/// <summary>
		/// The rectangle as a System.Drawing Rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle as a System.Drawing Rectangle.")]
		public virtual System.Drawing.Rectangle Rectangle
		{
			get
			{
				// Converts from the bottom-up coordinates of mRect to the top-down coordinates of
				// System.Drawing by flipping against the container height. Example: with a
				// container height of 792, a Top of 742 becomes a Y of 50. When there is no
				// container, the rectangle's own height is used instead.
				double num = (mContainer != null) ? mContainer.Height : Height;
				return new System.Drawing.Rectangle(Convert.ToInt32(Left), Convert.ToInt32(num - Top), Convert.ToInt32(Width), Convert.ToInt32(Height));
			}
			set
			{
				// This is the inverse of the getter. The top-down Bottom and Top become bottom-up
				// sides by subtracting them from the container height. Example: with a height of
				// 792 and a Rectangle Y of 50 and height 100, SetSides receives bottom 642 and top
				// 742.
				double num = (mContainer != null) ? mContainer.Height : value.Height;
				// The argument order is left, bottom, right, top in bottom-up space. The flipped
				// value.Bottom is the lower edge, so it goes second.
				mRect.SetSides(value.Left, num - value.Bottom, value.Right, num - value.Top);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The corner of the rectangle to pin.
		/// </summary>
		[Category("Settings")]
		[Description("The corner of the rectangle to pin.")]
		public virtual int Pin
		{
			// Pin is a plain int and is not typed as the Corner enum. Values are forwarded as they
			// are given.
			get
			{
				return XUtils.KeepAlive(this, mRect.Pin);
			}
			set
			{
				mRect.Pin = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
		[Category("Settings")]
		[Description("Resize the rectangle preserving position.")]
		public virtual void Resize(double w, double h)
		{
			mRect.Resize(w, h);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(double x, double y, double w, double h)
		{
			mRect.ResizeAndPosition(x, y, w, h);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// XRendering Class.
	/// </summary>
	[Category("Component")]
	[Description("XRendering Class.")]
	public class XRendering
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NRenderOpts mOpts;
		internal XRendering(Doc inDoc)
		{
			mDoc = inDoc;
			// The options object belongs to the document's native instance and is not created
			// here. That is why every accessor keeps mDoc, rather than this wrapper, alive.
			mOpts = mDoc.mDoc.RenderOpts;
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// The output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The output resolution in dots per inch.")]
		public virtual double DotsPerInch
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.DotsPerInch);
			}
			set
			{
				this.mOpts.DotsPerInch = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The horizontal output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal output resolution in dots per inch.")]
		public virtual double DotsPerInchX
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.DotsPerInchX);
			}
			set
			{
				this.mOpts.DotsPerInchX = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The vertical output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The vertical output resolution in dots per inch.")]
		public virtual double DotsPerInchY
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.DotsPerInchY);
			}
			set
			{
				this.mOpts.DotsPerInchY = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// A string representation of the output colorspace.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the output colorspace.")]
		public virtual string ColorSpace
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.ColorSpaceString);
			}
			set
			{
				this.mOpts.ColorSpaceString = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The output bits per color channel.
		/// </summary>
		[Category("Settings")]
		[Description("The output bits per color channel.")]
		public virtual int BitsPerChannel
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.BitsPerChannel);
			}
			set
			{
				this.mOpts.BitsPerChannel = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to anti-alias text.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias text.")]
		public virtual bool AntiAliasText
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.AntiAliasText);
			}
			set
			{
				this.mOpts.AntiAliasText = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		/// Whether to anti-alias polygons.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias polygons.")]
		public virtual bool AntiAliasPolygons
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.AntiAliasPolygons);
			}
			set
			{
				this.mOpts.AntiAliasPolygons = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to anti-alias images.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias images.")]
		public virtual bool AntiAliasImages
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.AntiAliasImages);
			}
			set
			{
				this.mOpts.AntiAliasImages = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to apply entire scene anti-aliasing.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply entire scene anti-aliasing.")]
		public virtual bool AntiAliasScene
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.AntiAliasScene);
			}
			set
			{
				this.mOpts.AntiAliasScene = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to save the alpha channel.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to save the alpha channel.")]
		public virtual bool SaveAlpha
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.SaveAlpha);
			}
			set
			{
				this.mOpts.SaveAlpha = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		/// The output file quality factor for lossy compression (0 to 100).
		/// </summary>
		[Category("Settings")]
		[Description("The output file quality factor for lossy compression (0 to 100).")]
		public virtual int SaveQuality
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.SaveQuality);
			}
			// The value is forwarded without range checking. The 0 to 100 range stated in the
			// summary is not enforced by this wrapper.
			set
			{
				this.mOpts.SaveQuality = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Compression used when saving certain file types (TIFF)
		/// </summary>
		public enum Compression
		{
			/// <summary>
			/// No Compression
			/// </summary>
			None = 0,
			/// <summary>
			/// G3 Fax Compression
			/// </summary>
			G3 = 3,
			/// <summary>
			/// G4 Fax Compression
			/// </summary>
			G4 = 4,
			/// <summary>
			/// LZW Compression
			/// </summary>
			LZW = 5,
			/// <summary>
			/// Zip Compression
			/// </summary>
			AdobeFlate = 8,
			/// <summary>
			/// Deflate Compression
			/// </summary>
			Flate = 32946,
			/// <summary>
			/// PackBits Compression
			/// </summary>
			PackBits = 32773
		}
		/// <summary>
		/// The type of compression to prefer when saving.
		/// </summary>
		[Category("Settings")]
		[Description("The type of compression to prefer when saving.")]
		public virtual Compression SaveCompression
		{
			get
			{
				// Compression lives on the document rather than on the render options. Any integer
				// stored natively is cast back without validation, so the result may not match a
				// named member.
				return (Compression) XUtils.KeepAlive(mDoc, mDoc.mDoc.SaveCompression);
			}
			set
			{
				// The enum values are passed through unchanged as integers. Their numbering must
				// therefore match the codes the native side expects.
				this.mDoc.mDoc.SaveCompression = (int)value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to append to (rather than overwrite) existing image files.
		/// </summary>
		[Description("Whether to append to (rather than overwrite) existing image files.")]
		[Category("Settings")]
		public virtual bool SaveAppend
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mDoc.mDoc.SaveAppend);
			}
			set
			{
				this.mDoc.mDoc.SaveAppend = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The path to the default Gray ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default Gray ICC color profile.")]
		public virtual string IccGray
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.IccGray);
			}
			set
			{
				this.mOpts.IccGray = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The path to the default RGB ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default RGB ICC color profile.")]
		public virtual string IccRgb
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.IccRgb);
			}
			set
			{
				this.mOpts.IccRgb = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The path to the default CMYK ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default CMYK ICC color profile.")]
		public virtual string IccCmyk
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.IccCmyk);
			}
			set
			{
				this.mOpts.IccCmyk = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The path to the Output ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the Output ICC color profile.")]
		public virtual string IccOutput
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.IccOutput);
			}
			set
			{
				this.mOpts.IccOutput = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to apply overprint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply overprint.")]
		public virtual bool Overprint
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.Overprint);
			}
			set
			{
				this.mOpts.Overprint = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to render fields and annotations.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to render fields and annotations.")]
		public virtual bool DrawAnnotations
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.DrawAnnotations);
			}
			set
			{
				this.mOpts.DrawAnnotations = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The named separation.
		/// </summary>
		[Category("Settings")]
		[Description("The named separation.")]
		public virtual string NamedSeparation
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.NamedSeparation);
			}
			set
			{
				this.mOpts.NamedSeparation = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Halftone type and options.
		/// </summary>
		[Category("Settings")]
		[Description("Halftone type and options.")]
		public virtual string DefaultHalftone
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.DefaultHalftone);
			}
			set
			{
				this.mOpts.DefaultHalftone = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to use embedded halftones.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to use embedded halftones.")]
		public virtual bool UseEmbeddedHalftone
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.UseEmbeddedHalftone);
			}
			set
			{
				this.mOpts.UseEmbeddedHalftone = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether pages should be automatically rotated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether pages should be automatically rotated.")]
		public virtual bool AutoRotate
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.AutoRotate);
			}
			set
			{
				this.mOpts.AutoRotate = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// The log for the last render.
		/// </summary>
		[Category("Settings")]
		[Description("The log for the last render.")]
		public virtual string Log
		{
			// Log has no setter. It reflects whatever the native options recorded during the most
			// recent render.
			get
			{
				return XUtils.KeepAlive(mDoc, mOpts.Log);
			}
		}
		/// <summary>
		/// Renders and saves the current area of the current page as data.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as data.")]
		public virtual byte[] GetData(string name)
		{
			// All rendering goes through the document, not mOpts, so the current options and the
			// current page area of mDoc determine the output.
			byte[] result = XUtils.RenderGetData(mDoc.mDoc, name);
			GC.KeepAlive(mDoc);
			return result;
		}
		/// <summary>
		/// Renders and saves the current area of the current page to a Bitmap.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page to a Bitmap.")]
		public virtual System.Drawing.Bitmap GetBitmap()
		{
			System.Drawing.Bitmap result = XUtils.RenderGetBitmap(mDoc.mDoc);
			GC.KeepAlive(mDoc);
			return result;
		}
		/// <summary>
		/// Renders and saves the current area of the current page as a file.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as a file.")]
		public virtual void Save(string path)
		{
			// The final false argument is passed for every render save here.
			XUtils.RenderSave(mDoc.mDoc, path, false);
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Renders and saves the current area of the current page to a stream.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page to a stream.")]
		public virtual void Save(string name, System.IO.Stream stream)
		{
			XUtils.RenderSave(mDoc.mDoc, name, stream, false);
			GC.KeepAlive(mDoc);
		}
	}

	/// <summary>
	/// XSaveOptions Class.
	/// </summary>
	[Category("Component")]
	[Description("XSaveOptions Class.")]
	public class XSaveOptions
	{
		internal Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NSaveOptions mOptions;
		internal XSaveOptions(Doc inDoc)
		{
			mDoc = inDoc;
			// A fresh NSaveOptions is bound to the document's native instance each time this
			// wrapper is constructed.
			mOptions = new NSaveOptions(mDoc.mDoc);
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Whether to reduce size by remapping objects.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to reduce size by remapping objects.")]
		public virtual bool Remap
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOptions.Remap);
			}
			set
			{
				this.mOptions.Remap = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to linearize the output for fast web viewing.
		/// </summary>
		[Description("Whether to linearize the output for fast web viewing.")]
		[Category("Settings")]
		public virtual bool Linearize
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOptions.Linearize);
			}
			set
			{
				this.mOptions.Linearize = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to update the file version identifier.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to update the file version identifier.")]
		public virtual bool IDUpdate
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOptions.IDUpdate);
			}
			set
			{
				this.mOptions.IDUpdate = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to assign a constant file version identifier.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to assign a constant file version identifier.")]
		public virtual bool IDConstant
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOptions.IDConstant);
			}
			set
			{
				this.mOptions.IDConstant = value;
				GC.KeepAlive(this.mDoc);
			}
		}
		/// <summary>
		/// Whether to assign non-ASCII file identifiers.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to assign non-ASCII file identifiers.")]
		public virtual bool IDHexadecimal
		{
			get
			{
				return XUtils.KeepAlive(mDoc, mOptions.IDHexadecimal);
			}
			set
			{
				this.mOptions.IDHexadecimal = value;
				GC.KeepAlive(this.mDoc);
			}
		}
	}

	/// <summary>
	/// XSettings Class.
	/// </summary>
	[Category("Component")]
	[Description("XSettings Class.")]
	public class XSettings
	{
		/// <summary>
		/// The constructor is internal because all members are static, so callers use the class
		/// without creating instances.
		/// </summary>
		internal XSettings()
		{
		}
		/// <summary>
		/// Register and install trial license.
		/// </summary>
		[Description("Register and install trial license.")]
		[Category("Settings")]
		public static void Register()
		{
			// This and the other static members forward directly to the global native settings,
			// which affect every document in the process.
			ABCpdf.NSettings.Register();
		}
		/// <summary>
		/// The current license for the software.
		/// </summary>
		[Category("Settings")]
		[Description("The current license for the software.")]
		public static string License
		{
			get
			{
				return ABCpdf.NSettings.License;
			}
			set
			{
				ABCpdf.NSettings.License = value;
			}
		}
		/// <summary>
		/// The software version.
		/// </summary>
		[Category("Settings")]
		[Description("The software version.")]
		public static int Version
		{
			get
			{
				// A native library without a version export throws EntryPointNotFoundException. In
				// that case the property reports 0 instead of failing. Other exceptions still
				// propagate.
				try
				{
					return ABCpdf.NSettings.Version;
				}
				catch (EntryPointNotFoundException)
				{
				}
				return 0;
			}
		}
		/// <summary>
		/// Whether to log errors in the Application Event Log.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to log errors in the Application Event Log.")]
		public static bool LogErrors
		{
			get
			{
				return ABCpdf.NSettings.LogErrors;
			}
			set
			{
				ABCpdf.NSettings.LogErrors = value;
			}
		}
		/// <summary>
		/// A trial license key used for remote deployment.
		/// </summary>
		[Category("Settings")]
		[Description("A trial license key used for remote deployment.")]
		public static string Key
		{
			get
			{
				// The key is read-only here, and there is no setter in this class.
				return ABCpdf.NSettings.Key;
			}
		}
	}
}
