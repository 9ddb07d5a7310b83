namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Implements the performance and other aspects of the Action[BitLShift] SWF action.
	/// </summary>
	internal sealed class SwfBitLShiftAction : SwfAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBitLShiftAction"/> class.
		/// </summary>
		public SwfBitLShiftAction() { }

		/// <summary>
		/// Returns a string that describes the current action.
		/// </summary>
		/// <returns>The description.</returns>
		public override string ToString()
		{
			return AmResources.gsi(17786);
		}

		/// <summary>
		/// Gets the ActionScript bytecode of this action.
		/// </summary>
		public override SwfActionType ActionType
		{
			get { return SwfActionType.BitLShift; }
		}

		/// <summary>
		/// Performs the actions of this object.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context)
		{
			int v0, v1;
			// Both operands are converted to Int32 before the shift, so fractional values are
			// truncated first.
			SwfData error = context.PopTwoInt32(out v0, out v1);
			if (error != null)
				return context.PushUndefinedIfSilent(error);

			// C# uses only the low 5 bits of the shift count, so a shift by 33 acts as a shift by
			// 1.
			return context.Push(v0 << v1);
		}
	}
}
