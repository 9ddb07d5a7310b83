#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    /// <summary>
    /// A signal with an ItemDef to be used at runtime.  They can be activated by setting
    /// a state on the validator (e.g. SetSignalState) and then processing the entire tree of
    /// definitions, or else by waiting for a signal to be activated by definitions encountered
    /// during a regular validation run.
    /// </summary>
    /// <remarks>
    /// We could define different types of signal to include values or different definition
    /// counting criteria (e.g. counting matching dictionaries rather than all definitions).
    /// </remarks>
    sealed class DefSignal : Signal
    {
        /// <summary>
        /// This is the def that the signal compares other matching definitions against.
        /// </summary>
        public readonly ItemDef Def;
        /// <summary>
        /// The message is optional; it is used to word the outcome more clearly than a bare def id
        /// would.
        /// </summary>
        string? Message;

        public DefSignal(int id, ItemDef def, string? message) : base(SignalFlags.None, id)
        {
            this.Def = def;
            this.Message = message;
        }
        public override SignalType Type => SignalType.Def;
        public override string? SignalMessage => Message;
    }
}
