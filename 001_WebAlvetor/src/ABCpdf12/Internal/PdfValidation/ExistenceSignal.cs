namespace WebAlvetor.ABCpdf12.Internal.PdfValidation {

	/// <summary>
	/// Used for checking whether certain circumstances are satisifed by
	/// items in a dictionary.  For example, in one part of a page tree
	/// we might need an optional value such as /rotation but in an
	/// unrelated part of the tree we might need to check for its
	/// existence in the parent dictionary.  This is a type of signal that
	/// can be called from anywhere.
	/// </summary>
	sealed class ExistenceSignal : Signal {
		/// <summary>
		/// This is a local existence signal. Use NewGlobal when the signal must be visible anywhere
		/// in the tree.
		/// </summary>
		public ExistenceSignal(int id) : base(SignalFlags.None, id) { }

		/// <summary>
		/// This is private, so the Global flag can only be set through NewGlobal.
		/// </summary>
		ExistenceSignal(SignalFlags flags, int id) : base(flags, id) { }

		/// <summary>
		/// Indicates that this signal is intended to be available globally,
		/// so that it can be added/removed at any point to interrogate a certain
		/// subset of the content (e.g. when validating font programs or appearance
		/// stream contents the signal will be active.
		/// </summary>
		/// <param name="id">The signal id for the signal. With each top-level key we will
		/// reset the validator signals, so you can rely on the signal only ever having
		/// being called from the current top-level key.  In this way we can use the same
		/// id globally.</param>
		public static ExistenceSignal NewGlobal(int id) {
			// The same id can be reused for different global signals, because signals are reset at
			// each top-level key.
			return new ExistenceSignal(SignalFlags.Global, id);
		}

		public override SignalType Type => SignalType.Existence;
	}
}
