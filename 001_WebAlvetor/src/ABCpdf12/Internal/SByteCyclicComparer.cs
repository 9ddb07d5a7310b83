/*
 * Supplies sbyte ordering and arithmetic; differences are computed in int, so none overflow, while
 * Add wraps when cast back, so 127 + 1 gives -128.
 */
namespace WebAlvetor.ABCpdf12.Internal {
	sealed class SByteCyclicComparer : CyclicComparer<sbyte> {

		public SByteCyclicComparer() {
		}

		public override int Compare(sbyte x, sbyte y) {
			return x - y;
		}

		public override int CompareAdjacent(sbyte x, sbyte y) {
			return x - y;
		}

		public override int Subtract(sbyte x, sbyte y) {
			return x - y;
		}

		public override sbyte Add(sbyte x, int delta) {
			return (sbyte)(x + delta);
		}

	}

}
