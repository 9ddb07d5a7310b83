using System;
using System.Security;
using System.Runtime.InteropServices;
using System.ComponentModel;

#pragma warning disable CS1591                               // ignore missing XML comment warnings

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// The IXRect interface.
	/// </summary>
	[Guid("2C715307-533B-4F1E-898F-2470A695ED1D")]
	[Category("Component")]
	[Description("IXRect Interface.")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IXRect
	{

		// public properties - dynamic
		/// <summary>	
		/// The rectangle object factory.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory {
			// Every interface here is dual, so its GUID and member order fix the COM vtable and
			// dispatch layout. Reordering, inserting or removing members breaks compiled COM
			// clients.
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		/// <summary>	
		/// For internal use only.
		/// </summary>
		/// <remarks>	
		/// For internal use only.
		/// </remarks>
		[Category("Settings")]
		[Description("For internal use only.")]
		IntPtr GetInternalData(IntPtr p);

		/// <summary>	
		/// For internal use only.
		/// </summary>
		/// <remarks><para>
		/// The rectangle is expressed as a string to ensure compatibility between unlike languages.
		/// </para></remarks>
		[DispId(0)]
		[Category("Settings")]
		string String {
			// DispId 0 makes this the default member, so late-bound callers that use the object as
			// a value read or write this string.
			[Description("A string representation of the rectangle.")]
			get;
			// The string form carries the whole rectangle across languages, so setting it replaces
			// all four edges at once.
			[Description("A string representation of the rectangle.")]
			set;
		}
	
		/// <summary>	
		/// The y-coordinate of the top side of the rectangle.
		/// </summary>
		[Category("Settings")]
		double Top {
			// Coordinates are measured from the bottom left, so Top is normally the larger y value
			// and Bottom the smaller.
			[Description("The offset of the top edge from the bottom left.")]
			get;
			[Description("The offset of the top edge from the bottom left.")]
			set;
		}
		/// <summary>	
		/// The x-coordinate of the left side of the rectangle.
		/// </summary>
		[Category("Settings")]
		double Left {
			// Left pairs with Right. Changing one edge leaves the other where it is, so Width
			// follows the change.
			[Description("The offset of the left edge from the bottom left.")]
			get;
			[Description("The offset of the left edge from the bottom left.")]
			set;
		}
		/// <summary>	
		/// The y-coordinate of the bottom edge of the rectangle.
		/// </summary>
		[Category("Settings")]
		double Bottom {
			// Bottom pairs with Top. Moving it up by 10 with Top fixed reduces Height by 10.
			[Description("The offset of the bottom edge from the bottom left.")]
			get;
			[Description("The offset of the bottom edge from the bottom left.")]
			set;
		}
		/// <summary>	
		/// The x-coordinate of the right edge of the rectangle.
		/// </summary>
		[Category("Settings")]
		double Right {
			// Right is an absolute offset, not a length. A rectangle at Left 50 with Width 100 has
			// Right 150.
			[Description("The offset of the right edge from the bottom left.")]
			get;
			[Description("The offset of the right edge from the bottom left.")]
			set;
		}
		/// <summary>	
		/// The width of the rectangle.
		/// </summary>
		[Category("Settings")]
		double Width {
			// Width is Right minus Left. Setting it changes one of those edges, so read the edges
			// again afterwards rather than caching them.
			[Description("The width of the rectangle.")]
			get;
			[Description("The width of the rectangle.")]
			set;
		}
		/// <summary>	
		/// The height of the rectangle.
		/// </summary>
		[Category("Settings")]
		double Height {
			// Height is Top minus Bottom, with the same caveat as Width about which edge moves.
			[Description("The height of the rectangle.")]
			get;
			[Description("The height of the rectangle.")]
			set;
		}

		/// <summary>
		/// Translates the rectangle up (positive y) and right (positive x).
		/// </summary>
		/// <param name="x">The horizontal translation distance.</param>
		/// <param name="y">The vertical translation distance.</param>
		/// <remarks>
		/// Invalidates any rectangles derived from this rectangle using <see cref="XRect.IntersectWith"/>,
		/// <see cref="XRect.UnionWith"/>, or <see cref="XRect.SubtractFrom"/>.
		/// </remarks>
		[Category("Settings")]
		[Description("Translate the rectangle up and right.")]
		void Move(double x, double y);

		/// <summary>
		/// Scale horizontally and vertically preserving the same position.
		/// </summary>
		/// <param name="x">The ratio to scale the rectangle by in the x direction.</param>
		/// <param name="y">The ratio to scale the rectangle by in the y direction.</param>
		/// <remarks>
		/// Invalidates any rectangles derived from this rectangle using <see cref="XRect.IntersectWith"/>,
		/// <see cref="XRect.UnionWith"/>, or <see cref="XRect.SubtractFrom"/>.
		/// </remarks>
		[Category("Settings")]
		[Description("Scale the rectangle preserving position.")]
		void Magnify(double x, double y);

		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		/// <param name="x">The new x-coordinate for the side specified by <see cref="XRect.Pin"/>.</param>
		/// <param name="y">The new y-coordinate for the side specified by <see cref="XRect.Pin"/>.</param>
		/// <remarks>
		/// Invalidates any rectangles derived from this rectangle using <see cref="XRect.IntersectWith"/>,
		/// <see cref="XRect.UnionWith"/>, or <see cref="XRect.SubtractFrom"/>.
		/// </remarks>
		[Category("Settings")]
		[Description("Move the rectangle preserving width and height.")]
		void Position(double x, double y);
		
		/// <summary>
		/// Grows or shrinks the rectangles horizontally and vertically.
		/// </summary>
		/// <param name="x">	
		/// The amount to increase or decrease the size of this rectangle horizontally.
		/// </param>
		/// <param name="y">
		/// The amount to increase or decrease the size of this rectangle vertically.
		/// </param>
		/// <remarks><para>
		/// The calling rectangle forms a virtual rectangle by insetting the rectangle edges by 
		/// x in the horizontal direction and y in the vertical direction.
		/// </para><para>	
		/// Invalidates any rectangles derived from this rectangle using <see cref="XRect.IntersectWith"/>,
		/// <see cref="XRect.UnionWith"/>, or <see cref="XRect.SubtractFrom"/>.
		/// </para></remarks>
		[Category("Settings")]
		[Description("Inset the rectangle horizontally and vertically.")]
		void Inset(double x, double y);

		/// <summary>
		/// The corner to preserve when resizing.
		/// </summary>
		/// <remarks><para>
		/// This property does not have a direct analogue in a rectangle API, however it can be used
		/// to lock one corner of the rectangle; coupled with <see cref="XRect.Position"/> to arrange for
		/// the next resize operation to preserve a locked edge; or with the <see cref="XTransform"/> 
		/// class to create a local scaling transformation.
		/// </para><para>
		/// The Pin property may have the following values:
		/// </para><list type="table"><listheader>
		/// <term> 1</term>
		/// <term> Bottom left.</term>
		/// </listheader><item>
		/// <term> 2</term>
		/// <term> Bottom middle.</term>
		/// </item><item>
		/// <term> 3</term>
		/// <term> Bottom right.</term>
		/// </item><item>
		/// <term> 4</term>
		/// <term> Middle right.</term>
		/// </item><item>
		/// <term> 5</term>
		/// <term> Top right.</term>
		/// </item><item>
		/// <term> 6</term>
		/// <term> Top middle.</term>
		/// </item><item>
		/// <term> 7</term>
		/// <term> Top left.</term>
		/// </item><item>
		/// <term> 8</term>
		/// <term> Middle left.</term>
		/// </item><item>
		/// <term> 9</term>
		/// <term> Middle middle.</term>
		/// </item></list></remarks>
		[Category("Settings")]
		int Pin {
			// Valid values run from 1 to 9, clockwise from bottom left, with 9 for the centre.
			// Resize and Position act relative to this point, so set Pin before calling them.
			[Description("The corner of the rectangle to pin.")]
			get;
			// Changing Pin does not move the rectangle. It only changes which point later Resize
			// and Position calls keep fixed or place.
			[Description("The corner of the rectangle to pin.")]
			set;
		}

		/// <summary>
		/// Resize the rectangle preserving the position of the <see cref="XRect.Pin"/> corner.
		/// </summary>
		/// <param name="w">The desired width of rectangle.</param>
		/// <param name="h">The desired height of rectangle.</param>
		[Category("Settings")]
		[Description("Resize the rectangle preserving position.")]
		void Resize(double w, double h);
		/// <summary>
		/// Set the position and dimensions of the rectangle.
		/// </summary>
		/// <param name="x">
		/// The x-coordinate of the new left edge of this rectangle.
		/// </param>
		/// <param name="y">
		/// The y-coordinate of the new bottom edge of this rectangle.
		/// </param>
		/// <param name="w">
		/// The new x-coordinate of the right side of this rectangle relative to the left side.
		/// </param>
		/// <param name="h">
		/// The new y-coordinate of the top of this rectangle relative to the bottom.
		/// </param>
		/// <remarks><para>
		/// Any other rectangles derived from this rectangle using <see cref="XRect.IntersectWith"/>,
		/// <see cref="XRect.UnionWith"/>, or <see cref="XRect.SubtractFrom"/> are invalidated by this operation.
		/// </para></remarks>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		void SetRect(double x, double y, double w, double h);

	}
}
