/*
 * Holds one operator token, which ToString writes out unchanged.
 */
namespace WebAlvetor.FlashEngine {
	sealed class PdfOperator : PdfContent {
		string m_operator;

		internal PdfOperator(string op) {
			m_operator = op;
		}

		public override string ToString() {
			return m_operator;
		}
	}

}
