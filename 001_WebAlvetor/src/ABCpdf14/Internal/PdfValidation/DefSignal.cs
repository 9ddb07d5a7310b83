/*
 * A signal that carries an item definition and a message at an index, with no signal flags. The
 * message is stored privately and surfaced only through SignalMessage.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class DefSignal : Signal
    {
        public readonly ItemDef Def;

        private readonly string message;

        public DefSignal(int index,
                         ItemDef def,
                         string message) : base(SignalFlags.None, index)
        {
            this.Def = def;
            this.message = message;
        }

        public override SignalType Type => SignalType.Def;

        public override string SignalMessage => this.message;
    }
}
