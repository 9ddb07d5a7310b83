/*
 * Pairs a stream object ID with an offset into it as a small value type with public fields.
 */
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations {
	internal struct StreamRef {
		public int ID;
		public int Offset;
		public StreamRef(int id, int offset) {
			ID = id; Offset = offset;
		}
	}
}
