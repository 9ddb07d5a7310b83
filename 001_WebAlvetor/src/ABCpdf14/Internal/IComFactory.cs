using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal;

/// <summary>
/// IComFactory interface.
/// </summary>
[Guid("9F10F709-B03E-4303-94B3-DFBB7078580B")]
[Category("Component")]
[Description("IComFactory interface.")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
[ComVisible(true)]
public interface IComFactory
{
	/// <summary>
	/// Create a Doc object.
	/// </summary>
	[Category("Operation")]
	[Description("Create a Doc object.")]
	IDoc CreateDoc();

	/// <summary>
	/// Create an Image object.
	/// </summary>
	[Category("Operation")]
	[Description("Create an Image object.")]
	IXImage CreateImage();

	/// <summary>
	/// Create an XColor object.
	/// </summary>
	[Category("Operation")]
	[Description("Create an XColor object.")]
	IXColor CreateXColor();

	/// <summary>
	/// Create an XPoint object.
	/// </summary>
	[Category("Operation")]
	[Description("Create an XPoint object.")]
	IXPoint CreateXPoint();

	/// <summary>
	/// Create an XRect object.
	/// </summary>
	[Category("Operation")]
	[Description("Create an XRect object.")]
	IXRect CreateXRect();

	/// <summary>
	/// Create an XSaveTemplateData object.
	/// </summary>
	[Category("Operation")]
	[Description("Create an XSaveTemplateData object.")]
	IXSaveTemplateData CreateXSaveTemplateData();

	/// <summary>
	/// Create an XSettings object.
	/// </summary>
	[Category("Operation")]
	[Description("Create an XSettings object.")]
	IXSettings CreateXSettings();

	/// <summary>
	/// Create an XTextStyle object.
	/// </summary>
	[Category("Operation")]
	[Description("Create an XTextStyle object.")]
	IXTextStyle CreateXTextStyle();

	/// <summary>
	/// Create an XTransform object.
	/// </summary>
	[Category("Operation")]
	[Description("Create an XTransform object.")]
	IXTransform CreateXTransform();
}
