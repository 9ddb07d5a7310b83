using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Stores text layout information.
	/// </summary>
	internal sealed class TextLayoutInfo
	{
		/// <summary>
		/// The character sizes array is stored by reference, so callers share it with this object.
		/// </summary>
		private WriteModeType _writeMode;
		private double[] _charSizes;
		private SerializableString _layoutID;

		/// <summary>
		/// Describes the write mode.
		/// </summary>
		public enum WriteModeType : byte
		{
			/// <summary>
			/// Horizontal.
			/// </summary>
			WriteModeHorizontal,

			/// <summary>
			/// Vertical.
			/// </summary>
			WriteModeVertical
		}

		/// <summary>
		/// The layout ID may not be null, because LayoutID dereferences it without a check.
		/// </summary>
		internal TextLayoutInfo(SerializableString layoutID, WriteModeType writeMode, double[] charSizes)
		{
			SetLayoutID(layoutID);
			SetWriteMode(writeMode);
			SetCharSizes(charSizes);
		}

		/// <summary>
		/// Returns the write mode for the text layout.
		/// </summary>
		public WriteModeType WriteMode
		{
			get { return _writeMode; }
		}
		private void SetWriteMode(WriteModeType value) { _writeMode = value; }

		/// <summary>
		/// Returns the total advance of each logical character (horizontal or vertical) in text space, as well as the offset of the tallest glyph shape for text written horizontally.
		/// </summary>
		public double[] CharSizes
		{
			get { return _charSizes; }
		}
		private void SetCharSizes(double[] value) { _charSizes = value; }

		/// <summary>
		/// Returns the layout identifier associated with the text object.
		/// </summary>
		public string LayoutID
		{
			// This returns the current Info of the shared layout ID, so it reflects any later
			// AddToLayout call on the owning object.
			get { return GetLayoutID().Info; }
		}

		private SerializableString GetLayoutID() { return _layoutID; }
		private void SetLayoutID(SerializableString value) { _layoutID = value; }
	}
}
