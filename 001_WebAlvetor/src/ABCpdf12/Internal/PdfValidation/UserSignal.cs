/*
 * A signal of type User that holds a global flag and an index as plain values, can only be created
 * inside this assembly, and never has signal flags.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class UserSignal : Signal
    {
        //////////////////////////////////////////////////////////////////
        // user data - we can't save objects here or we'd prevent their
        //             collection.
        //

        public readonly bool IndepGlobal;
        public readonly int IndepIndex;
        internal UserSignal(int kind, bool indepGlobal, int indepIndex) : base(SignalFlags.None, kind)
        {
            IndepGlobal = indepGlobal;
            IndepIndex = indepIndex;
        }

        public override SignalType Type { get { return SignalType.User; } }
    }
}
