/*
 * Holds the message texts and fixed strings of TaskGarden as compile-time constants in two static
 * classes. SR holds the call, argument, timeout and licence texts and the separators, and CR holds
 * the licence installation and standard output redirection errors.
 */
namespace WebAlvetor.TaskGarden
{
	/// <summary>
	/// TaskGarden messages and fixed strings. The licence certificates and the licence header are
	/// not part of this code base: they hold placeholders (their own names), so no licence verifies.
	/// </summary>
	internal static class SR
	{
		/// <summary>
		/// Being const, each value is copied into every assembly that uses it when that assembly is
		/// compiled, so changing a text needs those assemblies rebuilt.
		/// </summary>
		public const string SERIALIZABLE_WARNING = "This API supports obsolete formatter-based serialization.";
		public const string ERR_RemoteProcessTerminated = "The remote process terminated unexpectedly";
		public const string ERR_NotInterface = "TInterface must be an interface.";
		public const string ERR_Info = "info";
		public const string ERR_Method = "method";
		public const string ERR_Delegate = "The method is not a delegate.";
		public const string ERR_DlgMethodMarshalByRef = "The method is not known to be marshalable.";
		public const string ERR_FileName = "fileName";
		public const string ERR_Negative = "The value must not be negative.";
		public const string ERR_TimeSpan = "The timeout must be positive.";
		/// <summary>
		/// This text and ERR_TimeSpan describe two different limits: a timeout that must be above
		/// zero, and a time that must be at least 1000 ms.
		/// </summary>
		public const string ERR_TimeSpanMs = "The time must be at least 1000 ms.";
		public const string TG_CallFailed = "The call failed in the helper process.";
		public const string TG_CallTimeoutIsAlwaysInt = "The call timeout must be a number of milliseconds.";
		public const string TG_InstanceMustBeMarkedAsSerializable = "The instance must be marked as serializable.";
		public const string TG_MethodCalledWithoutStarting = "The method was called before the instance was started.";
		public const string TG_MethodCannotBeCalledOnProgress = "A method of the progress stream cannot be passed.";
		public const string TG_OnlyOneProgressStreamSupported = "Only one progress stream parameter is supported.";
		public const string TG_OutOrRefProgressStreamNotSupported = "A progress stream cannot be an out or ref parameter.";
		public const string TG_ReturningProgressStreamNotSupported = "A progress stream cannot be returned.";
		public const string TG_StartAlreadyCalled = "Start was already called.";
		public const string PublicCertificate = "PublicCertificate";
		public const string ManagerCertificate = "ManagerCertificate";
		public const string MagicId = "MagicId";
		public const string ProductKey = "ProductKey";
		public const string LicString = "License";
		public const string Trial = "Trial";
		public const string Desc = "Desc";
		/// <summary>
		/// Separators and the Windows line break, kept as constants; Nul is the name of the null
		/// device, not a null character.
		/// </summary>
		public const string Pipe = "|";
		public const string Comma = ",";
		public const string Space = " ";
		public const string CrLf = "\r\n";
		public const string Nul = "NUL";
	}

	/// <summary>
	/// Holds the texts for a failed licence install and for the two steps of sending standard
	/// output to the null device: opening the device, then redirecting.
	/// </summary>
	internal static class CR
	{
		public const string ERR_InstallLicense = "The license could not be installed.";
		public const string ERR_Ipc1 = "The null device could not be opened.";
		public const string ERR_Ipc2 = "The standard output could not be redirected.";
	}
}
