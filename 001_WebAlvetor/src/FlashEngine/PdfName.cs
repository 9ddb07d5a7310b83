using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Stored with its leading slash, as in "/Pattern".
	/// </summary>
	sealed class PdfName : PdfData {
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
