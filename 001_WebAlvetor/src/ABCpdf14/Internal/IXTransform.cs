using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// The IXTransform interface.
	/// </summary>
	[Guid("1FC5D05D-0449-4B29-A562-DF6EAD9E8DE9")]
	[Category("Component")]
	[Description("IXTransform interface.")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IXTransform
	{
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <remarks>	
		/// The transform is expressed as a string to ensure compatibility between unlike languages.
		/// </remarks>
		[DispId(0)]
		[Category("Settings")]
		string String {
			// DispId 0 makes this the default member. The whole matrix round-trips through this
			// string.
			[Description("A string representation of the transform.")]
			get;
			[Description("A string representation of the transform.")]
			set;
		}

		/// <summary>
		/// Reset the transformation to its identity.
		/// </summary>
		[Category("Settings")]
		[Description("Reset to the identity.")]
		void Reset();
		/// <summary>
		/// Invert the transformation.
		/// </summary>
		[Category("Settings")]
		[Description("Invert the transform.")]
		void Invert();

		/// <summary>
		/// Translate.
		/// </summary>
		[Category("Settings")]
		[Description("Translate horizontally and vertically.")]
		void Translate(double x, double y);
		/// <summary>
		/// Rotate.
		/// </summary>
		/// <remarks>
		/// The anchor point indicates the position which will be locked when the translation is
		/// applied. After the operation events will appear to have happened 'backwards' so for
		/// correct results it is better to read the transformation before performing calculations.
		/// </remarks>
		[Category("Settings")]
		[Description("Rotate about a locked anchor point (angle in degrees).")]
		void Rotate(double degrees, double anchorX, double anchorY);
		/// <summary>
		/// Scale horizontally and vertically.
		/// </summary>
		/// <remarks>
		/// The position will not be modified if the anchor point is still after the operation.
		/// </remarks>
		[Category("Settings")]
		[Description("Scale about a locked anchor point.")]
		void Magnify(double scaleX, double scaleY, double anchorX, double anchorY);
		/// <summary>
		/// Skew horizontally and vertically.
		/// </summary>
		/// <remarks>
		/// The anchor point indicates the position which will be locked when the translation is
		/// applied. After the operation events will appear to have happened 'backwards' so for
		/// correct results it is better to read the transformation before performing calculations.
		/// </remarks>
		[Category("Settings")]
		[Description("Skew horizontally and vertically about a locked anchor point.")]
		void Skew(double skewX, double skewY, double anchorX, double anchorY);

	}
}
