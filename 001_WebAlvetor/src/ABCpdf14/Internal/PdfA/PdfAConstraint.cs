/*
 * Ties a SignalConstraint to the PdfAClause it enforces, with negative signal indices for the PdfA
 * part families and a ready-made Part 2 signal.
 */
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    internal class PdfAConstraint : SignalConstraint
    {
        public const int Part1SignalIndex = -2;

        public const int Part1aSignalIndex = -3;

        public const int Part2SignalIndex = -4;

        public const int Part2uSignalIndex = -5;

        public const int Part2aSignalIndex = -6;

        public const int Part3SignalIndex = -7;

        public readonly PdfAClause Clause;

        /// <summary>
        /// The public constructor always creates a non-global constraint; use NewGlobal for a
        /// global one.
        /// </summary>
        public PdfAConstraint(int index, ConstraintFlags flags, PdfAClause clause) : this(false, index, flags, clause)
        {
        }

        private PdfAConstraint(bool global, int index, ConstraintFlags flags, PdfAClause clause) : base(global, index, flags)
        {
            Clause = clause;
        }

        public static PdfAConstraint NewGlobal(int index, ConstraintFlags flags, PdfAClause clause)
        {
            return new PdfAConstraint(true, index, flags, clause);
        }

        public virtual PdfAConstraintType PdfAType => PdfAConstraintType.None;

        /// <summary>
        /// Its last argument, -4, equals Part2SignalIndex; a new signal is built on each get.
        /// </summary>
        public static UserSignal Part2Signal => new UserSignal(2147483647, false, -4);
    }
}
