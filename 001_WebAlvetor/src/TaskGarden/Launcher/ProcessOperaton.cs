namespace WebAlvetor.TaskGarden.Launcher
{
	/// <summary>What the launcher service does to a process it started.</summary>
	internal enum ProcessOperaton
	{
		GetProcessExited,
		KillProcess,
		CloseProcessStandardInput,
	}
}
