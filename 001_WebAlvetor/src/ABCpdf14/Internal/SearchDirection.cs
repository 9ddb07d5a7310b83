namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Which way the engine searches an array for an item (NAtom.GetIndexOfItem).
	/// </summary>
	internal enum SearchDirection
	{
		Forward = 0,
		Backward = 1,
	}
}
