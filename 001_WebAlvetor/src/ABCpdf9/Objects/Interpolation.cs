/*
 * Names image resampling methods; each value is a single bit, except Auto, which is 0.
 */
namespace WebAlvetor.ABCpdf9.Objects
{
	public enum Interpolation
	{
		Auto=0,
		NearestNeighbor=1,
		Linear=1 << 1,
		Cubic=1 << 2,
		Super=1 << 3,
		Lanczos=1 << 4
	}
}
