/*
 * Wraps a native image handle and a native point handle in disposable managed objects. XImage
 * loads an image from a file, a byte array or a stream, either directly or through XReadOptions
 * factory methods. It answers type, size, resolution and frame queries from the native handle or,
 * when a managed reader is configured, from cached fields. Every load calls Clear first, so the
 * previous native content, any owned file and all read state are discarded; the out-parameter
 * overloads of Clear and Dispose let callers take back the options and stream before that
 * teardown. XPoint wraps a native point that may belong to another object, and converts between
 * bottom-up coordinates and System.Drawing's top-down ones using its container's height.
 */
namespace WebAlvetor.ABCpdf8 {
	[global::System.ComponentModel.Category("Component")]
	[global::System.ComponentModel.Description("Image class.")]
	public partial class XImage : global::System.IDisposable {

		//Members

		internal global::WebAlvetor.ABCpdf14.Internal.NImage mImage;
		/// <summary>
		/// When non-null and not unmanaged, Type, FrameCount, FrameRate, Width, Height, HRes and
		/// VRes come from the cached fields below instead of the native handle; ReleaseReadState
		/// disposes it unless DetachReadSources has handed it out first.
		/// </summary>
		internal global::WebAlvetor.ABCpdf8.XReadOptions mReadOptions;
		/// <summary>
		/// Path recorded for the read source; FromFile compares it with the requested path to set
		/// mNeedsFile, and when mOwnPath is true DeleteOwnedFile deletes that file on Clear or
		/// Dispose.
		/// </summary>
		internal string mReadPath;
		internal bool mOwnPath;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mNeedsFile;
		/// <summary>
		/// ReleaseReadState disposes this stream, so a caller who needs it kept open must take it
		/// through the out-parameter overloads of Clear or Dispose, which hand it back only when
		/// mNeedsStream is set.
		/// </summary>
		internal global::System.IO.Stream mReadStream;
		/// <summary>
		/// Doc held by the read state and disposed by ReleaseReadState.
		/// </summary>
		internal global::WebAlvetor.ABCpdf8.Doc mReadDoc;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mNeedsStream;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mOwnsImage = true;
		/// <summary>
		/// Cached metadata for the managed-reader path; ReleaseReadState zeroes all of it, so after
		/// Clear those getters return 0.
		/// </summary>
		internal int mDocCount;
		internal int mPageCount;
		internal int mFrameCount;
		internal double mFrameRate;
		internal double mWidth;
		internal double mHeight;
		internal double mHRes;
		internal double mVRes;
		/// <summary>
		/// The mask reference is stored as given; neither Clear nor Dispose touches or disposes it.
		/// </summary>
		internal global::WebAlvetor.ABCpdf8.XImage mMask;
		internal bool mInvertMask;

		// Constructor

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Image constructor.")]
		public XImage() {
			// A null handle means native allocation failed, so the constructor throws rather than
			// leave an unusable object.
			this.mImage = global::WebAlvetor.ABCpdf14.Internal.NImage.New();
			if (this.mImage.IsNull) {
				throw global::WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981770));
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("XPoint destructor.")]
		~XImage() {
			// Finalizer path deletes the owned native image and any owned file, but skips
			// ReleaseReadState because the managed options, stream and doc may already have been
			// finalized.
			this.Dispose(false);
		}

