using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Stored with its leading slash, as in "/Pattern".
	/// </summary>
	sealed class PdfName : PdfData {
		/// <summary>
		/// Dictionary keys, without the slash: the soft mask of a graphics state, its subtype and
		/// group, the blend mode and a bounding box.
		/// </summary>
		public const string SMask = "SMask";
		public const string S = "S";
		public const string G = "G";
		public const string BM = "BM";
		public const string BBOX = "BBox";

		string m_name;

		public PdfName(string name) {
			m_name = name;
		}

		/// <summary>
		/// Drops the first character, so "/Pattern" gives "Pattern"; the name must not be empty.
		/// </summary>
		public string AtomKey { get { return m_name.Substring(1); } }

		public override Atom ToAtom() {
			return new NameAtom(AtomKey);
		}

		public override string ToString() {
			return m_name;
		}
	}

}
