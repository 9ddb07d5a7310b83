using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// IXPoint Interface.
	/// </summary>
	[Description("IXPoint Interface.")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("B554BCEE-8FA0-4E96-884A-7FC4E8B0B51C")]
	[Category("Component")]
	public interface IXPoint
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
		/// A string representation of the point.
		/// </summary>
		[DispId(0)]
		[Category("Settings")]
		String String
		{
			// DispId 0 makes this the default member, so late-bound COM clients that use the
			// object as a value get this string.
			[Description("A string representation of the point.")]
			get;
			[Description("A string representation of the point.")]
			set;
		}
		/// <summary>
		/// The horizontal offset of the point from the bottom left.
		/// </summary>
		[Category("Settings")]
		double X
		{
			// Measured from the bottom left, so Y grows upward, as in PDF page space.
			[Description("The horizontal offset of the point from the bottom left.")]
			get;
			[Description("The horizontal offset of the point from the bottom left.")]
			set;
		}
		/// <summary>
		/// The vertical offset of the point from the bottom left.
		/// </summary>
		[Category("Settings")]
		double Y
		{
			[Description("The vertical offset of the point from the bottom left.")]
			get;
			[Description("The vertical offset of the point from the bottom left.")]
			set;
		}
	}
}
