/*
 * Wraps a started System.Diagnostics.Process behind IProcess so a pool can watch, talk to and end
 * a helper process. Members forward to the Process, and HasExited, Kill and CloseStandardInput are
 * virtual so a subclass can change them.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>A helper process as its pool sees it.</summary>
	internal interface IProcess : IDisposable
	{
		int Id { get; }
		IntPtr Handle { get; }
		bool HasExited { get; }
		int ExitCode { get; }
		StreamWriter StandardInput { get; }
		StreamReader StandardOutput { get; }
		StreamReader StandardError { get; }
		void Kill();
		void CloseStandardInput();
		void Close();
	}

	/// <summary>A helper process started by this process.</summary>
	internal class SimpleProcess : IProcess
	{
		readonly Process _process;
		readonly bool _liberate;

		public SimpleProcess(Process process, bool liberate)
		{
			_process = process;
			_liberate = liberate;
		}

		public int Id { get { return _process.Id; } }
		public IntPtr Handle { get { return _process.Handle; } }
		public virtual bool HasExited { get { return _process.HasExited; } }
		public int ExitCode { get { return _process.ExitCode; } }
		/// <summary>
		/// A stream that was not redirected comes back as null, where reading it from Process would
		/// throw InvalidOperationException.
		/// </summary>
		public StreamWriter StandardInput { get { return _process.StartInfo.RedirectStandardInput ? _process.StandardInput : null; } }
		public StreamReader StandardOutput { get { return _process.StartInfo.RedirectStandardOutput ? _process.StandardOutput : null; } }
		public StreamReader StandardError { get { return _process.StartInfo.RedirectStandardError ? _process.StandardError : null; } }

		public virtual void Kill()
		{
			// Kill is passed to ClassicAspLiberator.Run with the liberate flag from construction
			// and no particular apartment state.
			ClassicAspLiberator.Run(new Action(_process.Kill), System.Threading.ApartmentState.Unknown, _liberate);
		}

		public virtual void CloseStandardInput()
		{
			_process.StandardInput.Close();
		}

		public void Close()
		{
			_process.Close();
		}

		public void Dispose()
		{
			_process.Dispose();
		}
	}
}
