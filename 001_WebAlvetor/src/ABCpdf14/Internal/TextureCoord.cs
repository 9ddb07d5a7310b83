/*
 * Holds a U, V texture coordinate pair as doubles.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	internal struct TextureCoord {
		public double U, V;
		public TextureCoord(double u, double v) {
			this.U = u; this.V = v;
		}
	}
}
