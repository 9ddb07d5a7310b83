/*
 * Compares and steps short values. The subtractions run in int and cannot overflow, while Add
 * casts the sum back to short, so 32767 plus 1 wraps to -32768.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class Int16CyclicComparer : CyclicComparer<short>
	{
		public Int16CyclicComparer() { }


		public override int Compare(short v0, short v1)
		{
			return v0 - v1;
		}
	
		public override int CompareAdjacent(short v0, short v1)
		{
			return v0 - v1;
		}


		public override int Subtract(short v0, short v1)
		{
			return v0 - v1;
		}

		public override short Add(short v, int diff)
		{
			return (short)(v + diff);
		}
	}
}
