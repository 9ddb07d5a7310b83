/*
 * A signal with no payload beyond its index. The public constructor sets no flags, and NewGlobal
 * is the only way to get one with SignalFlags.Global.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class ExistenceSignal : Signal
    {
        public ExistenceSignal(int index) : base(SignalFlags.None, index)
        {
        }

        private ExistenceSignal(SignalFlags flags,
                                int index) : base(flags, index)
        {
        }

        public static ExistenceSignal NewGlobal(int index) =>
            new ExistenceSignal(SignalFlags.Global, index);

        public override SignalType Type => SignalType.Existence;
    }
}
