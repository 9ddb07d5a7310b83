namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    /// <summary>
    /// Used when activating a kind of global signal that's will succeed for a single
    /// IntegerFlag atom within the scope of the nearest sib/self signal.  It's used to
    /// indicate a reference to a Radio button within a group of radio buttons.
    /// </summary>
    sealed class IntegerFlagSignal : Signal
    {
        public readonly int Flag;
        /// <summary>
        /// Flag holds the integer flag value that the signal matches against.
        /// </summary>
        public IntegerFlagSignal(int id, int flag) : base(SignalFlags.None, id) => this.Flag = flag;
        public override SignalType Type => SignalType.IntegerFlag;
    }
}
