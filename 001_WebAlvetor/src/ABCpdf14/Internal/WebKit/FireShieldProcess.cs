using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Runs a browser engine's host program for one page. The FireShield sandbox library (the dll at
	/// DllPath) is outside code that is not part of this code base: Rules and Flags are kept for it but
	/// not enforced, and the program runs as a plain process with the timeout applied.
	/// </summary>
	internal sealed class FireShieldProcess
	{
		public readonly string FileName, Arguments, WorkingDirectory, DllPath;
		public string Rules;
		public uint Flags;
		public TimeSpan Timeout = TimeSpan.FromMinutes(1);
		Process _process;

		public FireShieldProcess(string fileName, string arguments, string workingDirectory, string dllPath)
		{
			FileName = fileName;
			Arguments = arguments;
			WorkingDirectory = workingDirectory;
			DllPath = dllPath;
		}

		/// <summary>What the run left: its exit code and its error output.</summary>
		public sealed class Results
		{
			public int ExitCode;
			public string Log;
		}

		public bool IsAlive {
			get { return _process != null && !_process.HasExited; }
		}

		public Results Start()
		{
			ProcessStartInfo info = new ProcessStartInfo(FileName, Arguments) {
				WorkingDirectory = WorkingDirectory,
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardError = true,
			};
			_process = Process.Start(info);
			System.Threading.Tasks.Task<string> log = _process.StandardError.ReadToEndAsync();
			if (!_process.WaitForExit((int)Timeout.TotalMilliseconds)) {
				Terminate(1);
				throw new TimeoutException("The page was not rendered in the time available.");
			}
			return new Results { ExitCode = _process.ExitCode, Log = log.Result };
		}

		public void Terminate(int exitCode)
		{
			if (IsAlive) {
				_process.Kill(true);
			}
		}
	}
}
