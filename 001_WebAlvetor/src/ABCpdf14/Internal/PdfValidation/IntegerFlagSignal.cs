/*
 * A signal carrying one integer flag value at an index, with no signal flags; the value is stored
 * as given.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class IntegerFlagSignal : Signal
    {
        public readonly int Flag;

        public IntegerFlagSignal(int index,
                                 int flag) : base(SignalFlags.None, index)
        {
             this.Flag = flag;
        }

        public override SignalType Type => SignalType.IntegerFlag;
    }
}
