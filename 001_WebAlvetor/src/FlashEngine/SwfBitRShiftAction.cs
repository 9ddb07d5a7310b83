namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Implements the performance and other aspects of the Action[BitRShift] SWF action.
	/// </summary>
	internal sealed class SwfBitRShiftAction : SwfAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBitRShiftAction"/> class.
		/// </summary>
		public SwfBitRShiftAction() { }

		/// <summary>
		/// Returns a string that describes the current action.
		/// </summary>
		/// <returns>The description.</returns>
		public override string ToString()
		{
			return AmResources.gsi(17782);
		}

		/// <summary>
		/// Gets the ActionScript bytecode of this action.
		/// </summary>
		public override SwfActionType ActionType
		{
			get { return SwfActionType.BitRShift; }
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

			// This is an arithmetic shift, so the sign is kept: -8 >> 1 gives -4, and only the low
			// 5 bits of the count are used.
			return context.Push(v0 >> v1);
		}
	}
}
