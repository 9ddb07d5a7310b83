using System; 
using System.ComponentModel;  
#if DNX451 || NET40 || NET472 || NET6_0
using WebAlvetor.ABCpdf5;
using WebAlvetor.ABCpdf5.Internal;
using WebAlvetor.ABCpdf5.Objects;
#else
using WebAlvetor.ABCpdf6;
using WebAlvetor.ABCpdf6.Atoms;
using WebAlvetor.ABCpdf6.Internal;
using WebAlvetor.ABCpdf6.Objects;
#endif
namespace WebAlvetor.ABCpdf6
{
#if !FRAMEWORK40
#if NET46
#else
#pragma warning disable 1591
	[Category("Settings")]
	[Description("The delegate called during HTML rendering.")]
	public delegate void HtmlCallback      (string stage, object page);
#pragma warning restore 1591
#endif
#endif
}
namespace WebAlvetor.ABCpdf5.Objects
{
	[Category("Settings"), Description("FieldType Enumeration.")] public enum FieldType {
		[Category("Settings"), Description("Pushbutton Type.")] Pushbutton=0, 
		[Category("Settings"), Description("Checkbox Type.")] Checkbox=1, 
		[Category("Settings"), Description("Radio Type.")] Radio=2, 
		[Category("Settings"), Description("Text Type.")] Text=3, 
		[Category("Settings"), Description("List Type.")] List=4, 
		[Category("Settings"), Description("Combo Type.")] Combo=5, 
		[Category("Settings"), Description("Signature Type.")] Signature=6, 
		[Category("Settings"), Description("Unknown Type.")] Unknown=7,
	}
}
namespace WebAlvetor.ABCpdf6.Objects
{
#if !FRAMEWORK40
#if NET46
#else
	[Category("Settings"), Description("CompressionType Enumeration.")] public enum CompressionType
	{
		[Category("Settings"), Description("Not compressed.")]													None=0, 
		[Category("Settings"), Description("Compressed in an undefined or complex way.")]						Unknown=1,
		[Category("Settings"), Description("Flate compressed.")]												Flate=2, 
		[Category("Settings"),Description("LZW compressed.")]													Lzw=3, 
		[Category("Settings"),Description("CCITT compressed.")]													Ccitt=4,
		[Category("Settings"),Description("JPEG compressed.")]													Jpeg=5,
		[Category("Settings"),Description("JPEG 2000 compressed.")]												Jpx=6,
		[Category("Settings"),Description("ASCII Hex encoded.")]												AsciiHex=7,
		[Category("Settings"),Description("ASCII 85 encoded.")]													Ascii85=8,
		[Category("Settings"),Description("Run length compressed.")]											RunLength=9,
		[Category("Settings"),Description("JBIG2 compressed.")]													Jbig2=10,
		[Category("Settings"),Description("Security handler encrypted.")]										Crypt=11,
	} 
	public enum ColorSpaceType {
		None = 0, DeviceGray = 1, DeviceRGB = 3, DeviceCMYK = 4, CalGray = 5, CalRGB = 6, ICCBased = 7, Lab = 8, Indexed = 9, Pattern = 10, Separation = 11, DeviceN = 12
	}
	[Category("Settings"), Description("FieldType Enumeration.")] public enum FieldType { 
		[Category("Settings"), Description("Pushbutton Type.")] Pushbutton=0, 
		[Category("Settings"), Description("Checkbox Type.")] Checkbox=1, 
		[Category("Settings"), Description("Radio Type.")] Radio=2, 
		[Category("Settings"), Description("Text Type.")] Text=3, 
		[Category("Settings"), Description("List Type.")] List=4, 
		[Category("Settings"), Description("Combo Type.")] Combo=5, 
		[Category("Settings"), Description("Signature Type.")] Signature=6, 
		[Category("Settings"), Description("Unknown Type.")] Unknown=7,
	}
#pragma warning restore 1591
#endif
#endif
}
namespace WebAlvetor.ABCpdf6.Operations
{
#if !FRAMEWORK40
#if NET46
#else
#pragma warning disable 1591
	[Category("Settings"), Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]          public delegate void ProcessingObjectEventHandler (object sender, ProcessingObjectEventArgs e);
	[Category("Settings"), Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]           public delegate void ProcessedObjectEventHandler   (object sender, ProcessedObjectEventArgs e);
#pragma warning restore 1591
#endif
#endif
}
namespace WebAlvetor.ABCpdf6.Objects
{
#if !FRAMEWORK40
#if NET46
#else
	public enum Interpolation     { Auto = 0, NearestNeighbor = 1, Linear = 2, Cubic = 4, Super = 8, Lanczos = 16 }
	public enum RenderingIntent   { Perceptual = 0, RelativeColorimetric = 1, Saturation = 2, AbsoluteColorimetric = 3 }
#endif
#endif
}
