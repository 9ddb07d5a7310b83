namespace WebAlvetor.ABCpdf12.Internal {

	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	/// <include file='IXColor.xml' path='IXColor/interface' />
	[ComVisible(true)]
	[Description("IXColor interface.")]
	[Category("Component")]
	[Guid("47B65D06-3872-4E77-9AE9-EEC775577F75")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IXColor {

		/// <include file='IXColor.xml' path='IXColor/ComFactory/*' />
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <include file='IXColor.xml' path='IXColor/String/*' />
		[Category("Settings")]
		[DispId(0)]
		string String { [Description("A string representation of the color.")] get; [Description("A string representation of the color.")] set; }
		/// <include file='IXColor.xml' path='IXColor/Red/*' />
		[Category("RGB Settings")]
		int Red { [Description("The red intensity of the color (0 to 255).")] get; [Description("The red intensity of the color (0 to 255).")] set; }
		/// <include file='IXColor.xml' path='IXColor/Green/*' />
		[Category("RGB Settings")]
		int Green { [Description("The green intensity of the color (0 to 255).")] get; [Description("The green intensity of the color (0 to 255).")] set; }
		/// <include file='IXColor.xml' path='IXColor/Blue/*' />
		[Category("RGB Settings")]
		int Blue { [Description("The blue intensity of the color (0 to 255).")] get; [Description("The blue intensity of the color (0 to 255).")] set; }
		/// <include file='IXColor.xml' path='IXColor/Gray/*' />
		[Category("Grayscale Settings")]
		int Gray { [Description("The gray intensity of the color (0 to 255).")] get; [Description("The gray intensity of the color (0 to 255).")] set; }
		/// <include file='IXColor.xml' path='IXColor/Cyan/*' />
		[Category("CMYK Settings")]
		int Cyan { [Description("The cyan intensity of the color (0 to 100).")] get; [Description("The cyan intensity of the color (0 to 100).")] set; }
		/// <include file='IXColor.xml' path='IXColor/Magenta/*' />
		[Category("CMYK Settings")]
		int Magenta { [Description("The magenta intensity of the color (0 to 100).")] get; [Description("The magenta intensity of the color (0 to 100).")] set; }
		/// <include file='IXColor.xml' path='IXColor/Yellow/*' />
		[Category("CMYK Settings")]
		int Yellow { [Description("The yellow intensity of the color (0 to 100).")] get; [Description("The yellow intensity of the color (0 to 100).")] set; }
		/// <include file='IXColor.xml' path='IXColor/Black/*' />
		[Category("CMYK Settings")]
		int Black { [Description("The black intensity of the color (0 to 100).")] get; [Description("The black intensity of the color (0 to 100).")] set; }
		/// <include file='IXColor.xml' path='IXColor/Alpha/*' />
		[Category("Settings")]
		int Alpha { [Description("The alpha opacity of the color (0 to 255).")] get; [Description("The alpha opacity of the color (0 to 255).")] set; }
		/// <include file='IXColor.xml' path='IXColor/ColorSpace/*' />
		[Category("Settings")]
		int ColorSpace { [Description("The native color space for the color.")] get; [Description("The native color space for the color.")] set; }

	}

}
