/*
 * Carries one flag: whether PdfResourceDictionary adds a /ProcSet entry.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.FlashEngine {
	sealed class PdfGraphicsOptions {
		public readonly bool AddsProcSet;

		public PdfGraphicsOptions(bool addsProcSet) {
			AddsProcSet = addsProcSet;
		}
	}

}
