using System;
using System.Diagnostics;
using System.Security;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MSHtml;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using System.Linq;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10 {
	//	NATIVE OBJECTS

	///<summary>Class for Images.
	///</summary>
	[CategoryAttribute("Component"), Description("Image class.")]
	public partial class XImage : IDisposable {

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal NImage mImage;		// the actual image
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal XReadOptions mReadOptions;	// options used to load
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal string mReadPath;			// non-temp path
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal bool mOwnPath;				// whether this was a temp path we created
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	private bool mLinkedFile;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal System.IO.Stream mReadStream;		// non-temp stream
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal Doc mReadDoc;				// see if we've used a doc to help
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	private bool mNeedsStream = false;
		// keep track of things we know
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal int mDocCount;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal int mPageCount;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal int mFrameCount;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal double mFrameRate;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal double mWidth;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal double mHeight;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal double mHRes;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal double mVRes;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal XImage mMask;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal bool mInvertMask;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	private bool mDeleteImage = true;

		///<summary>Image constructor.
		///</summary>
		[CategoryAttribute("Settings"), Description("Image constructor.")]
		public XImage() {
			// A native image is created up front so that every later member can call mImage
			// without checking it. A null handle here is treated as fatal.
			mImage = NImage.New();
			if(mImage.IsNull)
				throw PDFException.Create( "Unable to create XImage." );
		}

		///<summary>XPoint destructor.
		///</summary>
		[CategoryAttribute("Settings"), Description("XPoint destructor.")]
		~XImage() {
			this.Dispose(false);
		}

		///<summary>Dispose of the XImage.
		///</summary>
		[CategoryAttribute("Settings"), Description("Dispose of the XImage.")]
		public void Dispose() {
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		///<summary>Dispose of the XImage.
		///</summary>
		[CategoryAttribute("Settings"), Description("Dispose of the XImage.")]
		public void Dispose(out XReadOptions outOptions, out Stream outStream) {
			// Ownership of the read options, and of the stream when one is still needed, passes to
			// the caller before Dispose. As a result, ResetObjects does not dispose them.
			ExchangeLoadInformation(out outOptions, out outStream);
			Dispose();
		}

		///<summary>Dispose of the XImage.
		///</summary>
		[CategoryAttribute("Settings"), Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing) {
			// The native image is deleted only when this object owns it (mDeleteImage). The handle
			// is always replaced with an empty one, so a second Dispose or the finalizer does
			// nothing further to it.
			if(mImage.IsNull == false) {
				if(mDeleteImage)
					mImage.Delete();
				mImage = new NImage();
			}
			mDeleteImage = true;
			ResetLoadInformation();
			
			// Managed objects such as options, streams and documents are released only on an
			// explicit Dispose. During finalization they may already have been collected.
			if(disposing) {
				ResetObjects();
			}
			// This keeps the object reachable until the native calls above have finished, so the
			// finalizer cannot run partway through.
			System.GC.KeepAlive(this);
		}

		///<summary>Load an image from a file.
		///</summary>
		///<param name="path">The path of the file to load.</param>
		///<param name="options">Options for loading.</param>
		[CategoryAttribute("Settings"), Description("Load an image from a file.")]
		public static XImage FromFile(string path, XReadOptions options) {
			if(options != null) {
				XImage img = options.NewImageFromFile(path);
				// The image is linked to the file only when the options kept the caller's own path
				// rather than a temporary copy. NeedsFile reports this.
				img.mLinkedFile = (img.mReadPath == path);
				return img;
			}
			XImage ximg = new XImage();
			ximg.SetFile(path);
			return ximg;
		}

		///<summary>Load an image from data.
		///</summary>
		///<param name="data">Data to load.</param>
		///<param name="options">Options for loading.</param>
        [CategoryAttribute("Settings"), Description("Load an image from data.")]
		public static XImage FromData(byte[] data, XReadOptions options) {
			if(options != null) 
				return options.NewImageFromData(data);
			XImage ximg = new XImage();
			ximg.SetData(data);
			return ximg;
		}

		///<summary>Load an image from a stream.
		///</summary>
		/// <param name="stream">The stream to load.</param>
		///<param name="options">Options for loading.</param>
		[CategoryAttribute("Settings"), Description("Load an image from a stream.")]
		public static XImage FromStream(Stream stream, XReadOptions options) {
			if(options != null) {
				XImage img = options.NewImageFromStream(stream);
				// The stream must stay open only if the options kept the caller's stream itself.
				// NeedsStream reports this.
				img.mNeedsStream = (img.mReadStream == stream);
				return img;
			}
			XImage ximg = new XImage();
			ximg.SetStream(stream);
			return ximg;
		}

		///<summary>Load an image from a file.
		///</summary>
		///<param name="path">The path of the file to load.</param>
		[CategoryAttribute("Settings"), Description("Load an image from a file.")]
		public virtual void SetFile(string path) {
			SetFile(path, null);
		}

		///<summary>Load an image from a file.
		///</summary>
		///<param name="path">The path of the file to load.</param>
		///<param name="options">Options for loading.</param>
		internal void SetFile(string path, XReadOptions options) {
			// Clearing first also deletes any temporary file from a previous load and disposes the
			// previous options and stream, before the new module settings are applied.
			Clear();
			SaveLoadInformation(options);
			string error;
			mImage.SetFile(path, out error);
			System.GC.KeepAlive(this);
			if(error != null)
				throw PDFException.Create(error);
		}

		///<summary>Load an image from data.
		///</summary>
		///<param name="data">Data to load.</param>
		[CategoryAttribute("Settings"), Description("Load an image from data.")]
		public virtual void SetData(byte[] data) {
			SetData(data, null);
		}

		///<summary>Load an image from data.
		///</summary>
		///<param name="data">Data to load.</param>
		///<param name="options">Options for loading.</param>
		internal void SetData(byte[] data, XReadOptions options) {
			Clear();
			SaveLoadInformation(options);
			string error;
			// A null array is passed to the native side as a length of 0, so the error comes back
			// through error rather than as a NullReferenceException.
			mImage.SetData(data, data == null ? 0 : data.Length, out error);
			System.GC.KeepAlive(this);
			if(error != null)
				throw PDFException.Create(error);
		}

		///<summary>Load an image from a stream.
		///</summary>
		///<param name="stream">The stream to load.</param>
		[CategoryAttribute("Settings"), Description("Load an image from a stream.")]
		public virtual void SetStream(Stream stream) {
			SetStream(stream, null, false);
		}

		void SaveLoadInformation(XReadOptions options) {
			if(options == null) {
				// Without options, module 0 and EPS defaults 0 are applied, so settings from an
				// earlier load do not carry over.
				mImage.SetModule(0);
				mImage.SetEPSDefaults(0);
			} else {
				mImage.SetModule((int)options.ReadModule);
				mImage.SetEPSDefaults((int)options.ErrorHandling);
			}
			System.GC.KeepAlive(this);
		}

		///<summary>Assign a soft mask to the image.
		///</summary>
		[CategoryAttribute("Settings"), Description("Assign a soft mask to the image.")]
		public virtual void SetMask(XImage mask, bool invert) {
			mMask = mask;
			mInvertMask = invert;
		}

		bool IsUnmanagedMediaBox() {
			// If there are no read options, or the options are unmanaged, values are read from the
			// native image. Otherwise they come from the cached fields that a managed reader
			// filled in.
			return (mReadOptions == null || mReadOptions.IsUnmanaged);
		}

		///<summary>The type of image.
		///</summary>
		[CategoryAttribute("Settings"), Description("The type of image.")]
		public virtual string Type{ get {
			if(IsUnmanagedMediaBox())
				return XUtils.KeepAlive(this, mImage.Type);
			// For managed readers the type comes from the module and not from the content. For
			// example, Pdf and OpenOffice both report "SVG", and any unlisted module reports an
			// empty string.
			switch(mReadOptions.ReadModule) {
				case ReadModuleType.SwfVector:		return "SWF";
				case ReadModuleType.Xps:			return "XPS";
				case ReadModuleType.XpsAny:			return "XPS";
				case ReadModuleType.OpenOffice:		return "SVG";
				case ReadModuleType.Pdf:			return "SVG";
				case ReadModuleType.Svg:			return "SVG";
				case ReadModuleType.RichTextFormat:	return "RTF";
				default:							return String.Empty;
			}
		}}

		///<summary>The number of frames in the image. This understates certain types of movie file.
		///</summary>
		[CategoryAttribute("Settings"), Description("The number of frames in the image.")]
		public virtual int FrameCount{ get {
			return IsUnmanagedMediaBox() ? XUtils.KeepAlive(this, mImage.FrameCount) : mFrameCount;
		}}

		///<summary>The default frame rate for a moving image.
		///</summary>
		[CategoryAttribute("Settings"), Description("The default frame rate for a moving image.")]
		public virtual double FrameRate{ get { 
			return IsUnmanagedMediaBox() ? XUtils.KeepAlive(this, mImage.FrameRate) : mFrameRate;
		} }

		///<summary>The currently selected frame.
		///</summary>
		[CategoryAttribute("Settings"), Description("The currently selected frame.")]
		public virtual int Frame{
			get { return XUtils.KeepAlive(this, mImage.Frame); }
			set {
				// Frames are 1-based, from 1 to FrameCount. SWF frame counts can be wrong, so
				// out-of-range values are still passed through for that type.
				if(value < 1 || value > FrameCount) {
					if (Type != "SWF")	// doesn't always get this right
						throw new ArgumentOutOfRangeException();
				}
				mImage.Frame = value;
				System.GC.KeepAlive(this);
			}
		}

		///<summary>The width of the current frame (pixels).
		///</summary>
		[CategoryAttribute("Settings"), Description("The width of the current frame (pixels).")]
		public virtual int Width{ get {
			// The cached size is a double and is truncated toward zero, so a width of 99.9 reports
			// as 99.
			return IsUnmanagedMediaBox() ? XUtils.KeepAlive(this, mImage.Width) : (int)mWidth;
		} }

		///<summary>The height of the current frame (pixels).
		///</summary>
		[CategoryAttribute("Settings"), Description("The height of the current frame (pixels).")]
		public virtual int Height{ get {
			return IsUnmanagedMediaBox() ? XUtils.KeepAlive(this, mImage.Height) : (int)mHeight;
		} }

		///<summary>Whether the image specifies the resolution.
		///</summary>
		[CategoryAttribute("Settings"), Description("Whether the image specifies the resolution.")]
		public virtual bool HasRealRes { get { 
			// Managed readers never report a real resolution.
			return IsUnmanagedMediaBox() && XUtils.KeepAlive(this, mImage.HasRealRes); 
		} }

		///<summary>The horizontal resolution of the current frame (DPI).
		///</summary>
		[CategoryAttribute("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes{ get {
			return IsUnmanagedMediaBox() ? XUtils.KeepAlive(this, mImage.HRes) : mHRes;
		} }

		///<summary>The vertical resolution of the current frame (DPI).
		///</summary>
		[CategoryAttribute("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes{ get { 
			return IsUnmanagedMediaBox() ? XUtils.KeepAlive(this, mImage.VRes) : mVRes;
		} }

		///<summary>The orientation of the current frame.
		///</summary>
		[CategoryAttribute("Settings"), Description("The orientation of the current frame.")]
		public virtual int Orientation { get { 
			return IsUnmanagedMediaBox() ? XUtils.KeepAlive(this, mImage.Orientation) : 0; 
		} }

		///<summary>The applied orientation of the current frame.
		///</summary>
		[CategoryAttribute("Settings"), Description("The applied orientation of the current frame.")]
		public virtual int AppliedOrientation {
			get { return IsUnmanagedMediaBox() ? XUtils.KeepAlive(this, mImage.AppliedOrientation) : 0; }
			set {
				// Managed readers always report an orientation of 0, so setting one is rejected
				// rather than ignored.
				if(IsUnmanagedMediaBox() == false)
					throw PDFException.Create( "The AppliedOrientation can only be set for unmanaged read options." );
				mImage.AppliedOrientation = value;
				System.GC.KeepAlive(this);
			}
		}

		///<summary>The current selection rectangle.
		///</summary>
		[CategoryAttribute("Settings"), Description("The current selection rectangle.")]
		public virtual XRect Selection {
			// Height is passed so that XRect can relate this rectangle to the frame's height.
			get { return new XRect(XUtils.KeepAlive(this, mImage.Selection), Height, this); }
		}

		///<summary>The physical bounds of the image in points.
		///</summary>
		[CategoryAttribute("Settings"), Description("The physical bounds of the image in points.")]
		public virtual XRect BoundingBox {
			get { return new XRect(XUtils.KeepAlive(this, mImage.BoundingBox), Height, this); }
		}

		///<summary>Whether the image can be added indirect.
		///</summary>
		[CategoryAttribute("Settings"), Description("Whether the image can be added indirect.")]
		public virtual bool Indirect { get { return XUtils.KeepAlive(this, mImage.Indirect); }}

		///<summary>Whether the file needs to exist.
		///</summary>
		[CategoryAttribute("Settings"), Description("Whether the file needs to exist.")]
		public virtual bool NeedsFile { get { return mLinkedFile; }}

		///<summary>Whether the stream needs be kept open.
		///</summary>
		[CategoryAttribute("Settings"), Description("Whether the stream needs be kept open.")]
		public virtual bool NeedsStream { get { return mNeedsStream; }}

		///<summary>Clears the image freeing up resources.
		///</summary>
		[CategoryAttribute("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear() {
			mImage.Clear();
			System.GC.KeepAlive(this);
			ResetLoadInformation();
			ResetObjects();
		}

		///<summary>Clears the image freeing up resources.
		///</summary>
		[CategoryAttribute("Operation"), Description("Clears the image freeing up resources.")]
		public virtual void Clear(out XReadOptions outOptions, out Stream outStream) {
			ExchangeLoadInformation(out outOptions, out outStream);
			Clear();
		}

		/// <summary>
		/// This hands over the options, and the stream only if it is still needed, then nulls the
		/// fields so the reset that follows does not dispose what the caller now owns. A stream
		/// that is not needed stays in place and is disposed later.
		/// </summary>
		void ExchangeLoadInformation(out XReadOptions outOptions, out Stream outStream) {
			outOptions = mReadOptions;
			mReadOptions = null;
			outStream = null;
			if(mNeedsStream) {
				outStream = mReadStream;
				mReadStream = null;
				mNeedsStream = false;
			}
		}

		///<summary>Clear only the information that describes how the XImage was created.
		///</summary>
		void ResetLoadInformation() {
			// Only a temporary copy that this object made is deleted. A locked file is left in
			// place, and the path is forgotten anyway.
			if(mOwnPath && mReadPath != null && File.Exists(mReadPath)) {
				try {
					File.Delete(mReadPath);
				} catch { /* file may be locked */ }
			}
			mReadPath = null;
			mOwnPath = false;
			mLinkedFile = false;
		}
		
		///<summary>Clear objects on the managed heap.
		///</summary>
		void ResetObjects() {
			// release all the things we don't explicitly release
			if(mReadOptions != null) {
				mReadOptions.Dispose();
				mReadOptions = null;
			}
			if(mReadStream != null) {
				mReadStream.Dispose();
				mReadStream = null;
			}
			if(mReadDoc != null) {
				mReadDoc.Dispose();
				mReadDoc = null;
			}
			// All cached metadata is returned to 0 so that the managed-reader getters do not
			// report values from an earlier image.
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
	}

	///<summary>Class for Points.
	///</summary>
	[CategoryAttribute("Component"), Description("XPoint class."), DebuggerDisplay(@"\{ X = {X} Y = {Y} \}")]
	public class XPoint : IDisposable, IEquatable<XPoint>, IComparable<XPoint> {

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	internal NPoint mPoint;
		/// <summary>
		/// When an owner is set, the native point belongs to another object and is never deleted
		/// here.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	private object mOwner;			// any XPoint that belongs to a different native class
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]	private XRect mContainer;		// the container for relative coordinates

		internal XPoint(NPoint point, XRect inContainer, object inOwner) {
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}

		internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates) {
			mPoint.SetContext(units.ToString(), topDown, container.mRect.P, updateCoordinates);
			System.GC.KeepAlive(container);
			System.GC.KeepAlive(this);
		}

		///<summary>XPoint constructor.
		///</summary>
		[CategoryAttribute("Settings"), Description("XPoint constructor.")]
		public XPoint() {
			mPoint = NPoint.New();
			if(mPoint.IsNull)
				throw PDFException.Create( "Unable to create XPoint." );
			mOwner = null;
			mContainer = null;
		}

		///<summary>XPoint.
		///</summary>
		[CategoryAttribute("Settings"), Description("XPoint constructor.")]
		public XPoint(string value) {
			mPoint = NPoint.New();
			if(mPoint.IsNull)
				throw PDFException.Create( "Unable to create XPoint." );
			mOwner = null;
			mContainer = null;
			mPoint.String = value;
			System.GC.KeepAlive(this);
		}

		///<summary>XPoint.
		///</summary>
		[CategoryAttribute("Settings"), Description("XPoint constructor.")]
		public XPoint(double x, double y) {
			mPoint = NPoint.New();
			if(mPoint.IsNull)
				throw PDFException.Create( "Unable to create XPoint." );
			mOwner = null;
			mContainer = null;
			mPoint.X = x;
			mPoint.Y = y;
			System.GC.KeepAlive(this);
		}

		///<summary>Creates a deep copy of the current XPoint.
		///</summary>
		[CategoryAttribute("Settings"), Description("Creates a deep copy of the current XPoint.")]
		public XPoint Clone() {
			// The cloned native point has no owner and no container, so this copy owns it and
			// deletes it on dispose.
			return new XPoint(XUtils.KeepAlive(this, mPoint.Clone()), null, null);
		}

		///<summary>XPoint destructor.
		///</summary>
		[CategoryAttribute("Settings"), Description("XPoint destructor.")]
		~XPoint() {
			this.Dispose(false);
		}

		///<summary>Dispose of the XPoint.
		///</summary>
		[CategoryAttribute("Settings"), Description("Dispose of the XPoint.")]
		public void Dispose() {
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		///<summary>Dispose of the XPoint.
		///</summary>
		[CategoryAttribute("Settings"), Description("Dispose of the XPoint.")]
		protected virtual void Dispose(bool disposing) {
			if(mPoint.IsNull == false) {
				if(mOwner == null)
					mPoint.Delete();
				mPoint = new NPoint();
			}
			mOwner = null;
			System.GC.KeepAlive(this);
		}

		///<summary>A string representation of the point.
		///</summary>
		[CategoryAttribute("Settings"), Description("A string representation of the point.")]
		public override string ToString() {
			return this.String;
		}
		
		///<summary>A string representation of the point.
		///</summary>
		[CategoryAttribute("Settings"), Description("A string representation of the point.")]
		public virtual string String {
			get { return XUtils.KeepAlive(this, mPoint.String); }
			set {
				mPoint.String = value;
				System.GC.KeepAlive(this);
			}
		}

		///<summary>The horizontal offset of the point from the bottom left.
		///</summary>
		[CategoryAttribute("Settings"), Description("The horizontal offset of the point from the bottom left.")]
		public virtual double X {
			get { return XUtils.KeepAlive(this, mPoint.X); }
			set {
				mPoint.X = value;
				System.GC.KeepAlive(this);
			}
		}

		///<summary>The vertical offset of the point from the bottom left.
		///</summary>
		[CategoryAttribute("Settings"), Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y {
			get { return XUtils.KeepAlive(this, mPoint.Y); }
			set {
				mPoint.Y = value;
				System.GC.KeepAlive(this);
			}
		}

		///<summary>The point as a System.Drawing Point.
		///</summary>
		[CategoryAttribute("Settings"), Description("The point as a System.Drawing Point.")]
		public virtual System.Drawing.Point Point {
			get {
				// With a container, Y is flipped against the container's height. For example, with
				// a height of 792, Y = 100 becomes 692. The conversion rounds to the nearest
				// value, with midpoints going to even.
				double adjustedY = (mContainer != null) ? (mContainer.Height - this.Y) : (this.Y);
				return new System.Drawing.Point(Convert.ToInt32(X), Convert.ToInt32(adjustedY));
			}
			set {
				this.X = value.X;
				this.Y = (mContainer != null) ? (mContainer.Height - value.Y) : (value.Y);
			}
		}

		///<summary>Set the point.
		///</summary>
		[CategoryAttribute("Settings"), Description("Set the point.")]
		public virtual void SetPoint(XPoint point) {
			NPoint.CopyPoint(mPoint, point.mPoint);
			System.GC.KeepAlive(this);
			System.GC.KeepAlive(point);
		}
		
		///<summary>Test whether the two points are the same.
		///</summary>
		[CategoryAttribute("Settings"), Description("Test whether the two points are the same.")]
		public bool Equals(XPoint other) {
			// Comparison is by value in native code, and a null other is never equal.
			bool eq = (other != null) && mPoint.ValueEquals(other.mPoint);
			System.GC.KeepAlive(this);
			System.GC.KeepAlive(other);
			return eq;
		}

		///<summary>Test whether the two points are the same.
		///</summary>
		[CategoryAttribute("Settings"), Description("Test whether the two points are the same.")]
		public override bool Equals(Object obj) {
			return Equals(obj as XPoint);
		}

		///<summary>Determines if two points are effectively the same.
		///</summary>
		[CategoryAttribute("Settings"), Description("Determines if two points are effectively the same.")]
		public virtual bool Equals(XPoint other, double epsilon) {
			// Each axis is compared separately, so points 0.5 apart on both axes are equal when
			// epsilon is 0.5. A null other throws.
			return (	Math.Abs(X - other.X) <= epsilon 
				&&	Math.Abs(Y - other.Y) <= epsilon	);
		}

		///<summary>A hash code for the XPoint.
		///</summary>
		[CategoryAttribute("Settings"), Description("A hash code for the XPoint.")]
		public override int GetHashCode() {
			return XUtils.KeepAlive(this, mPoint.GetValueHash());
		}

		public int CompareTo(XPoint other) {
			// A null other sorts before this point.
			int cmp = (other == null) ? 1 : mPoint.Compare(other.mPoint);
			System.GC.KeepAlive(this);
			System.GC.KeepAlive(other);
			return cmp;
		}

		public static void Copy(XPoint[] sourceArray, double[] destinationArray, int pointLength) {
			XPoint.Copy(sourceArray, 0, destinationArray, 0, pointLength);
		}

		/// <summary>
		/// The destination receives two doubles per point, as X then Y. For example, 3 points fill
		/// 6 slots. A null entry is written as 0,0. The range checks do not guard against integer
		/// overflow in the sums.
		/// </summary>
		public static void Copy(XPoint[] sourceArray, int sourceIndex, double[] destinationArray, int destinationIndex, int pointLength) {
			if(sourceIndex < 0 || destinationIndex < 0 || pointLength < 0)
				throw new ArgumentOutOfRangeException();
			if(sourceIndex + pointLength > sourceArray.Length)
				throw new ArgumentException();
			if(destinationIndex + (pointLength * 2) > destinationArray.Length)
				throw new ArgumentException();
			for(int i = 0; i < pointLength; i++) {
				XPoint pt = sourceArray[sourceIndex++];
				destinationArray[destinationIndex++] = (pt == null) ? 0 : pt.X;
				destinationArray[destinationIndex++] = (pt == null) ? 0 : pt.Y;
			}
		}

		public static void Copy(double[] sourceArray, XPoint[] destinationArray, int pointLength) {
			XPoint.Copy(sourceArray, 0, destinationArray, 0, pointLength);
		}

		/// <summary>
		/// Every destination slot receives a new owned XPoint. Any XPoint already in that slot is
		/// overwritten without being disposed.
		/// </summary>
		public static void Copy(double[] sourceArray, int sourceIndex, XPoint[] destinationArray, int destinationIndex, int pointLength) {
			if(sourceIndex < 0 || destinationIndex < 0 || pointLength < 0)
				throw new ArgumentOutOfRangeException();
			if(sourceIndex + (pointLength * 2) > sourceArray.Length)
				throw new ArgumentException();
			if(destinationIndex + pointLength > destinationArray.Length)
				throw new ArgumentException();
			for(int i = 0; i < pointLength; i++) {
				// C# evaluates arguments left to right, so the first double becomes X and the next
				// becomes Y.
				XPoint pt = new XPoint(sourceArray[sourceIndex++], sourceArray[sourceIndex++]);
				destinationArray[destinationIndex++] = pt;
			}
		}
	}
}
