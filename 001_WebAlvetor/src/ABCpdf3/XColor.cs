using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf3 {
	/// <summary>
	/// Used to specify and control the drawing color of objects within the document.
	/// </summary>
	[Category("Component"), Description("XColor Class.")]
	public class XColor {
		/// <summary>
		/// The native color handle, which this object deletes only when it has no owner.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NColor mColor;
		/// <summary>
		/// When set, another object owns the native color and this wrapper must never delete it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;

		/// <summary>
		/// Used for colors taken from a document or other parent; pass the owner to stop this
		/// wrapper from freeing a shared handle.
		/// </summary>
		internal XColor(NColor color,object inOwner) {
			this.mColor=color;
			this.mOwner=inOwner;
		}

		/// <summary>
		/// XColor constructor.
		/// </summary>
		[Category("Settings"),Description("XColor constructor.")]
		public XColor() {
			this.mColor=NColor.New();
			this.mOwner=null;
		}

		/// <summary>
		/// XColor destructor.
		/// </summary>
		[Category("Settings"),Description("XColor destructor.")]
		~XColor() {
			// A color with an owner leaves deletion to that owner, and the handle is reset so it
			// is never deleted twice.
			if (!this.mColor.IsNull && this.mOwner==null) {
				this.mColor.Delete();
				this.mColor=default(NColor);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Returns a string representation of the color.
		/// </summary>
		[Category("Settings"),Description("A string representation of the color.")]
		public override string ToString() { return this.String; }

		/// <summary>
		/// Gets or sets a string representation of the color.
		/// </summary>
		[Category("Settings"),Description("A string representation of the color.")]
		public virtual string String {
			get { return XUtils.KeepAlive(this,this.mColor.String); }
			set { this.mColor.String=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the red component of the color.
		/// </summary>
		[Category("RGB Settings"),Description("The red intensity of the color (0 to 255).")]
		public virtual int Red {
			get { return XUtils.KeepAlive(this,this.mColor.Red); }
			set { this.mColor.Red=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the green component of the color.
		/// </summary>
		[Category("RGB Settings"),Description("The green intensity of the color (0 to 255).")]
		public virtual int Green {
			get { return XUtils.KeepAlive(this,this.mColor.Green); }
			set { this.mColor.Green=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the blue component of the color.
		/// </summary>
		[Category("RGB Settings"),Description("The blue intensity of the color (0 to 255).")]
		public virtual int Blue {
			get { return XUtils.KeepAlive(this,this.mColor.Blue); }
			set { this.mColor.Blue=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the gray level of the color.
		/// </summary>
		[Category("Grayscale Settings"),Description("The gray intensity of the color (0 to 255).")]
		public virtual int Gray {
			get { return XUtils.KeepAlive(this,this.mColor.Gray); }
			set { this.mColor.Gray=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the cyan intensity of the color.
		/// </summary>
		[Category("CMYK Settings"),Description("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan {
			get { return XUtils.KeepAlive(this,this.mColor.Cyan); }
			set { this.mColor.Cyan=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the magenta intensity of the color.
		/// </summary>
		[Category("CMYK Settings"),Description("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta {
			get { return XUtils.KeepAlive(this,this.mColor.Magenta); }
			set { this.mColor.Magenta=value; GC.KeepAlive(this);}
		}
		/// <summary>
		/// Gets or sets the yellow intensity of the color.
		/// </summary>
		[Category("CMYK Settings"),Description("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow {
			get { return XUtils.KeepAlive(this,this.mColor.Yellow); }
			set { this.mColor.Yellow=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the black intensity of the color.
		/// </summary>
		[Category("CMYK Settings"),Description("The black intensity of the color (0 to 100).")]
		public virtual int Black {
			get { return XUtils.KeepAlive(this,this.mColor.Black); }
			set { this.mColor.Black=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the color space of the color.
		/// </summary>
		[Category("Settings"),Description("The native color space for the color.")]
		public virtual int ColorSpace {
			get { return XUtils.KeepAlive(this,this.mColor.ColorSpace); }
			set { this.mColor.ColorSpace=value; GC.KeepAlive(this);}
		}

        /// <summary>
        /// Gets or sets the System.Drawing.Color equivalent of an XColor.
        /// </summary>
		[Category("Settings"),Description("The color as a System.Drawing.Color.")]
		public virtual Color Color {
			// Alpha is always opaque; a CMYK or gray color is read through its RGB components
			// here.
			get { return Color.FromArgb(this.Red,this.Green,this.Blue); }
			// Only RGB is set, so any CMYK or gray values are replaced by their RGB form and alpha
			// is dropped.
			set { this.Red=value.R; this.Green=value.G; this.Blue=value.B; }
		}
	}
}
