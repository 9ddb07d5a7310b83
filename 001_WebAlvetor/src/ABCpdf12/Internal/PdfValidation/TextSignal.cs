/*
 * A signal of type Text that carries a string alongside its kind. The public constructor gives no
 * flags, and NewGlobal is the only shown way to create one with SignalFlags.Global.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class TextSignal : Signal
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public readonly string Text;
        public TextSignal(int kind, string text) : this(SignalFlags.None, kind, text)
        {
        }
        TextSignal(SignalFlags flags, int kind, string text) : base(flags, kind)
        {
            Text = text;
        }
        public static TextSignal NewGlobal(int kind, string text)
        {
            return new TextSignal(SignalFlags.Global, kind, text);
        }

        public override SignalType Type { get { return SignalType.Text; } }
    }
}
