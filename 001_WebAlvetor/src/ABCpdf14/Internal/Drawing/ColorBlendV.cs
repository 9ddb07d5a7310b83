/*
 * Holds a gradient blend as two parallel arrays, Colors and Positions. It has value equality over
 * both arrays, a matching hash, and Clone.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    internal class ColorBlendV
    {
        public ColorBlendV()
            : this(1)
        {            
        }
        /// <summary>
        /// Both arrays get the same length; the parameterless constructor makes one entry each.
        /// </summary>
        public ColorBlendV(int count)
        {
            Colors = new ColorV[count];
            Positions = new double[count];
        }

        public ColorV[] Colors;
        public double[] Positions;

        public override bool Equals(object obj)
        {
            if (!(obj is ColorBlendV))
                return false;

            ColorBlendV other = (ColorBlendV)obj;
            if (!EqualityUtils.ArraysEqual(Colors, other.Colors))
                return false;
            if (!EqualityUtils.ArraysEqual(Positions, other.Positions))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            NumAlgorithm.CombineHash(ref hash, Colors);
            NumAlgorithm.CombineHash(ref hash, Positions);
            return hash;
        }

        /// <summary>
        /// Builds a one-entry instance, then replaces both of its arrays with
        /// ListUtil.NewArrayOrNull applied to this instance's arrays.
        /// </summary>
        public ColorBlendV Clone()
        {
            return new ColorBlendV()
            {
                Colors = ListUtil.NewArrayOrNull(this.Colors),
                Positions = ListUtil.NewArrayOrNull(this.Positions),
            };
        }
    }
}
