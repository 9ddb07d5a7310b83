namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains properties of a SWF button record.
	/// </summary>
	internal sealed class SwfButton2Record : SwfButtonRecord
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfButton2Record"/> class.
		/// </summary>
		public SwfButton2Record() { }

		#region Fields
		/// <summary>
		/// Color transform.
		/// </summary>
		public SwfRgbaTransform ColorTransform;

		/// <summary>
		/// Filters applied to the child object rendering.
		/// </summary>
		public ISwfFilter[] Filters;

		/// <summary>
		/// Blend mode applied to the child object rendering.
		/// </summary>
		public SwfBlendMode BlendMode;
		#endregion
	}
}
