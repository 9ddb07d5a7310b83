using System;
#if WPFCOMPAT
using System.Windows;
using System.Windows.Media;
#endif
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf4 {
	///<summary>
	///XColor Class.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("XColor Class.")]
	public class XColor : System.IDisposable {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]NColor mColor;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]object mOwner;
		internal XColor(NColor color,object inOwner) {
			mColor=color;
			mOwner=inOwner;
		}
		///<summary>
		///XColor constructor.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("XColor constructor.")]
		public XColor() {
			mColor=NColor.New();
			mOwner=null;
		}
		///<summary>
		///XColor destructor.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("XColor destructor.")]
		~XColor() {
			Dispose(false);
		}
		///<summary>
		///Dispose of the XColor.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the XColor.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		///<summary>
		///Dispose of the XColor.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing) {
			if (!mColor.IsNull) {
				if (mOwner==null) mColor.Delete();
				mColor=new NColor();
			}
			mOwner=null;
			GC.KeepAlive(this);
		}
		///<summary>
		///A string representation of the color.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the color.")]
		public override string ToString() { return String; }
		///<summary>
		///A string representation of the color.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the color.")]
		public virtual string String {
			get { return XUtils.KeepAlive(this,mColor.String); }
			set { mColor.String=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The red intensity of the color (0 to 255).
		///</summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The red intensity of the color (0 to 255).")]
		public virtual int Red {
			get { return XUtils.KeepAlive(this,mColor.Red); }
			set { mColor.Red=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The green intensity of the color (0 to 255).
		///</summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The green intensity of the color (0 to 255).")]
		public virtual int Green {
			get { return XUtils.KeepAlive(this,mColor.Green); }
			set { mColor.Green=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The blue intensity of the color (0 to 255).
		///</summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The blue intensity of the color (0 to 255).")]
		public virtual int Blue {
			get { return XUtils.KeepAlive(this,mColor.Blue); }
			set { mColor.Blue=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The gray intensity of the color (0 to 255).
		///</summary>
		[CategoryAttribute("Grayscale Settings"), DescriptionAttribute("The gray intensity of the color (0 to 255).")]
		public virtual int Gray {
			get { return XUtils.KeepAlive(this,mColor.Gray); }
			set { mColor.Gray=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The cyan intensity of the color (0 to 100).
		///</summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan {
			get { return XUtils.KeepAlive(this,mColor.Cyan); }
			set { mColor.Cyan=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The magenta intensity of the color (0 to 100).
		///</summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta {
			get { return XUtils.KeepAlive(this,mColor.Magenta); }
			set { mColor.Magenta=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The yellow intensity of the color (0 to 100).
		///</summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow {
			get { return XUtils.KeepAlive(this,mColor.Yellow); }
			set { mColor.Yellow=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The black intensity of the color (0 to 100).
		///</summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The black intensity of the color (0 to 100).")]
		public virtual int Black {
			get { return XUtils.KeepAlive(this,mColor.Black); }
			set { mColor.Black=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The alpha opacity of the color (0 to 255).
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha {
			get { return XUtils.KeepAlive(this,mColor.Alpha); }
			set { mColor.Alpha=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The native color space for the color.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The native color space for the color.")]
		public virtual int ColorSpace {
			get { return XUtils.KeepAlive(this,mColor.ColorSpace); }
			set { mColor.ColorSpace=value; GC.KeepAlive(this); }
		}
		///<summary>
		///The color as a System.Drawing.Color.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The color as a System.Drawing.Color.")]
		public virtual System.Drawing.Color Color {
			get { return System.Drawing.Color.FromArgb(this.Red,this.Green,this.Blue); }
			set { Red=value.R; Green=value.G; Blue=value.B; }
		}
	}
}
