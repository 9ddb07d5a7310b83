/*
 * Pairs an object ID with an offset as a value type.
 */
namespace WebAlvetor.ABCpdf13.Operations
{
	struct StreamRef
	{
		public int ID;
		public int Offset;

		public StreamRef(int id, int offset)
		{
			this.ID = id;
			this.Offset = offset;
		}
	}
}
