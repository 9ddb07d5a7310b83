using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// IXImage interface.
	/// </summary>
	[Description("IXImage interface.")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("239AD3A3-713F-46DD-B68D-86D45F12BB84")]
	[Category("Component")]
	public interface IXImage
	{
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory
		{
			// Read-only, as on every interface in this set.
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		[Category("Settings")]
		[Description("For internal use only.")]
		IntPtr GetInternalData(IntPtr p);
		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[Category("Settings")]
		[Description("Load an image from a file.")]
		void SetFile (string path);
		/// <summary>
		/// Load an image from data.
		/// </summary>
		[Category("Settings")]
		[Description("Load an image from data.")]
		void SetData(Object data);
		/// <summary>
		/// Assign a soft mask to the image.
		/// </summary>
		[Category("Settings")]
		[Description("Assign a soft mask to the image.")]
		void SetMask(XImage mask, bool invert);
		/// <summary>
		/// The type of image.
		/// </summary>
		[Category("Settings")]
		String Type
		{
			[Description("The type of image.")]
			get;
		}
		/// <summary>
		/// The number of frames in the image.
		/// </summary>
		[Category("Settings")]
		int FrameCount
		{
			// The Frame setter selects among these frames; Width, Height, HRes and VRes then
			// report that frame.
			[Description("The number of frames in the image.")]
			get;
		}
		/// <summary>
		/// The currently selected frame.
		/// </summary>
		[Category("Settings")]
		int Frame
		{
			// Changing this changes what Width, Height, HRes, VRes and the selection refer to.
			[Description("The currently selected frame.")]
			get;
			[Description("The currently selected frame.")]
			set;
		}
		/// <summary>
		/// The width of the current frame (pixels).
		/// </summary>
		[Category("Settings")]
		int Width
		{
			[Description("The width of the current frame (pixels).")]
			get;
		}
		/// <summary>
		/// The height of the current frame (pixels).
		/// </summary>
		[Category("Settings")]
		int Height
		{
			[Description("The height of the current frame (pixels).")]
			get;
		}
		/// <summary>
		/// The horizontal resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings")]
		double HRes
		{
			// In dots per inch, so the physical width in points is Width / HRes * 72; for example
			// 300 pixels at 150 DPI gives 144 points.
			[Description("The horizontal resolution of the current frame (DPI).")]
			get;
		}
		/// <summary>
		/// The vertical resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings")]
		double VRes
		{
			[Description("The vertical resolution of the current frame (DPI).")]
			get;
		}
		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[Category("Settings")]
		XRect Selection
		{
			[Description("The current selection rectangle.")]
			get;
		}
		/// <summary>
		/// The physical bounds of the image in points.
		/// </summary>
		[Category("Settings")]
		XRect BoundingBox
		{
			// In points, unlike Width and Height, which are in pixels.
			[Description("The physical bounds of the image in points.")]
			get;
		}
		/// <summary>
		/// Whether the image can be added indirect.
		/// </summary>
		[Category("Settings")]
		bool Indirect
		{
			[Description("Whether the image can be added indirect.")]
			get;
		}
		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[Category("Operation")]
		[Description("Clears the image freeing up resources.")]
		void Clear();
	}
}
