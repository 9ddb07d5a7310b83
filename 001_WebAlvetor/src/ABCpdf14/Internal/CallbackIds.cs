namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Ids of the native functions a serializable string's callback runs (ManagedCallback.ExecuteNativeFunc),
	/// numbered from 1 as for the other callback objects (ExporterCalls).
	/// </summary>
	internal static class CallbackHandlerEnum
	{
		public const int OutputString = 1;
	}

	/// <summary>
	/// Ids of the native functions the exporter render options' callback runs.
	/// </summary>
	internal static class NFuncType
	{
		public const int ExporterUpdateOptions = 1;
	}
}
