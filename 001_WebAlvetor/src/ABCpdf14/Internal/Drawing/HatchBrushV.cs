/*
 * Describes a hatch brush by its style and fore and back colors. Equals and GetHashCode both use
 * exactly those three fields, so brushes that compare equal also hash alike, and CopyTo writes the
 * same three fields into another instance.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System;

    internal class HatchBrushV : BrushV
    {
        public HatchStyleT HatchStyle;
        public ColorV ForeColor;
        public ColorV BackColor;
        public HatchBrushV()
        { }

        public override bool Equals(object obj)
        {
            // The cast makes null and any non-hatch object compare unequal.
            HatchBrushV other = obj as HatchBrushV;
            if (other == null) return false;
            if (!HatchStyle.Equals(other.HatchStyle)) return false;
            if (!ForeColor.Equals(other.ForeColor)) return false;
            if (!BackColor.Equals(other.BackColor)) return false;
            return true;
        }
        public override int GetHashCode()
        {
            // Hashes style, then fore color, then back color, in the same order as Equals checks
            // them.
            int hash = 0;
            NumAlgorithm.CombineHash(ref hash, HatchStyle.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, ForeColor.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, BackColor.GetHashCode());
            return hash;
        }
        public void CopyTo(HatchBrushV brush)
        {
            brush.HatchStyle = HatchStyle;
            brush.ForeColor = ForeColor;
            brush.BackColor = BackColor;
        }
    }
}
