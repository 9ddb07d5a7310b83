namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
	/// <summary>What the Gecko host's entry point is asked for: a function of the host, or its arguments.</summary>
	internal enum GetFunctionRequest
	{
		GetFunction,
		GetArguments,
	}
}
