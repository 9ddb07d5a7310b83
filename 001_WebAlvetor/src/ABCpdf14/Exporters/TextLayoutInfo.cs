/*
 * Pairs a text write mode and per-character sizes with a serialized string whose Info value serves
 * as the layout ID, all fixed at construction.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class TextLayoutInfo {
		public enum WriteModeType : byte {
			WriteModeHorizontal,
			WriteModeVertical
		}

		private WriteModeType m_writeMode;
		private double[] m_charSizes;
		private SerializableString m_serString;

		internal TextLayoutInfo(SerializableString serializedString, WriteModeType writeMode, double[] charSizes) {
			this.m_serString = serializedString;
			this.m_writeMode = writeMode;
			this.m_charSizes = charSizes;
		}

		public WriteModeType WriteMode {
			get { return this.m_writeMode; }
		}
		public double[] CharSizes {
			get { return this.m_charSizes; }
		}
		/// <summary>
		/// Read from the serialized string on each call, not stored here.
		/// </summary>
		public string LayoutID {
			get { return this.m_serString.Info; }
		}
	}
}
