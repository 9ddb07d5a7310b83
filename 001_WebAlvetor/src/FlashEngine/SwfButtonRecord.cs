namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains properties of a SWF button record.
	/// </summary>
	internal class SwfButtonRecord
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfButtonRecord"/> class.
		/// </summary>
		public SwfButtonRecord()
		{}

		#region Fields
		/// <summary>
		/// Bitmask of properties.
		/// </summary>
		public SwfButtonRecordFlags RecordFlags;

		/// <summary>
		/// Source sprite or shape character for the button shape.
		/// </summary>
		public SwfVisualTag Character;

		/// <summary>
		/// Depth of button shape.
		/// </summary>
		public ushort Depth;

		/// <summary>
		/// Matrix for button shape.
		/// </summary>
		public SwfMatrix Matrix;
		#endregion
	}
}
