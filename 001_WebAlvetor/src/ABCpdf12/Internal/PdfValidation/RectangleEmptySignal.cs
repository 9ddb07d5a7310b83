/*
 * Signal of type RectangleEmpty; NewNotEmpty creates it with the Not flag, so Operate inverts its
 * test.
 */
namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class RectangleEmptySignal : Signal
    {
        public RectangleEmptySignal(int Index) : base(SignalFlags.None, Index)
        {
        }

        RectangleEmptySignal(SignalFlags Flags, int Index) : base(Flags, Index)
        {
        }

        public static RectangleEmptySignal NewNotEmpty(int Index)
        {
            return new RectangleEmptySignal(SignalFlags.Not, Index);
        }

        public override SignalType Type
        {
            get
            {
                return SignalType.RectangleEmpty;
            }
        }
    }
}
