namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Builds an ISwfBitmapFillStyle value from an original style in a Shape.
	/// </summary>
	internal abstract class SwfBitmapMorphFillStyle : SwfMorphFillStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBitmapMorphFillStyle"/> class.
		/// </summary>
		protected SwfBitmapMorphFillStyle() { }

		/// <summary>
		/// The ID of the character referenced by this style.
		/// </summary>
		public SwfDefineBitsBaseTag Character;

		/// <summary>
		/// A matrix which maps device space to bitmap space.
		/// </summary>
		public SwfRatioMatrix Matrix;

		#region Support class

		/// <summary>
		/// Represents an interpolated bitmap style.
		/// </summary>
		protected abstract class BitmapFillStyle : SwfFillStyle, ISwfBitmapFillStyle
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="BitmapFillStyle"/> class.
			/// </summary>
			/// <param name="style">The style to copy from.</param>
			/// <param name="ratio">The current ratio. (0..65535)</param>
			public BitmapFillStyle(SwfBitmapMorphFillStyle style, ushort ratio)
			{
				// The ratio is kept here so Ratio can be read without the source style.
				this._ratio = ratio;
				this.Character = style.Character;
				// The matrix is interpolated once when the style is made, so later changes to the
				// source matrix do not reach this copy.
				this.Matrix = style.Matrix.Interpolate(ratio);
			}

			/// <summary>
			/// Gets the current ratio value.
			/// </summary>
			public override ushort Ratio
			{
				get { return this._ratio; }
			}

			#region ISwfBitmapFillStyle Members

			SwfDefineBitsBaseTag ISwfBitmapFillStyle.Character
			{
				get { return this.Character; }
			}

			ISwfMatrix ISwfBitmapFillStyle.Matrix
			{
				get { return this.Matrix; }
			}

			#endregion

			#region Fields
			
			// cache the ratio so that it is available without referencing the original
			protected ushort _ratio;
			
			/// <summary>
			/// Gets the ID of the character referenced by this style.
			/// </summary>
			public SwfDefineBitsBaseTag Character;

			/// <summary>
			/// Gets a matrix that maps device space to bitmap space.
			/// </summary>
			public MatrixD Matrix;
			#endregion
		}
		#endregion
	}
}
