namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Implements the performance and other aspects of the Action[AsciiToChar] SWF action.
	/// </summary>
	internal sealed class SwfAsciiToCharAction : SwfAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfAsciiToCharAction"/> class.
		/// </summary>
		public SwfAsciiToCharAction() { }

		/// <summary>
		/// Returns a string that describes the current action.
		/// </summary>
		/// <returns>The description.</returns>
		public override string ToString()
		{
			return AmResources.gsi(17711);
		}

		/// <summary>
		/// Gets the ActionScript bytecode of this action.
		/// </summary>
		public override SwfActionType ActionType
		{
			get { return SwfActionType.AsciiToChar; }
		}

		/// <summary>
		/// Performs the actions of this object.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context)
		{
			// The work is in a static method so that other callers can run the same conversion
			// without an action instance.
			return ExecuteStatic(context);
		}

		/// <summary>
		/// Performs the actions of this object.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		public static SwfData ExecuteStatic(WebAlvetor.FlashEngine.Execution.SwfContext context)
		{
			double v0;
			// The operand is popped as a double, so a string or boolean on the stack is converted
			// before the character code is taken.
			SwfData error = context.PopDouble(out v0);
			if (error != null)
				return context.PushUndefinedIfSilent(error);

			// The value is truncated to Int32 and then cast to char, which keeps only the low 16
			// bits; for example 65601.0 gives 65, the same as 65.
			return context.Push(((char)WebAlvetor.FlashEngine.Execution.SwfContext.ToInt32(v0)).ToString());
		}
	}
}
