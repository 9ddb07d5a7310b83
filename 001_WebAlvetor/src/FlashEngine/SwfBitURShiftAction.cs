namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Implements the performance and other aspects of the Action[BitURShift] SWF action.
	/// </summary>
	internal sealed class SwfBitURShiftAction : SwfAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBitURShiftAction"/> class.
		/// </summary>
		public SwfBitURShiftAction() { }

		/// <summary>
		/// Returns a string that describes the current action.
		/// </summary>
		/// <returns>The description.</returns>
		public override string ToString()
		{
			return AmResources.gsi(17718);
		}

		/// <summary>
		/// Gets the ActionScript bytecode of this action.
		/// </summary>
		public override SwfActionType ActionType
		{
			get { return SwfActionType.BitURShift; }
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

			// The cast to uint makes this a logical shift that fills with zeros, so -1 >>> 28
			// gives 15 and the result is never negative.
			return context.Push((uint)v0 >> v1);
		}
	}
}
