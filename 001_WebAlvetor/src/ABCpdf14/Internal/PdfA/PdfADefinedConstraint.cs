namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    using WebAlvetor.ABCpdf14.Internal.PdfValidation;

    /// <summary>PdfA defined constraint.</summary>
    internal sealed class PdfADefinedConstraint : PdfAConstraint
    {
        /// <summary>Pdf spec.</summary>
        public readonly PdfSpec PdfSpec;

        /// <summary>PdfA defined constraint construct.</summary>
        /// <param name="index"></param>
        /// <param name="flags"></param>
        /// <param name="clause"></param>
        public PdfADefinedConstraint(int index, ConstraintFlags flags, PdfAClause clause, PdfSpec pdfSpec)
            : base(index, flags, clause)
        {
            // Keeps the PDF specification this constraint is defined against; the index, flags and
            // clause are stored by the base.
            this.PdfSpec = pdfSpec;
        }

        /// <summary>Get PdfA constraint type.</summary>
        public override PdfAConstraintType PdfAType
        {
            get
            {
                // Always Defined for this class.
                return PdfAConstraintType.Defined;
            }
        }
    }
}
