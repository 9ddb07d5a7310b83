/*
 * Groups several signals into one conjunction signal at an index, with no signal flags; the
 * sub-signals are kept as the array passed in.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class ConjunctionSignal : Signal
    {
        public readonly Signal[] Signals;

        public ConjunctionSignal(int index,
                                 params Signal[] signals) : base(SignalFlags.None, index)
        {
            this.Signals = signals;
        }

        public override SignalType Type => SignalType.Conjunction;
    }
}
