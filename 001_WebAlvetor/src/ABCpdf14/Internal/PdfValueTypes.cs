using System.Runtime.InteropServices;


namespace WebAlvetor.ABCpdf14.Internal
{
	#region SwfPreRenderData

	/// <summary>
	/// Auto layout lets the runtime reorder the fields, so this struct must not be passed across
	/// native boundaries.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfPreRenderData
	{
		/// <summary>
		/// The scale and translate values are used only when HasTransform is true.
		/// </summary>
		public bool HasTransform;
		public double ScaleX;
		public double ScaleY;
		public double TranslateX;
		public double TranslateY;
	}

	#endregion

	#region XRectContext

	/// <summary>
	/// The sequential layout with Pack = 1 fixes the field order and uses no padding: four doubles
	/// then an int, 36 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XRectContext
	{
		public double ScaleX;
		public double ScaleY;
		public double ContainerRight;
		public double ContainerTop;
		public int Orientation;
	}

	#endregion
}
