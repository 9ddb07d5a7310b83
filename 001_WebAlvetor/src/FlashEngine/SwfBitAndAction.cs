namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Implements the performance and other aspects of the Action[BitAnd] SWF action.
	/// </summary>
	internal sealed class SwfBitAndAction : SwfAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBitAndAction"/> class.
		/// </summary>
		public SwfBitAndAction() { }

		/// <summary>
		/// Returns a string that describes the current action.
		/// </summary>
		/// <returns>The description.</returns>
		public override string ToString()
		{
			return AmResources.gsi(17730);
		}

		/// <summary>
		/// Gets the ActionScript bytecode of this action.
		/// </summary>
		public override SwfActionType ActionType
		{
			get { return SwfActionType.BitAnd; }
		}

		/// <summary>
		/// Performs the actions of this object.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context)
		{
			int v0, v1;
			// Both operands are converted to Int32 before the operator, so fractional or large
			// values are truncated first.
			SwfData error = context.PopTwoInt32(out v0, out v1);
			if (error != null)
				return context.PushUndefinedIfSilent(error);

			// The result is a signed Int32, so 0xFFFFFFFF & -1 gives -1.
			return context.Push(v0 & v1);
		}
	}
}
