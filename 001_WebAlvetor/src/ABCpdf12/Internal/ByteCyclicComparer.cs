// ByteCyclicComparer.cs -- ByteCyclicComparer class

namespace WebAlvetor.ABCpdf12.Internal;

/// <summary>
/// Gives the CyclicComparer base byte ordering and arithmetic; comparisons and differences are
/// plain int subtraction, never overflowing.
/// </summary>
internal sealed class ByteCyclicComparer : CyclicComparer<byte>
{
  public ByteCyclicComparer() { }
  public override int Compare(byte a, byte b) => a - b;
  public override int CompareAdjacent(byte a, byte b) => a - b;
  public override int Subtract(byte a, byte b) => a - b;
  /// <summary>
  /// The sum keeps only its low eight bits, so 200 plus 100 gives 44 when unchecked.
  /// </summary>
  public override byte Add(byte a, int b) => (byte)(a + b);
}
