namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// Interpolation method
	/// </summary>
	public enum Interpolation
	{
		/// <summary>
		/// Values after Auto are powers of two, so Cubic is 4, not 3.
		/// </summary>
		Auto = 0,
		NearestNeighbor = 1,
		Linear = 2,
		/// <summary>
		/// Specifies cubic interpolation.
		/// </summary>
		Cubic = 4,	
		Super = 8,
		Lanczos = 16
	}
}
