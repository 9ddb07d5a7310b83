using System;

namespace WebAlvetor.TaskGarden
{
	/// <summary>The program a helper process runs, with its leading arguments.</summary>
	public interface ITemplate : IDisposable
	{
		string FileName { get; }
		string Arguments { get; }
		bool DeleteFileOnExit { get; }
	}

	/// <summary>Marks the progress interfaces; it is implemented by TaskGarden only.</summary>
	public interface IProgressStatus
	{
		void DoNotImplementThisInterface()
		{
		}
	}

	public interface IProgressCancel : IProgressStatus
	{
		bool CancellationIsRequested { get; }
	}

	/// <summary>Progress data written by a call in a helper process and read back by the caller.</summary>
	public interface IProgressStream : IProgressStatus
	{
		void Write(byte[] buffer, int offset, int count);
		void Flush();
	}

	public interface IProgressStreamEx : IProgressStream, IProgressCancel, IProgressReset
	{
		void Write(byte[] buffer, int offset, int count, ref bool owned);
		void Write(IntPtr data, int len);
	}

	/// <summary>A progress stream that can start over before a call is retried.</summary>
	public interface IProgressReset
	{
		/// <summary>A stream that cannot start over keeps what it was given.</summary>
		void Reset()
		{
		}
	}

	/// <summary>
	/// Settings for starting an instance. Communication picks standard streams or a named pipe.
	/// </summary>
	public sealed class InstanceStartInfo
	{
		public RunIn RunIn = RunIn.NewProcess;
		public InterProcessCommunication Communication = InterProcessCommunication.StandardStreams;
		public string UserName;
		public string Domain;
		public string Password;
		public System.Security.SecureString SecurePassword;
		public bool LoadUserProfile;
		public string WorkingDirectory;
		public string FolderToDeleteOnExit;
		public TerminationDeleteMethod MethodForDeleteOnExit = TerminationDeleteMethod.ProcessExit;
		public bool KillOnParentExit = true;
		public bool DebugMode;
		public bool CrashOnStart;
		public bool AttachDebugger;

		public InstanceStartInfo Clone()
		{
			return (InstanceStartInfo)MemberwiseClone();
		}

		public void Copy(InstanceStartInfo info)
		{
			foreach (System.Reflection.FieldInfo field in typeof(InstanceStartInfo).GetFields()) {
				field.SetValue(this, field.GetValue(info));
			}
		}
	}
}
