namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// Compares bytes by plain difference, which cannot overflow int for the byte range.
    /// </summary>
    internal sealed class ByteCyclicComparer : CyclicComparer<byte>
    {
        public ByteCyclicComparer()
        {
        }
        public override int Compare( byte v0, byte v1 )
        {
            return v0 - v1;
        }
        public override int CompareAdjacent( byte v0, byte v1 )
        {
            return v0 - v1;
        }
        public override int Subtract( byte v0, byte v1 )
        {
            return v0 - v1;
        }
        public override byte Add( byte v, int diff )
        {
            // The sum wraps modulo 256, e.g. 255 + 1 gives 0.
            return (byte)( v + diff );
        }
    }
}
