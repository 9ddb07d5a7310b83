namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;

	internal sealed partial class ResourcesList
	{
		private partial struct PrivatePair
		{
			/// <summary>
			/// Enumerates the outer list's distinct Atom lists, sharing the tracking lists given to
			/// the pair.
			/// </summary>
			public IEnumerator<List<Atom>> GetEnumerator()
			{
				return _outer.PrivateEnumerator(_outLists, _outListLists);
			}
		}
	}
}
