namespace WebAlvetor.FlashEngine.Properties
{
	/// <summary>
	/// The engine's text settings (action names, dump formats, the undefined string). The settings
	/// file that held their values is not in the tree: each value here is written from its callers,
	/// an action's name being the name itself.
	/// </summary>
	internal sealed class Settings
	{
		public static Settings Default { get; } = new Settings();

		public string Multiply => nameof(Multiply);

		public string NewMethod => nameof(NewMethod);

		public string NewObject => nameof(NewObject);

		public string NextFrame => nameof(NextFrame);

		public string Not => nameof(Not);

		public string Or => nameof(Or);

		/// <summary>The text that an undefined value converts to (from SWF 7 on).</summary>
		public string Undefined => "undefined";

		/// <summary>The byte format of an action parameter dump.</summary>
		public string Left => "X2";

		public string Empty => ".";

		public string Ellipsis => "...";

		public string ZeroOrMore => ".";

		public string Parameters => nameof(Parameters) + ": ";

		public string ActionParameters => nameof(ActionParameters) + ": ";

		public string UnrecognizedActionParameterSyntax => nameof(UnrecognizedActionParameterSyntax) + ": ";

		/// <summary>The file name that a movie read without a url takes its url from.</summary>
		public string Self => "self.swf";
	}
}
