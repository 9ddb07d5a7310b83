/*
 * A signal of type SkipValidation that carries only its kind and is always created with no signal
 * flags.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class SkipValidationSignal : Signal
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public SkipValidationSignal(int kind) : base(SignalFlags.None, kind) { }

        public override SignalType Type { get { return SignalType.SkipValidation; } }
    }
}
