namespace WebAlvetor.TaskGarden
{
	/// <summary>Where an instance runs: in this process, or in a helper process.</summary>
	public enum RunIn
	{
		CurrentProcess,
		NewProcess,
	}

	/// <summary>How the helper process loads the assemblies it resolves.</summary>
	public enum LoadingStrategy
	{
		LoadFrom,
		LoadBytes,
	}

	/// <summary>Target platform of the generated helper program.</summary>
	public enum Platform
	{
		Current,
		AnyCpu,
		x86,
		x64,
	}

	/// <summary>Target framework of the generated helper program; Current is the framework in use.</summary>
	public enum Framework
	{
		Auto,
		DotNet40,
		Current = Auto,
	}

	/// <summary>When the helper process deletes the file or folder it was given.</summary>
	public enum TerminationDeleteMethod
	{
		None,
		ProcessExit,
		CommandLineDelay,
	}

	/// <summary>Which pool instances are recycled.</summary>
	public enum InstanceStateCondition
	{
		None,
		Idle,
		AllWhenBecomeIdle,
		All,
	}

	/// <summary>Kinds of TaskGarden licence.</summary>
	public enum LicenseType
	{
		Trial,
		Standard,
	}
}
