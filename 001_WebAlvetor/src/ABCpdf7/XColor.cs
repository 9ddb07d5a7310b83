/*
 * Wraps a native NColor and exposes its RGB, grayscale, CMYK, alpha and color-space values as
 * properties that read and write the native color directly. Colors created with the public
 * constructor own their native color and delete it on Dispose. Colors created internally with an
 * owner leave the native color to that owner. Each accessor calls GC.KeepAlive after touching the
 * native color, so the finalizer cannot release it while that call is running.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf7;
namespace WebAlvetor.ABCpdf7 {
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XColor Class.")]
	public class XColor : System.IDisposable {
		/// <summary>
		/// A handle to the native color. Every property reads from and writes to this object; no
		/// values are cached in managed fields.
		/// </summary>
		internal NColor mColor;
		object ownr;
		/// <summary>
		/// A non-null inOwner marks the native color as belonging to another object, so Dispose
		/// will not delete it.
		/// </summary>
		internal XColor(NColor color, object inOwner) {
			this.mColor = color;
			this.ownr = inOwner;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XColor constructor.")]
		public XColor() {
			this.mColor = NColor.New();
			if (this.mColor.IsNull) {
				throw PDFException.Create(am.bkj(1512980865));
			}
			this.ownr = null;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XColor destructor.")]
		~XColor() {
			this.Dispose(false);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XColor.")]
		public void Dispose() {
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing) {
			if (!this.mColor.IsNull) {
				// Only colors without an owner delete their native color. An owned color just
				// drops its handle, leaving the owner's color intact.
				if (this.ownr == null) {
					this.mColor.Delete();
				}
				this.mColor = default(NColor);
			}
			ownr = null;
			// Keeps this instance reachable until disposal has finished, even when Dispose is
			// called from the finalizer path.
			System.GC.KeepAlive(this);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A string representation of the color.")]
		public override string ToString() {
			return String;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A string representation of the color.")]
		public virtual string String {
			get {
				// XUtils.KeepAlive returns the native value and holds this instance alive until
				// the read completes. All the getters below use the same pattern.
				return XUtils.KeepAlive(this, this.mColor.String);
			}
			set {
				this.mColor.String = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("RGB Settings")]
		[System.ComponentModel.Description("The red intensity of the color (0 to 255).")]
		public virtual int Red {
			get {
				return XUtils.KeepAlive(this, this.mColor.Red);
			}
			set {
				this.mColor.Red = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("RGB Settings")]
		[System.ComponentModel.Description("The green intensity of the color (0 to 255).")]
		public virtual int Green {
			get {
				return XUtils.KeepAlive(this, this.mColor.Green);
			}
			set {
				this.mColor.Green = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("RGB Settings")]
		[System.ComponentModel.Description("The blue intensity of the color (0 to 255).")]
		public virtual int Blue {
			get {
				return XUtils.KeepAlive(this, this.mColor.Blue);
			}
			set {
				this.mColor.Blue = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Grayscale Settings")]
		[System.ComponentModel.Description("The gray intensity of the color (0 to 255).")]
		public virtual int Gray {
			get {
				return XUtils.KeepAlive(this, this.mColor.Gray);
			}
			set {
				this.mColor.Gray = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("CMYK Settings")]
		[System.ComponentModel.Description("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan {
			get {
				return XUtils.KeepAlive(this, this.mColor.Cyan);
			}
			set {
				this.mColor.Cyan = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("CMYK Settings")]
		[System.ComponentModel.Description("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta {
			get {
				return XUtils.KeepAlive(this, this.mColor.Magenta);
			}
			set {
				this.mColor.Magenta = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("CMYK Settings")]
		[System.ComponentModel.Description("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow {
			get {
				return XUtils.KeepAlive(this, this.mColor.Yellow);
			}
			set {
				this.mColor.Yellow = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("CMYK Settings")]
		[System.ComponentModel.Description("The black intensity of the color (0 to 100).")]
		public virtual int Black {
			get {
				return XUtils.KeepAlive(this, this.mColor.Black);
			}
			set {
				this.mColor.Black = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha {
			get {
				return XUtils.KeepAlive(this, this.mColor.Alpha);
			}
			set {
				this.mColor.Alpha = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The native color space for the color.")]
		public virtual int ColorSpace {
			get {
				return XUtils.KeepAlive(this, this.mColor.ColorSpace);
			}
			set {
				this.mColor.ColorSpace = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The color as a System.Drawing.Color.")]
		public virtual System.Drawing.Color Color {
			get {
				// The result is built from Red, Green and Blue only, so alpha is always 255. A
				// component outside 0 to 255 makes Color.FromArgb throw.
				return System.Drawing.Color.FromArgb(Red, Green, Blue);
			}
			set {
				// Writes three separate native calls and leaves Alpha unchanged. For example,
				// setting Color.Red writes 255, 0 and 0.
				Red = value.R;
				Green = value.G;
				Blue = value.B;
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Set the color.")]
		public virtual void SetColor(XColor color) {
			// Copies the source into the existing native color, so an owner sees the change;
			// the source color stays independent of this one.
			NColor.CopyColor(this.mColor, color.mColor);
			System.GC.KeepAlive(this);
			System.GC.KeepAlive(color);
		}
	}
}