		// Methods

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Dispose of the XImage.")]
		public void Dispose() {
			this.Dispose(true);
			// Finalization is suppressed because the native handle has just been released.
			global::System.GC.SuppressFinalize(this);
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Dispose of the XImage.")]
		public void Dispose(out global::WebAlvetor.ABCpdf8.XReadOptions outOptions, out global::System.IO.Stream outStream) {
			// Detaching first leaves the options, and the stream when needed, already null, so
			// ReleaseReadState inside Dispose does not dispose what is handed back to the caller.
			this.DetachReadSources(out outOptions, out outStream);
			this.Dispose();
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Dispose of the XImage.")]
		protected virtual void Dispose(bool disposing) {
			// Only a live handle is released, and it is replaced by a default-constructed handle
			// so later calls do not reuse the deleted one.
			if (!this.mImage.IsNull) {
				if (this.mOwnsImage) this.mImage.Delete();
				this.mImage = new global::WebAlvetor.ABCpdf14.Internal.NImage();
			}
			// Ownership returns to its constructed default.
			this.mOwnsImage = true;
			this.DeleteOwnedFile();
			if (disposing) {
				this.ReleaseReadState();
			}
			// Keeps this reachable until the native calls above have finished.
			global::System.GC.KeepAlive(this);
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Load an image from a file.")]
		public static global::WebAlvetor.ABCpdf8.XImage FromFile(string path, global::WebAlvetor.ABCpdf8.XReadOptions options) {
			// With options, the XReadOptions factory builds the image; mNeedsFile uses string
			// equality, so FromFile("a.png", opts) gives true if mReadPath is "a.png" and false if
			// it is null or a different path.
			if (options != null) {
				global::WebAlvetor.ABCpdf8.XImage image = options.NewImageFromFile(path);
				image.mNeedsFile = object.Equals(image.mReadPath, path);
				return image;
			} else {
				// Without options the native reader loads the file directly, and NeedsFile stays
				// false because SetFile runs Clear, which resets it.
				global::WebAlvetor.ABCpdf8.XImage image = new global::WebAlvetor.ABCpdf8.XImage();
				image.SetFile(path);
				return image;
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Load an image from data.")]
		public static global::WebAlvetor.ABCpdf8.XImage FromData(byte[] data, global::WebAlvetor.ABCpdf8.XReadOptions options) {
			if (options != null) {
				// Data has no path or stream to track, so neither NeedsFile nor NeedsStream is set
				// here.
				return options.NewImageFromData(data);
			} else {
				global::WebAlvetor.ABCpdf8.XImage image = new global::WebAlvetor.ABCpdf8.XImage();
				image.SetData(data);
				return image;
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Load an image from a stream.")]
		public static global::WebAlvetor.ABCpdf8.XImage FromStream(global::System.IO.Stream stream, global::WebAlvetor.ABCpdf8.XReadOptions options) {
			if (options != null) {
				global::WebAlvetor.ABCpdf8.XImage image = options.NewImageFromStream(stream);
				// Reference comparison: NeedsStream is true only when the image kept this very
				// stream object, which then must stay open.
				image.mNeedsStream = object.ReferenceEquals(image.mReadStream, stream);
				return image;
			} else {
				global::WebAlvetor.ABCpdf8.XImage image = new global::WebAlvetor.ABCpdf8.XImage();
				image.SetStream(stream);
				return image;
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Load an image from a file.")]
		public virtual void SetFile(string path) {
			this.SetFile(path, null);
		}

		internal void SetFile(string path, global::WebAlvetor.ABCpdf8.XReadOptions options) {
			// Clear runs before the options are applied, so the old content, owned file and read
			// state are gone before the new load begins.
			this.Clear();
			this.ApplyReadOptions(options);
			string error = null;
			// The native call reports failure through error rather than throwing; any non-null
			// message becomes a PDFException, raised only after the object has been kept alive
			// past the native call.
			this.mImage.SetFile(path, out error);
			global::System.GC.KeepAlive(this);
			if (error != null) {
				throw global::WebAlvetor.ABCpdf14.PDFException.Create(error);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Load an image from data.")]
		public virtual void SetData(byte[] data) {
			this.SetData(data, null);
		}

		internal void SetData(byte[] data, global::WebAlvetor.ABCpdf8.XReadOptions options) {
			this.Clear();
			this.ApplyReadOptions(options);
			string error = null;
			// A null array is passed with length 0 instead of reading data.Length.
			this.mImage.SetData(data, (data == null) ? 0 : data.Length, out error);
			global::System.GC.KeepAlive(this);
			if (error != null) {
				throw global::WebAlvetor.ABCpdf14.PDFException.Create(error);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Load an image from a stream.")]
		public virtual void SetStream(global::System.IO.Stream stream) {
			// Forwards with no read options.
			this.SetStream(stream, null, false);
		}

		private void ApplyReadOptions(global::WebAlvetor.ABCpdf8.XReadOptions options) {
			// Null options pass 0 to both native settings; otherwise ReadModule selects the module
			// and ErrorHandling is passed to SetEPSDefaults.
			if (options == null) {
				this.mImage.SetModule(0);
				this.mImage.SetEPSDefaults(0);
			} else {
				this.mImage.SetModule((int)options.ReadModule);
				this.mImage.SetEPSDefaults((int)options.ErrorHandling);
			}
			global::System.GC.KeepAlive(this);
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Assign a soft mask to the image.")]
		public virtual void SetMask(global::WebAlvetor.ABCpdf8.XImage mask, bool invert) {
			// The mask is not validated, copied or owned, so the caller keeps it alive and
			// disposes it.
			this.mMask = mask;
			this.mInvertMask = invert;
		}

		private bool UsesNativeReader() {
			// True when there are no read options or they are unmanaged; the metadata getters use
			// this to choose between the native handle and the cached fields.
			return (this.mReadOptions == null) || this.mReadOptions.IsUnmanaged;
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The type of image.")]
		public virtual string Type {
			get {
				if (this.UsesNativeReader()) {
					return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.Type);
				} else {
					// With a managed reader the type string depends only on ReadModule: Xps and
					// XpsAny share one string, OpenOffice, Pdf and Svg share another, and unlisted
					// modules give an empty string.
					switch (this.mReadOptions.ReadModule) {
						case global::WebAlvetor.ABCpdf8.ReadModuleType.SwfVector: return am.bkj(1512995564);
						case global::WebAlvetor.ABCpdf8.ReadModuleType.Xps: return am.bkj(1512995578);
						case global::WebAlvetor.ABCpdf8.ReadModuleType.XpsAny: return am.bkj(1512995578);
						case global::WebAlvetor.ABCpdf8.ReadModuleType.OpenOffice: return am.bkj(1512995568);
						case global::WebAlvetor.ABCpdf8.ReadModuleType.Pdf: return am.bkj(1512995568);
						case global::WebAlvetor.ABCpdf8.ReadModuleType.Svg: return am.bkj(1512995568);
						default: return string.Empty;
					}
				}
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The number of frames in the image.")]
		public virtual int FrameCount {
			get {
				if (this.UsesNativeReader()) {
					return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.FrameCount);
				} else {
					// Cached value, 0 after Clear.
					return this.mFrameCount;
				}
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The default frame rate for a moving image.")]
		public virtual double FrameRate {
			get {
				if (this.UsesNativeReader()) {
					return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.FrameRate);
				} else {
					return this.mFrameRate;
				}
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The currently selected frame.")]
		public virtual int Frame {
			get {
				// Frame always goes to the native handle, even under a managed reader.
				return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.Frame);
			} set {
				this.mImage.Frame = value;
				global::System.GC.KeepAlive(this);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The width of the current frame (pixels).")]
		public virtual int Width {
			get {
				if (this.UsesNativeReader()) {
					return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.Width);
				} else {
					// Cached dimensions are doubles and the cast truncates toward zero, e.g. 640.9
					// becomes 640.
					return (int)this.mWidth;
				}
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The height of the current frame (pixels).")]
		public virtual int Height {
			get {
				if (this.UsesNativeReader()) {
					return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.Height);
				} else {
					return (int)this.mHeight;
				}
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Whether the image specifies the resolution.")]
		public virtual bool HasRealRes {
			get {
				// Short-circuit: under a managed reader this is false without querying the native
				// handle.
				return (this.UsesNativeReader() && global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.HasRealRes));
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes {
			get {
				if (this.UsesNativeReader()) {
					return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.HRes);
				} else {
					return this.mHRes;
				}
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes {
			get {
				if (this.UsesNativeReader()) {
					return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.VRes);
				} else {
					return this.mVRes;
				}
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The current selection rectangle.")]
		public virtual global::WebAlvetor.ABCpdf8.XRect Selection {
			get {
				// The current Height, native or cached as chosen by UsesNativeReader, is passed
				// with the native rectangle, along with this as owner.
				return new global::WebAlvetor.ABCpdf8.XRect(global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.Selection), this.Height, this);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The physical bounds of the image in points.")]
		public virtual global::WebAlvetor.ABCpdf8.XRect BoundingBox {
			get {
				return new global::WebAlvetor.ABCpdf8.XRect(global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.BoundingBox), this.Height, this);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Whether the image can be added indirect.")]
		public virtual bool Indirect {
			get {
				return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mImage.Indirect);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Whether the file needs to exist.")]
		public virtual bool NeedsFile {
			get {
				// Set only by FromFile with options and cleared by DeleteOwnedFile.
				return this.mNeedsFile;
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Whether the stream needs be kept open.")]
		public virtual bool NeedsStream {
			get {
				return this.mNeedsStream;
			}
		}

		[global::System.ComponentModel.Category("Operation")]
		[global::System.ComponentModel.Description("Clears the image freeing up resources.")]
		public virtual void Clear() {
			// The native content is cleared first, then the owned file, then the read options,
			// stream and doc; a caller who wants the options or stream back must use the out
			// overload.
			this.mImage.Clear();
			global::System.GC.KeepAlive(this);
			this.DeleteOwnedFile();
			this.ReleaseReadState();
		}

		[global::System.ComponentModel.Category("Operation")]
		[global::System.ComponentModel.Description("Clears the image freeing up resources.")]
		public virtual void Clear(out global::WebAlvetor.ABCpdf8.XReadOptions outOptions, out global::System.IO.Stream outStream) {
			// Detaching before Clear keeps the returned options and stream from being disposed.
			this.DetachReadSources(out outOptions, out outStream);
			this.Clear();
		}

		private void DetachReadSources(out global::WebAlvetor.ABCpdf8.XReadOptions options, out global::System.IO.Stream stream) {
			// Options are always handed over; the stream only when mNeedsStream is set, otherwise
			// it stays and ReleaseReadState disposes it.
			options = this.mReadOptions;
			this.mReadOptions = null;
			stream = null;
			if (this.mNeedsStream) {
				stream = this.mReadStream;
				this.mReadStream = null;
				this.mNeedsStream = false;
			}
		}

		private void DeleteOwnedFile() {
			// Only a file this object owns is deleted, a failed delete is ignored, and the path
			// fields are reset either way.
			if (this.mOwnPath && (this.mReadPath != null)) {
				if (global::System.IO.File.Exists(this.mReadPath)) {
					try {
						global::System.IO.File.Delete(this.mReadPath);
					} catch {}
				}
			}
			this.mReadPath = null;
			this.mOwnPath = false;
			this.mNeedsFile = false;
		}

		private void ReleaseReadState() {
			if (this.mReadOptions != null) {
				// Each disposable is released and nulled, so a repeat call finds nothing to
				// dispose.
				this.mReadOptions.Dispose();
				this.mReadOptions = null;
			}
			if (this.mReadStream != null) {
				this.mReadStream.Dispose();
				this.mReadStream = null;
			}
			if (this.mReadDoc != null) {
				this.mReadDoc.Dispose();
				this.mReadDoc = null;
			}
			// Zeroing the cache makes the managed-reader getters return 0 after Clear.
			this.mNeedsStream = false;
			this.mDocCount = 0;
			this.mPageCount = 0;
			this.mFrameCount = 0;
			this.mFrameRate = 0.0;
			this.mWidth = 0.0;
			this.mHeight = 0.0;
			this.mHRes = 0.0;
			this.mVRes = 0.0;
		}
	}

	[global::System.ComponentModel.Category("Component")]
	[global::System.ComponentModel.Description("XPoint class.")]
	public class XPoint : global::System.IDisposable {

		//Members

		internal global::WebAlvetor.ABCpdf14.Internal.NPoint mPoint;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private object mOwner;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::WebAlvetor.ABCpdf8.XRect mContainer;

		/// <summary>
		/// Wraps an existing native point without allocating; inOwner decides whether Dispose
		/// deletes it.
		/// </summary>
		internal XPoint(global::WebAlvetor.ABCpdf14.Internal.NPoint point, global::WebAlvetor.ABCpdf8.XRect inContainer, object inOwner) {
			this.mPoint = point;
			this.mOwner = inOwner;
			this.mContainer = inContainer;
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("XPoint constructor.")]
		public XPoint() {
			this.mPoint = global::WebAlvetor.ABCpdf14.Internal.NPoint.New();
			if (this.mPoint.IsNull) {
				throw global::WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995506));
			}
			this.mOwner = null;
			this.mContainer = null;
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("XPoint constructor.")]
		public XPoint(string value) {
			this.mPoint = global::WebAlvetor.ABCpdf14.Internal.NPoint.New();
			if (this.mPoint.IsNull) {
				throw global::WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995506));
			}
			this.mOwner = null;
			this.mContainer = null;
			// The string is applied only after allocation succeeds, and the object is kept alive
			// until the native setter returns.
			this.mPoint.String = value;
			global::System.GC.KeepAlive(this);
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("XPoint destructor.")]
		~XPoint() {
			this.Dispose(false);
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Dispose of the XPoint.")]
		public void Dispose() {
			this.Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Dispose of the XPoint.")]
		protected virtual void Dispose(bool disposing) {
			if (!this.mPoint.IsNull) {
				// Points held by an owner are only detached; the handle is replaced so later calls
				// do not use it.
				if (this.mOwner == null) this.mPoint.Delete();
				this.mPoint = new global::WebAlvetor.ABCpdf14.Internal.NPoint();
			}
			this.mOwner = null;
			global::System.GC.KeepAlive(this);
		}

		internal void SetContext(global::WebAlvetor.ABCpdf8.UnitType units, bool topDown, global::WebAlvetor.ABCpdf8.XRect container, bool updateCoordinates) {
			// Units are passed by enum name along with the container's native rect, so container
			// is also kept alive until the call returns.
			this.mPoint.SetContext(units.ToString(), topDown, container.mRect.P, updateCoordinates);
			global::System.GC.KeepAlive(container);
			global::System.GC.KeepAlive(this);
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("A string representation of the point.")]
		public override string ToString() {
			return this.String;
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("A string representation of the point.")]
		public virtual string String {
			get {
				return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mPoint.String);
			} set {
				this.mPoint.String = value;
				global::System.GC.KeepAlive(this);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The horizontal offset of the point from the bottom left.")]
		public virtual double X {
			get {
				return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mPoint.X);
			} set {
				this.mPoint.X = value;
				global::System.GC.KeepAlive(this);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y {
			get {
				return global::WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, this.mPoint.Y);
			} set {
				this.mPoint.Y = value;
				global::System.GC.KeepAlive(this);
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("The point as a System.Drawing Point.")]
		public virtual global::System.Drawing.Point Point {
			get {
				// Converts bottom-up Y to top-down using the container height: with Height 792 and
				// Y 92 the result is 700; Convert.ToInt32 rounds to nearest with ties to even, so
				// 10.5 becomes 10.
				double y = (this.mContainer != null) ? this.mContainer.Height - this.Y : this.Y;
				return new global::System.Drawing.Point(global::System.Convert.ToInt32(this.X), global::System.Convert.ToInt32(y));
			} set {
				this.X = value.X;
				// Inverse of the getter: a top-down Y of 700 in a container of height 792 stores Y
				// as 92.
				this.Y = (this.mContainer != null) ? this.mContainer.Height - value.Y : value.Y;
			}
		}

		[global::System.ComponentModel.Category("Settings")]
		[global::System.ComponentModel.Description("Set the point.")]
		public virtual void SetPoint(global::WebAlvetor.ABCpdf8.XPoint point) {
			// Copies the other point's native values into this one; point must not be null because
			// its mPoint is read.
			global::WebAlvetor.ABCpdf14.Internal.NPoint.CopyPoint(this.mPoint, point.mPoint);
			global::System.GC.KeepAlive(point);
			global::System.GC.KeepAlive(this);
		}
	}
}
