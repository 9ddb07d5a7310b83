/*
 * Signal that carries a number with its index, created with no flags and reporting
 * SignalType.Number.
 */
namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class NumberSignal : Signal
    {
        public readonly double Number;

        public NumberSignal(int Index, double Number) : base(SignalFlags.None, Index)
        {
            this.Number = Number;
        }

        public override SignalType Type
        {
            get
            {
                return SignalType.Number;
            }
        }
    }
}
