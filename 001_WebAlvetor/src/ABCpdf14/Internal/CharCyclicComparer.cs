/*
 * Gives CyclicComparer char arithmetic: comparisons and differences are plain code-unit
 * subtraction, and Add offsets a char by an int and casts the result back.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class CharCyclicComparer : CyclicComparer<char> {
		public CharCyclicComparer() : base() { }
		public override int Compare(char v0, char v1) {
			return v0 - v1;
		}
		public override int CompareAdjacent(char v0, char v1) {
			return v0 - v1;
		}
		public override int Subtract(char v0, char v1) {
			return v0 - v1;
		}
		public override char Add(char v, int diff) {
			return (char)(v + diff);
		}
	}
}
