namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Implements the performance and other aspects of the Action[And] SWF action.
	/// </summary>
	internal sealed class SwfAndAction : SwfAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfAndAction"/> class.
		/// </summary>
		public SwfAndAction() { }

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
			get { return SwfActionType.And; }
		}

		/// <summary>
		/// Performs the actions of this object.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context)
		{
			bool v0, v1;
			// Both operands are popped before either is tested, so an error leaves no partial
			// result on the stack.
			SwfData error = context.PopTwoBoolean(out v0, out v1);
			if (error != null)
				return context.PushUndefinedIfSilent(error);

			// The non-short-circuit & is used because both values are already evaluated; the
			// pushed result is a bool.
			return context.Push(v0 & v1);
		}
	}
}
