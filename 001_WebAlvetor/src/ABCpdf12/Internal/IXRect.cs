using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// IXRect Interface.
	/// </summary>
	[Description("IXRect Interface.")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("2C715307-533B-4F1E-898F-2470A695ED1D")]
	[Category("Component")]
	public interface IXRect
	{
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory
		{
			// Read-only, as on the other interfaces.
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
		/// A string representation of the rectangle.
		/// </summary>
		[DispId(0)]
		[Category("Settings")]
		String String
		{
			// DispId 0 makes this the default member, so assigning or reading the object itself in
			// script goes through this string.
			[Description("A string representation of the rectangle.")]
			get;
			[Description("A string representation of the rectangle.")]
			set;
		}
		/// <summary>
		/// The offset of the top edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		double Top
		{
			// Every edge is measured from the bottom left, so Top is greater than Bottom for a
			// rectangle of positive height.
			[Description("The offset of the top edge from the bottom left.")]
			get;
			[Description("The offset of the top edge from the bottom left.")]
			set;
		}
		/// <summary>
		/// The offset of the left edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		double Left
		{
			[Description("The offset of the left edge from the bottom left.")]
			get;
			[Description("The offset of the left edge from the bottom left.")]
			set;
		}
		/// <summary>
		/// The offset of the bottom edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		double Bottom
		{
			[Description("The offset of the bottom edge from the bottom left.")]
			get;
			[Description("The offset of the bottom edge from the bottom left.")]
			set;
		}
		/// <summary>
		/// The offset of the right edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		double Right
		{
			[Description("The offset of the right edge from the bottom left.")]
			get;
			[Description("The offset of the right edge from the bottom left.")]
			set;
		}
		/// <summary>
		/// The width of the rectangle.
		/// </summary>
		[Category("Settings")]
		double Width
		{
			// Setting Width or Height moves one edge, and which edge stays fixed is governed by
			// Pin.
			[Description("The width of the rectangle.")]
			get;
			[Description("The width of the rectangle.")]
			set;
		}
		/// <summary>
		/// The height of the rectangle.
		/// </summary>
		[Category("Settings")]
		double Height
		{
			[Description("The height of the rectangle.")]
			get;
			[Description("The height of the rectangle.")]
			set;
		}
		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
		[Category("Settings")]
		[Description("Translate the rectangle up and right.")]
		void Move(double x, double y);
		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
		[Category("Settings")]
		[Description("Scale the rectangle preserving position.")]
		void Magnify(double x, double y);
		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		[Category("Settings")]
		[Description("Move the rectangle preserving width and height.")]
		void Position(double x, double y);
		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
		[Category("Settings")]
		[Description("Inset the rectangle horizontally and vertically.")]
		void Inset(double x, double y);
		/// <summary>
		/// The corner of the rectangle to pin.
		/// </summary>
		[Category("Settings")]
		int Pin
		{
			// An int code choosing the corner that stays fixed when the rectangle is resized.
			[Description("The corner of the rectangle to pin.")]
			get;
			[Description("The corner of the rectangle to pin.")]
			set;
		}
		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
		[Category("Settings")]
		[Description("Resize the rectangle preserving position.")]
		void Resize(double w, double h);
		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		void SetRect(double x, double y, double w, double h);
	}
}
