namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains the properties and methods of a bitmap fill.
	/// </summary>
	internal abstract class SwfBitmapFillStyle : SwfFillStyle, ISwfBitmapFillStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBitmapFillStyle"/> class.
		/// </summary>
		protected SwfBitmapFillStyle() { }

		#region ISwfBitmapFillStyle Members

		SwfDefineBitsBaseTag ISwfBitmapFillStyle.Character
		{
			// Both members are public fields, so they can be set directly while a tag is parsed
			// and exposed read-only through the interface.
			get { return this.Character; }
		}

		ISwfMatrix ISwfBitmapFillStyle.Matrix
		{
			get { return this.Matrix; }
		}

		/// <summary>
		/// Gets the ID of the character referenced by this style.
		/// </summary>
		public SwfDefineBitsBaseTag Character;

		/// <summary>
		/// Gets a matrix that maps device space to bitmap space.
		/// </summary>
		public SwfMatrix Matrix;
		#endregion
	}
}
