namespace WebAlvetor.ABCpdf12.Internal.PdfValidation {

	/// <summary>
	/// Base class for all validator constraints
	/// </summary>
	abstract class Constraint {
		/// <summary>
		/// If true deviations from the constraint are recorded as warnings rather
		/// than errors.
		/// </summary>
		public readonly bool IsWarning;

		/// <summary>
		/// Base constructor for constraints recorded as errors.
		/// </summary>
		public Constraint() { }

		/// <summary>
		/// Base constructor that sets whether the constraint is a warning rather than error.
		/// </summary>
		/// <param name="isWarning"></param>
		public Constraint(bool isWarning) {
			// The parameterless constructor leaves IsWarning false, so constraints are errors
			// unless a constructor asks otherwise.
			this.IsWarning = isWarning;
		}

		/// <summary>
		/// The constraint type with which this class is associated.
		/// </summary>
		public abstract ConstraintType Type { get; }
	}
}
