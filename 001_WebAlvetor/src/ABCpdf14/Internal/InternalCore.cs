/*
 * Internal helpers for native page rendering and for export geometry. OperationSentry holds a
 * callback delegate and builds render parameter strings from a path plus the delegate's
 * function-pointer string. It renders a page to a file, a stream, a byte buffer or a Bitmap, and
 * turns any error string from the engine into a PDFException. PDFLimitsV derives float tolerances
 * from a digit count, PDFRect stores a rectangle whose corners may be held in either order, and
 * PageData builds a page's box and transforms from its crop or media box, user unit and page
 * matrix. PathObject uses those transforms to turn an exporter path into shifted, clipped geometry
 * with fill and stroke attributes, and PageTextParams packs options into bit flags.
 * ConformanceIdentifier reads conformance fields from a document's metadata stream.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal {

	/// <summary>
	/// Native code gets this delegate only as a function-pointer string, so nothing else roots it.
	/// KeepAlive must run after every native call that may call back.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct OperationSentry {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		OperationCallbackDelegate _callback;

		public OperationSentry(OperationCallbackDelegate callback) {
			_callback = callback;
		}
		public string GetCallbackDataString() {
			return Utilities.GetFuncPtrString(_callback);
		}
		public string GetParameterString(string path) {
			// The parameter string is the path, a separator, the callback's pointer string and a
			// terminator. The overload below adds the prepare delegate's pointer string before the
			// terminator.
			return path + am.bkj(1512815633) + GetCallbackDataString() + am.bkj(1512969485);
		}
		public string GetParameterString(string path, ManagedDelegate prepare) {
			return path + am.bkj(1512815633) + GetCallbackDataString() + am.bkj(1512816110) + Utilities.GetFuncPtrString(prepare) + am.bkj(1512969485);
		}
		public void KeepAlive() {
			GC.KeepAlive(_callback);
		}

		/// <summary>
		/// XPath.DemandWrite takes the path by reference before it is used. Both delegates are kept
		/// alive until the native call has returned, because only their pointer strings were passed
		/// in. A non-empty error string becomes a PDFException.
		/// </summary>
		void _RenderSave(NIndirectObject page, NRenderOpts renderOptions, string path, ManagedDelegate prepare) {
			XPath.DemandWrite(ref path);
			string renderOp = GetParameterString(path, prepare);

			string errorString = page.RenderSave(renderOp, renderOptions);
			GC.KeepAlive(prepare);
			KeepAlive();

			if (!string.IsNullOrEmpty(errorString)) {
				throw PDFException.Create(errorString);
			}
		}

		/// <summary>
		/// Renders the page into memory in the format the name's extension gives; the engine's
		/// buffer is copied and handed back.
		/// </summary>
		public byte[] RenderGetData(NIndirectObject page, NRenderOpts renderOptions, string name) {
			string renderOp = GetParameterString(name);
			int length;
			IntPtr data, handle;
			string errorString = page.RenderData(renderOp, renderOptions, out length, out data, out handle);
			KeepAlive();
			if (!string.IsNullOrEmpty(errorString))
				throw PDFException.Create(errorString);
			// A null data pointer yields an empty array whatever length says. The native buffer is
			// freed only after the copy, so the returned array is the only usable copy.
			byte[] result = new byte[data == IntPtr.Zero ? 0 : length];
			if (result.Length > 0)
				Marshal.Copy(data, result, 0, result.Length);
			if (handle != IntPtr.Zero)
				NIndirectObject.FreeData(handle);
			return result;
		}

		/// <summary>
		/// When append is set, the static PrepareAlwaysMethod is passed as the prepare callback;
		/// otherwise no callback is passed.
		/// </summary>
		public void RenderSave(NIndirectObject page, NRenderOpts renderOptions, string path, bool append) {
			_RenderSave(page, renderOptions, path, append ? XUtils.RenderPreparer.PrepareAlwaysMethod : null);
		}

		/// <summary>
		/// The page is rendered to a temp file whose extension comes from name, so the output
		/// format follows the name, and the file is then copied into stream. With append, a
		/// RenderPreparer over the stream and the temp path is passed as the callback. If the
		/// preparer reports Prepared, the stream is truncated before the copy, so the file's bytes
		/// replace the old contents instead of following them.
		/// </summary>
		public void RenderSave(NIndirectObject page, NRenderOpts renderOptions, string name, Stream stream, bool append) {
			TempFile tempFile = null;
			try {
				tempFile = new TempFile(Path.GetExtension(name));
				XUtils.RenderPreparer preparer = append ? new XUtils.RenderPreparer(stream, tempFile.Path) : null;
				_RenderSave(page, renderOptions, tempFile.Path, preparer != null ? preparer.PrepareMethod : null);
				using (FileStream tempStream = new FileStream(tempFile.Path, FileMode.Open, FileAccess.Read)) {
					if (preparer != null && preparer.Prepared)
						stream.SetLength(0);
					FileUtils.StreamToStream(tempStream, stream);
				}
			}
			catch (PDFException) {
				// PDFExceptions pass through unchanged, other exceptions are wrapped by Transcode,
				// and the temp file is disposed on every path.
				throw;
			}
			catch (Exception e) {
				throw PDFException.Transcode(e, true);
			}
			finally {
				if (tempFile != null)
					tempFile.Dispose();
			}
		}

		/// <summary>
		/// The engine first reports the pixel format and size, and a Bitmap of that shape is
		/// created. Its bits are locked write-only so the engine can render straight into Scan0
		/// using the locked stride. The Bitmap is disposed on any failure, so a caller only ever
		/// receives a fully rendered one.
		/// </summary>
		public Bitmap RenderGetBitmap(NIndirectObject page, NRenderOpts renderOptions) {
			int pixelFormatInt;
			int width;
			int height;
			string errorString = page.GetRenderBitmapInfo(renderOptions, out pixelFormatInt, out width, out height);
			if (!string.IsNullOrEmpty(errorString)) {
				throw PDFException.Create(errorString);
			}
			BitmapData data = null;
			System.Drawing.Bitmap bitmap = null;
			// The engine's integer is cast straight to the PixelFormat enum, so it must report
			// values of that enum.
			System.Drawing.Imaging.PixelFormat pixelFormat = (System.Drawing.Imaging.PixelFormat)pixelFormatInt;
			try {
				bitmap = new System.Drawing.Bitmap(width, height, pixelFormat);
				string renderOp = GetParameterString(am.bkj(1512995688));
				data = null;
				try {
                    Rectangle rect = new(0, 0, width, height);
					data = bitmap.LockBits(rect, ImageLockMode.WriteOnly, pixelFormat);
					// The format, size and stride passed come from the locked data, not from the
					// values requested.
					errorString = page.RenderBitmap(renderOp, renderOptions, (int)data.PixelFormat, data.Width, data.Height, data.Stride, data.Scan0);
				}
				finally {
					// Bits are unlocked even when RenderBitmap throws, and before the error string
					// is checked.
					if (data != null)
						bitmap.UnlockBits(data);
				}
				KeepAlive();
				if (!string.IsNullOrEmpty(errorString)) {
					throw PDFException.Create(errorString);
				}
				// The palette is updated only after the pixels have been written and the bits
				// unlocked.
				XUtils.RenderUpdatePalette(bitmap);
			}
			catch (Exception e) {
				if (bitmap != null)
					bitmap.Dispose();
				if (e is PDFException)
					throw;
				throw PDFException.Transcode(e, true);
			}
			return bitmap;
		}
	}
	/// <summary>
	/// Instance is the shared global copy, set by the static constructor to 5 digits with
	/// Usage.Global. GetLocalDefault returns a separate copy with the same digits that has no
	/// format string and does not touch NSettings.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct PDFLimitsV {
		public static PDFLimitsV Instance;

		public int FloatDigits;
		public double Epsilon;
		public double HalfEpsilon;
		public double OneMinusHalfEpsilon;
		public double OnePlusHalfEpsilon;
		public string FloatFormat;

		static PDFLimitsV() {
			Instance._SetFloatDigitsNoThrowQuet(5, Usage.Global);
		}
		/// <summary>
		/// The body is empty. Calling any static member first runs the static constructor, so this
		/// call forces Instance to be set up.
		/// </summary>
		public static void InitInstance() {
		}
		public static PDFLimitsV GetLocalDefault() {
			PDFLimitsV result = new PDFLimitsV();
			result._SetFloatDigitsNoThrowQuet(5, Usage.LocalNumOnly);
			return result;
		}
		/// <summary>
		/// Throws the exception that SetFloatDigitsNoThrow returns instead of handing it back.
		/// </summary>
		void _SetFloatDigitsNoThrowQuet(int digits, Usage usage) {
			Exception exception = SetFloatDigitsNoThrow(digits, usage);
			if (exception != null)
				throw exception;
		}

		/// <summary>
		/// Only digits from 1 to 38 are accepted, and Global usage also needs
		/// NSettings.SetPrecision to succeed. On failure the exception is returned and no field
		/// changes. For 5 digits, Epsilon is 1e-5, HalfEpsilon 5e-6, OneMinusHalfEpsilon 0.999995
		/// and OnePlusHalfEpsilon 1.000005.
		/// </summary>
		public Exception SetFloatDigitsNoThrow(int digits, Usage usage = Usage.Global) {
			if (digits < 1 || digits > 38)
				return new ArgumentOutOfRangeException(am.bkj(1512816103));
			if (usage == Usage.Global && !NSettings.SetPrecision(digits))
				return new ArgumentOutOfRangeException(am.bkj(1512816033));
			FloatDigits = digits;
			Epsilon = Math.Pow(10, -digits);
			HalfEpsilon = Epsilon / 2;
			OneMinusHalfEpsilon = 1 - HalfEpsilon;
			OnePlusHalfEpsilon = 1 + HalfEpsilon;
			// Any usage with the NumOnly bit gets a null format. Otherwise the format is a fixed
			// prefix plus one '#' per digit, so 5 digits add "#####".
			FloatFormat = (usage & Usage.NumOnly) != 0 ? null : (am.bkj(1512816050) + new string('#', digits));
			return null;
		}
		public bool IsZero(double v) {
			// True only for values strictly between -HalfEpsilon and HalfEpsilon; with 5 digits,
			// 4e-6 is zero and 5e-6 is not. Because both comparisons are negated, NaN also counts
			// as zero.
			return !(v >= HalfEpsilon) && !(v <= -HalfEpsilon);
		}
		/// <summary>
		/// Global is 0, so it is matched with == rather than as a bit. Local alone keeps the format
		/// string, while NumOnly with either usage clears it.
		/// </summary>
		[Flags]
		public enum Usage {
			Global = 0,
			Local = 1,
			NumOnly = 2,
			LocalNumOnly = Local | NumOnly
		}
	}
	/// <summary>
	/// x and z are the horizontal edges and y and w the vertical ones, stored in no fixed order.
	/// Getters report the min or max, and setters write whichever field currently plays that role,
	/// so the stored orientation is kept. The struct is passed by ref to native code, which reads
	/// and writes the four doubles.
	/// </summary>
	[SecuritySafeCritical]
	internal struct PDFRect : IEquatable<PDFRect>, IComparable<PDFRect> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double x;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double y;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double z;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double w;
		/// <summary>
		/// All fields are zeroed because a struct constructor must assign every field before
		/// calling the String setter on this. The native setter then fills them from value.
		/// </summary>
		public PDFRect(string value) {
			this.x = 0d;
			this.y = 0d;
			this.z = 0d;
			this.w = 0d;
			String = value;
		}
		bool _IsXNormallyOrdered() {
			// x at or below z counts as normal order, and a NaN z also counts, so setters then
			// treat x as the left edge.
			return x <= z || double.IsNaN(z);
		}
		bool _IsYNormallyOrdered() {
			return y <= w || double.IsNaN(w);
		}
		public string String {
			set {
				NativeInvoke.NI();
				// Product.Uses32Bit picks the 32- or 64-bit DLL; both export the same entry point.
				if (Product.Uses32Bit) {
					NativeMethods.PDFRect32_put_String(ManagedInvoke.Data, ref this, value);
				}
				else {
					NativeMethods.PDFRect64_put_String(ManagedInvoke.Data, ref this, value);
				}
			}
		}
		/// <summary>
		/// Top is the larger of y and w. The setter writes w in normal order, otherwise y. Example:
		/// with y=10 and w=2, setting Top to 20 gives y=20, leaving Bottom at 2.
		/// </summary>
		public double Top { 
			get {
				return Math.Max(y, w);
			}
			set {
				if (_IsYNormallyOrdered())
					w = value;
				else
					y = value;
			}
		}
		public double Left {
            get {
                return StaticMath.DoubleMinNumber(x, z);
            }
			set {
				if (_IsXNormallyOrdered())
					x = value;
                else
                    z = value;
            }
        }
		public double Bottom {
            get {
                return StaticMath.DoubleMinNumber(y, w);
            }
            set {
				if (_IsYNormallyOrdered())
					y = value;
				else
					w = value;
			}
        }
		public double Right {
            get {
                return Math.Max(x, z);
            }
            set {
				if (_IsXNormallyOrdered())
					z = value;
				else
					x = value;
			}
        }
		/// <summary>
		/// Width is the absolute gap between x and z. The setter keeps the left edge and moves the
		/// other one. Example: with x=10 and z=4, Width is 6; setting it to 8 makes x=12, so Left
		/// is 4 and Right is 12. A negative value flips the order.
		/// </summary>
		public double Width {
            get {
                return x < z ? z - x : x - z;
            }
			set {
				if (_IsXNormallyOrdered())
                    z = x + value;
                else
                    x = z + value;
            }
        }
		/// <summary>
		/// Height works the same way on y and w, keeping the bottom edge fixed.
		/// </summary>
		public double Height {
            get {
                return y < w ? w - y : y - w;
            }
			set {
				if (_IsYNormallyOrdered())
					w = y + value;
				else
					y = w + value;
			}
		}

		/// <summary>
		/// The four values are hashed in a fixed role order: top, bottom, left, right. For non-NaN
		/// values, rectangles that store the same corners swapped hash alike, which matches Equals.
		/// </summary>
		public override int GetHashCode() {
			bool xOrdered = _IsXNormallyOrdered();
			bool yOrdered = _IsYNormallyOrdered();
			int hash = Utilities.CombineHash(19, (yOrdered ? w : y).GetHashCode());
			Utilities.CombineHash(ref hash, (yOrdered ? y : w).GetHashCode());
			Utilities.CombineHash(ref hash, (xOrdered ? x : z).GetHashCode());
			return Utilities.CombineHash(hash, (xOrdered ? z : x).GetHashCode());
		}
		public override bool Equals(object obj) {
			if (!(obj is PDFRect))
				return false;
			PDFRect v = (PDFRect)obj;
			return Equals(v);
		}
		/// <summary>
		/// On each axis the pair matches in the same order or swapped. double.Equals treats NaN as
		/// equal to NaN.
		/// </summary>
		public bool Equals(PDFRect v) {
			return
				((x.Equals(v.x) && z.Equals(v.z)) || (x.Equals(v.z) && z.Equals(v.x))) &&
				((y.Equals(v.y) && w.Equals(v.w)) || (y.Equals(v.w) && w.Equals(v.y)));
		}
		/// <summary>
		/// Orders by top, then bottom, left and right, each read by role rather than by field, and
		/// stops at the first difference.
		/// </summary>
		public int CompareTo(PDFRect v) {
			int compareResult;
			bool xOrdered = _IsXNormallyOrdered();
			bool yOrdered = _IsYNormallyOrdered();
			bool vXOrdered = v._IsXNormallyOrdered();
			bool vYOrdered = v._IsYNormallyOrdered();
			if ((compareResult = (yOrdered ? w : y).CompareTo(vYOrdered ? v.w : v.y)) == 0 &&
			   (compareResult = (yOrdered ? y : w).CompareTo(vYOrdered ? v.y : v.w)) == 0 &&
			   (compareResult = (xOrdered ? x : z).CompareTo(vXOrdered ? v.x : v.z)) == 0)
				compareResult = (xOrdered ? z : x).CompareTo(vXOrdered ? v.z : v.x);
			return compareResult;
		}
		public static bool operator ==(PDFRect v0, PDFRect v1) {
			return v0.Equals(v1);
		}
		public static bool operator !=(PDFRect v0, PDFRect v1) {
			return !v0.Equals(v1);
		}

		/// <summary>
		/// Each entry point is declared for both the 32- and 64-bit DLL. The rect is passed by ref,
		/// so native code works on the caller's four doubles in place.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		static class NativeMethods {
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NPDFRect_get_String", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string PDFRect32_get_String(IntPtr data, ref PDFRect rect);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NPDFRect_get_String", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string PDFRect64_get_String(IntPtr data, ref PDFRect rect);
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NPDFRect_put_String", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PDFRect32_put_String(IntPtr data, ref PDFRect rect, string value);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NPDFRect_put_String", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PDFRect64_put_String(IntPtr data, ref PDFRect rect, string value);
		}
	}
}
namespace WebAlvetor.ABCpdf14.Internal {

	/// <summary>
	/// SetFromPage creates PageBox and Transform, so it must run before FlipVertically or before
	/// reading either property. It reads ScaleX and ScaleY, which start at 1 and must be set before
	/// the call to take effect.
	/// </summary>
	sealed class PageData {
		private XRect _pageBox;
		private MatrixD _transform;
		private MatrixD _externalTransform;
		private double _scaleX;
		private double _scaleY;
		private bool _isFlipped;

		public PageData() {
			ScaleX = ScaleY = 1;
			IsFlipped = false;
        }

		/// <summary>
		/// The box is the CropBox, or the MediaBox if there is no CropBox, and is scaled by
		/// scaleFactor. It is then scaled by UserUnit only if both sides are positive. If that
		/// changed the size, Transform gets the same ratio as a post-scale; for example, a width of
		/// 612 with user unit 2 becomes 1224 and adds a 2x scale. ExternalTransform is cloned
		/// before the page matrix is appended.
		/// </summary>
		public bool SetFromPage(Exporters.PageInfo inPage, double scaleFactor = 1) {
            WebAlvetor.ABCpdf14.Objects.Page page = inPage.Page;

			XRect box = page.CropBox ?? page.MediaBox;
			if (box == null)
				throw new System.InvalidOperationException(am.bkj(1512790298));

			PageBox = new XRect();
			PageBox.SetRect(ExporterUtils.CheckRect(box));
			if (scaleFactor != 1)
				PageBox.Magnify(scaleFactor, scaleFactor);
			double oldWidth = PageBox.Width;
			double oldHeight = PageBox.Height;

			if (PageBox.Width > 0 && PageBox.Height > 0) {
				double userUnit = page.UserUnit;
				PageBox.Magnify(userUnit, userUnit);
			}

			Transform = new WebAlvetor.FlashEngine.MatrixD(ScaleX * scaleFactor, 0, 0, ScaleY * scaleFactor, 0, 0);
			if (oldWidth != PageBox.Width || oldHeight != PageBox.Height)
				Transform.PostScale(PageBox.Width / oldWidth, PageBox.Height / oldHeight);
            ExternalTransform = Transform.Clone();

            // The copied page matrix keeps its linear part, but each translation is replaced by
            // the box size transformed by that matrix, with the original offset's sign. Example:
            // an offset X of -300 with a transformed width of 612 gives a factor of about 0.49, so
            // Matrix20 becomes -612. A zero offset stays 0.
            WebAlvetor.FlashEngine.MatrixD hold = new WebAlvetor.FlashEngine.MatrixD(inPage.Matrix.mTrans, inPage.Matrix);
            hold.TransformVector(PageBox.Width, PageBox.Height, out var width, out var height);
			WebAlvetor.FlashEngine.PointD offset = inPage.Matrix.Offset();
			double xFactor = Math.Abs(offset.X / width);
			double yFactor = Math.Abs(offset.Y / height);
			hold.Matrix20 = xFactor != 0 ? offset.X / xFactor : 0;
			hold.Matrix21 = yFactor != 0 ? offset.Y / yFactor : 0;
			Transform.PostMultiply(hold);

			// Only exactly 90 or 270 swap the box; other values, including negative ones, leave it
			// as it is. Transform was built from the box before the swap and is not changed here.
			int rotation = page.Rotation;
			// A quarter-turn rotation swaps the box axes.
			if (rotation == 90 || rotation == 270) {
				var directRect = PageBox.DirectRect;
				double left = 0, top = 0, right = 0, bottom = 0;
				directRect.GetRect(ref left, ref top, ref right, ref bottom);
				directRect.SetRect(top, left, bottom, right);
			}
			return true;
		}

		/// <summary>
		/// Appends a vertical mirror and then a shift by the box height, so y maps to height - y.
		/// Calling it twice restores both the flag and the mapping.
		/// </summary>
		public void FlipVertically() {
			IsFlipped = !IsFlipped;
			Transform.PostScale(1, -1);
			Transform.PostTranslate(0, PageBox.Height);
		}

        public XRect PageBox {
			get {
				return _pageBox;
			}
			private set {
                _pageBox = value;
            }
        }

        public MatrixD Transform
        {
			get
			{
				return _transform;
			}
			private set
			{
                _transform = value;
            }
        }

		public MatrixD ExternalTransform {
			get {
				return _externalTransform;
			}
			private set {
				_externalTransform = value;
			}
		}

        public double ScaleX
        {
			get
			{
				return _scaleX;
			}
			set
			{
                _scaleX = value;
            }
        }

        public double ScaleY
        {
            get
            {
                return _scaleY;
            }
            set
            {
                _scaleY = value;
            }
        }

        public bool IsFlipped
        {
            get
            {
                return _isFlipped;
            }
            private set
            {
                _isFlipped = value;
            }
        }
    }
	[StructLayout(LayoutKind.Auto)]
	internal struct PageTextParams {
        /// <summary>
        /// Bits 1, 2, 4, 8, 16, 32, 64, 128, 256 and 512 hold the options below in that order.
        /// Flags is public so all options travel as one int.
        /// </summary>
        public int Flags;

        /// <summary>
        /// The call to this() zeroes Flags first, so every option not named here starts off.
        /// </summary>
        public PageTextParams(bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors) : this() {
            IncludeAnnotations = includeAnnotations;
            IncludePaths = includePaths;
            IncludeText = includeText;
            IncludeImages = includeImages;
            IncludeColors = includeColors;
        }
        public PageTextParams(bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinumumLineWidth, bool autoRotate) :
            this(includeAnnotations, includePaths, includeText, includeImages, includeColors) {
            UseMinimumLineWidth = useMinumumLineWidth;
            AutoRotate = autoRotate;
        }

        /// <summary>
        /// Sets or clears the bits in option. Each property passes a single bit.
        /// </summary>
        void _SetFlags(int option, bool value) {
            if (value)
                Flags |= option;
            else
                Flags &= ~option;
        }

        public bool IncludeAnnotations {
            get {
                return (Flags & 1) != 0;
            }
            set {
                _SetFlags(1, value);
            }
        }
        public bool IncludePaths {
            get {
                return (Flags & 2) != 0;
            }
            set {
                _SetFlags(2, value);
            }
        }
        public bool IncludeText {
            get {
                return (Flags & 4) != 0;
            }
            set {
                _SetFlags(4, value);
            }
        }
        public bool IncludeImages {
            get {
                return (Flags & 8) != 0;
            }
            set {
                _SetFlags(8, value);
            }
        }
        public bool IncludeColors {
            get {
                return (Flags & 16) != 0;
            }
            set {
                _SetFlags(16, value);
            }
        }

        public bool ExcludeInlineImageOperators {
            get {
                return (Flags & 32) != 0;
            }
            set {
                _SetFlags(32, value);
            }
        }
        public bool ExcludeNonClippingPathOperators {
            get {
                return (Flags & 64) != 0;
            }
            set {
                _SetFlags(64, value);
            }
        }
        public bool UseMinimumLineWidth {
            get {
                return (Flags & 128) != 0;
            }
            set {
                _SetFlags(128, value);
            }
        }
        public bool AutoRotate {
            get {
                return (Flags & 256) != 0;
            }
            set {
                _SetFlags(256, value);
            }
        }

        public bool DoNotConvertToRGB {
            get {
                return (Flags & 512) != 0;
            }
            set {
                _SetFlags(512, value);
            }
        }
    }
	sealed partial class PathObject<ProxyFactoryT, PathT> : HashableObject where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new() {
		/// <summary>
		/// AddPath fills every field after the constructor, so the geometry, rect, matrix and paint
		/// properties have meaning only after it returns null. Pattern images come from the shared
		/// ImageCache passed in.
		/// </summary>
		Style<ProxyFactoryT, PathT> _style;
		MatrixD _transform;
		MatrixD _externalTransform;

		bool _evenOdd;
		ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> _geometry;
		RectD _rect;
		MatrixD _matrix;

		Argb? _fillColor;
		IEmbeddedImage _fillPattern;
		Argb? _lineColor;
		IEmbeddedImage _linePattern;
		Exporters.StrokeInfo _strokeInfo;
		double _lineWidth;
		double _attributeAlpha;
		uint _id;
		ImageCache _imageCache;

		public PathObject(Style<ProxyFactoryT, PathT> style, MatrixD pageTransform, MatrixD pageExternalTransform, uint id, ImageCache inImageCache) {
			_style = style;
			_transform = pageTransform;
			_externalTransform = pageExternalTransform;
			_id = id;
			// The hash is built from the id alone, and ToString returns that hash.
			CreateHash(_id);
			_imageCache = inImageCache;
		}

		public double LineWidth {
			get {
				return _lineWidth;
			}
		}
		public bool Stroked {
			get {
				return _lineColor.HasValue || _linePattern != null;
			}
		}
		public bool Filled {
			get {
				return _fillColor.HasValue || _fillPattern != null;
			}
		}
		public string GetCoordOrigin(int scaleX, int scaleY) {
			// The scale arguments are ignored and a fixed string is returned.
			return am.bkj(1512816011);
		}
		public string GetSize(int scaleX, int scaleY) {
			// The rect's width and height are multiplied by the integer scales and joined with a
			// separator.
			return TextUtils.MakeString(_rect.Width * scaleX) + am.bkj(1512964991) + TextUtils.MakeString(_rect.Height * scaleY);
		}

		/// <summary>
		/// A pattern brush becomes an embedded image of its tile, made once per pixel content and
		/// shared through the image cache.
		/// </summary>
		private IEmbeddedImage _FindOrCreate(Exporters.PatternBitmap pattern, in RenderImage.EncodeParam param, ImageCache.CreateMethod createPattern) {
			// The key is a hash of the pixel buffer, so patterns with identical pixels share one
			// cached image, whatever object they came from.
			string hash = MakeHash(pattern.Pixels.Buffer);
			IEmbeddedImage image = _imageCache.Get(hash);
			if (image == null) {
				var factory = new ProxyFactoryT();
				ImageInput input = factory.NewImageInput(ProxyObjects.BitmapProxy.GetImageInputParam(pattern));
				image = createPattern(factory.DrawImage(input, new RectD(0, 0, pattern.Width, pattern.Height)), hash);
				_imageCache.Add(hash, image);
			}
			return image;
		}

		/// <summary>
		/// Returns string.Empty when there is nothing to draw: the tessellation is empty or the
		/// path lies wholly outside the clip. Returns null once the geometry and paint fields are
		/// set. The geometry is shifted so that the bounding rect's corner becomes the origin.
		/// </summary>
		public string AddPath(Exporters.PathObject path, MatrixD matrix, in RenderImage.EncodeParam param, ImageCache.CreateMethod createPattern) {
			var tessellation = path.GenerateTessellation(new Exporters.PathObject.TessellationSettings(Exporters.PathObject.GeometryType.Lines, Exporters.PathObject.TessellationFlags.UseVertexFlags));
			if (tessellation.Type == Exporters.PathObject.GeometryType.None) {
				return string.Empty;
            }

			// With no matrix the page transform is used. Otherwise a clone of the caller's matrix
			// is multiplied by the page transform, unless that transform is the identity.
			if (matrix == null)
				matrix = _transform;
			else if (!_transform.IsIdentity) {
				matrix = matrix.Clone();
				matrix.Multiply(_transform);
			}

			_matrix = matrix;
			// Any stroke line matrix is appended on a clone. If no clone was made and _matrix is
			// still the shared page transform, it is cloned so this path never holds the transform
			// other paths use.
			if (path.StrokeInfo != null && !path.StrokeInfo.LineMatrix.IsIdentity) {
				_matrix = _matrix.Clone();
				_matrix.Multiply(path.StrokeInfo.LineMatrix.mTrans, path.StrokeInfo.LineMatrix);
			}
			else if (object.ReferenceEquals(_matrix, _transform))
				_matrix = _matrix.Clone();

			_evenOdd = tessellation.EvenOdd;

			double x = 0, y = 0, w = 0, h = 0;
			tessellation.Bounds.DirectRect.GetRect(ref x, ref y, ref w, ref h);
            // The device bounds of the tessellation are widened on each side by the untransformed
            // line width. Example: a rect at (10,20) sized 100x50 with width 2 becomes (8,18)
            // sized 104x54.
            _matrix.GetRectBounds(x, y, w, h, out _rect.X, out _rect.Y, out _rect.Width, out _rect.Height);
            if (path.Stroke != null) {
				double lw = path.StrokeInfo.LineWidth;
                _rect.X -= lw;
                _rect.Y -= lw;
                _rect.Width += 2 * lw;
                _rect.Height += 2 * lw;
            }

			if (_style.Clip != null) {
				// The clip is transformed by matrix, which lacks the line matrix, while the path
				// uses _matrix. A fully contained path keeps its geometry, and a partly contained
				// one is intersected with the clip first.
				var clip = _style.Clip.TransformedGeometry(matrix);
				var factory = new ProxyFactoryT();
				ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> xform = new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(tessellation, _matrix);
				MediaIntersectionDetail containsResult = factory.FillContainsWithDetail(clip, xform.Geometry);
				// A path lying wholly outside the clip returns string.Empty and is dropped, as an
				// empty tessellation is.
				if (containsResult == MediaIntersectionDetail.Empty)
					return string.Empty;
				else if (containsResult == MediaIntersectionDetail.FullyContains) {
					_geometry = new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(xform, new MatrixD(1, 0, 0, 1, -_rect.X, -_rect.Y));
				}
				else {
					factory.Intersect(xform, clip);
					_geometry = new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(xform, new MatrixD(1, 0, 0, 1, -_rect.X, -_rect.Y));
				}
			}
			else
				_geometry = new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(tessellation, _matrix, new ProxyObjects.GeometryProxyBase.PointCallback(_TakeTessPoint));

            if (path.Fill != null) {
				if (path.Fill.TypeOfBrush == WebAlvetor.ABCpdf14.Exporters.BrushInfo.BrushType.Pattern)
					_fillPattern = _FindOrCreate(path.Fill.Pattern, param, createPattern);
                else
					_fillColor = _style.Fill;
				// Opacity is taken from the path alpha whenever there is a fill or a stroke.
				_attributeAlpha = path.Alpha;
            }

            if (path.Stroke != null) {
				if (path.Stroke.TypeOfBrush == WebAlvetor.ABCpdf14.Exporters.BrushInfo.BrushType.Pattern)
					_linePattern = _FindOrCreate(path.Stroke.Pattern, param, createPattern);
                else
					_lineColor = _style.Stroke;
				_attributeAlpha = path.Alpha;
				_strokeInfo = path.StrokeInfo;
                RectD pathRect;
                _matrix.GetRectBounds(0, 0, _strokeInfo.LineWidth, _strokeInfo.LineWidth, out pathRect.X, out pathRect.Y, out pathRect.Width, out pathRect.Height);
				// Line width in device units: a lw x lw square is mapped and the absolute extents
				// are averaged. Example: a scale of 2 in x and 3 in y with lw 1 gives (2+3)/2 =
				// 2.5.
				_lineWidth = (Math.Abs(pathRect.Width) + Math.Abs(pathRect.Height)) / 2;
			}
            return null;
        }

		/// <summary>
		/// Maps a point and subtracts the rect origin, so the geometry is relative to its bounding
		/// box. It relies on _rect having been set before the geometry is built.
		/// </summary>
		PointD _TakeTessPoint(PointD p, MatrixD inMatrix) {
			inMatrix.TransformPoint(p.X, p.Y, out var x, out var y);
			x -= _rect.X;
			y -= _rect.Y;
			return new PointD(x, y);
		}

		public override string ToString() {
			return Hash;
		}

		public Style<ProxyFactoryT, PathT> Style {
			get {
				return _style;
			}
		}
		public bool EvenOdd {
			get {
				return _evenOdd;
			}
		}
		public ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> Geometry {
			get {
				return _geometry;
			}
		}
		public RectD Rect {
			get {
				return _rect;
			}
		}
		public MatrixD Matrix {
			get {
				return _matrix;
			}
		}
		public Argb? FillColor {
			get {
				return _fillColor;
			}
		}
		public IEmbeddedImage FillPattern {
			get {
				return _fillPattern;
			}
		}
		public Argb? StrokeColor {
			get {
				return _lineColor;
			}
		}
		public IEmbeddedImage StrokePattern {
			get {
				return _linePattern;
			}
		}
		public Exporters.StrokeInfo StrokeInfo {
			get {
				return _strokeInfo;
			}
		}
		public double Opacity {
			get {
				return _attributeAlpha;
			}
		}
		public uint Id {
			get {
				return _id;
			}
		}
	}
}
namespace WebAlvetor.ABCpdf14.Internal.PdfA {

	/// <summary>
	/// FromDoc fills these fields from the document's metadata. Standard is derived lazily from
	/// Prefix when it is unset: it is 'a' or 'u' if Prefix matches one of two fixed strings,
	/// otherwise 'p'.
	/// </summary>
	internal struct ConformanceIdentifier {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char _standard;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string _prefix;

		public string Part;
		public string Amd;
		public string Corr;
		public string Conformance;
        public char Standard
        {
            get {
                if (_standard == '\0') {
                    if (_prefix == am.bkj(1512816001))
                        _standard = 'a';
                    else if (_prefix == am.bkj(1512816018))
                        _standard = 'u';
                    else
                        _standard = 'p';
                }
                return _standard;
            }
        }
        public string Prefix {
			get {
				return _prefix;
			}
			set {
				// Assigning the same reference keeps the cached Standard. Any other value clears
				// it so that Standard is derived again.
				if (object.ReferenceEquals(_prefix, value))
					return;
				_standard = '\0';
				_prefix = value;
			}
        }
		/// <summary>
		/// Returns an exception instead of throwing it; null means success or that there was
		/// nothing to read. 'a' selects 0 and 'u' selects 1 for the native call, and any other
		/// character gives an ArgumentException. With no metadata id, or metadata that is not a
		/// stream, the fields are left unchanged.
		/// </summary>
		public Exception FromDoc(NDoc doc, char standard) {
			int paddingPart;
			switch (standard) {
			case 'a':
				paddingPart = 0;
				break;
			case 'u':
				paddingPart = 1;
				break;
			default:
				return new ArgumentException();
			}
			int documentMetadataId = doc.GetInfoInt(doc.Root, am.bkj(1512815980), null);
			if (documentMetadataId == 0) {
				return null;
			}
			NSoup soup = doc.get_Soup();
			string xmp = null;
			NIndirectObject documentMetadataObject = default(NIndirectObject);
			try {
				documentMetadataObject = XUtils.GetObject(soup, documentMetadataId, true, null);
				if (documentMetadataObject.IsNull || documentMetadataObject.get_Atom().Type != AtomType.Stream) {
					return null;
				}
				xmp = documentMetadataObject.InvokeMethod(ObjectMethod.GetXMPIdentification, paddingPart, 0, null);
			}
			finally {
				// The metadata object is deleted on every path once it has been fetched.
				if (!documentMetadataObject.IsNull)
					documentMetadataObject.Delete();
			}
			if (xmp == null)
				return PDFException.Create(am.bkj(1512815984));
			if (xmp == am.bkj(1512815911))
				return null;
			// The text must start with a fixed marker; if it does not, the whole text becomes the
			// exception message.
			if (!xmp.StartsWith(am.bkj(1512804797), StringComparison.Ordinal))
				return PDFException.Create(xmp);
			// From index 3, flag characters run up to the first space. The first is the standard
			// letter, and each later one is '1' or '0' for prefix, part, amd, corr and conformance
			// in turn. Values follow the space, each ending with U+001E, and bias tracks where the
			// next value starts. Fewer flags just stop parsing and leave the later fields as they
			// were.
			int pos = 3;
			int end = xmp.IndexOf(' ', pos);
			if (end < 0)
				return PDFException.Create(am.bkj(1512815932));
			if (pos >= end)
				return null;
			_standard = xmp[pos];
			if (++pos >= end)
				return null;
			int bias = end + 1;
			if (!_ParseXmpPadding(xmp, pos, ref bias, ref _prefix))
				return PDFException.Create(am.bkj(1512815932));
			if (++pos >= end)
				return null;
			if (!_ParseXmpPadding(xmp, pos, ref bias, ref Part))
				return PDFException.Create(am.bkj(1512815932));
			if (++pos >= end)
				return null;
			if (!_ParseXmpPadding(xmp, pos, ref bias, ref Amd))
				return PDFException.Create(am.bkj(1512815932));
			if (++pos >= end)
				return null;
			if (!_ParseXmpPadding(xmp, pos, ref bias, ref Corr))
				return PDFException.Create(am.bkj(1512815932));
			if (++pos >= end)
				return null;
			if (!_ParseXmpPadding(xmp, pos, ref bias, ref Conformance))
				return PDFException.Create(am.bkj(1512815932));
			return null;
		}

		/// <summary>
		/// For '1', reads from bias up to the next U+001E and moves bias past it. Example: bias 10
		/// with the separator at 14 takes 4 characters and sets bias to 15. For '0', nothing
		/// changes. A missing separator or any other flag character returns false.
		/// </summary>
		static bool _ParseXmpPadding(string xmp, int pos, ref int bias, ref string padding) {
			if (xmp[pos] == '1') {
				int current = bias >= xmp.Length ? -1 : xmp.IndexOf('\u001E', bias);
				if (current < 0) {
					return false;
				}
				padding = xmp.Substring(bias, current - bias);
				bias = current + 1;
				return true;
			}
			return xmp[pos] == '0';
		}
	}
}
