namespace WebAlvetor.ABCpdf12.Internal.PdfValidation {

	/// <summary>
	/// Contains multiple signals we need to support some rare
	/// things like the FreeText callout line.
	/// </summary>
	sealed class ConjunctionSignal : Signal {
		/// <summary>
		/// Every contained signal is kept in the order it was passed.
		/// </summary>
		public readonly Signal[] Signals;
		public ConjunctionSignal(int id, params Signal[] signals) : base(SignalFlags.None, id) {
			// The params array is stored as it is and not copied.
			this.Signals = signals;
		}
		public override SignalType Type => SignalType.Conjunction;
	}
}
