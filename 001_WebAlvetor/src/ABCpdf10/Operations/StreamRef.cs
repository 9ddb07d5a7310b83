/*
 * Pairs an object ID with an offset in one small value type.
 */
namespace WebAlvetor.ABCpdf10.Operations
{
	internal struct StreamRef
	{
		public int ID;
		public int Offset;

		public StreamRef(int id, int offset)
		{
			ID = id;
			Offset = offset;
		}
	}
}
