/*
 * Creates a Windows job object and sets its kill-on-close limit straight away, so every process
 * added with AddProcess ends when Dispose closes the handle or when this process exits.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.TaskGarden.EnvironmentSpecific;

namespace WebAlvetor.TaskGarden.Windows
{
	/// <summary>A Windows job object that kills its processes when it closes.</summary>
	internal sealed class JobObject : IJobObject
	{
		readonly IntPtr _handle;

		public JobObject()
		{
			_handle = CreateJobObjectW(IntPtr.Zero, null);
			// JOBOBJECT_EXTENDED_LIMIT_INFORMATION, with JOB_OBJECT_LIMIT_KILL_ON_JOB_CLOSE in LimitFlags.
			byte[] info = new byte[IntPtr.Size == 8 ? 144 : 112];
			// The limit structure is passed as raw bytes. Its length depends on the pointer size,
			// so the same code serves 32-bit and 64-bit processes, and every field except the flag
			// stays zero.
			BitConverter.GetBytes(0x2000).CopyTo(info, 16);
			SetInformationJobObject(_handle, 9, info, info.Length);
		}

		public void AddProcess(IntPtr process)
		{
			// Throws with the last error when the process cannot be assigned to the job; processes
			// it starts after it joins are in the job too.
			if (!AssignProcessToJobObject(_handle, process)) {
				throw new System.ComponentModel.Win32Exception();
			}
		}

		public void Dispose()
		{
			CloseHandle(_handle);
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr CreateJobObjectW(IntPtr attributes, string name);

		[DllImport("kernel32.dll")]
		static extern bool SetInformationJobObject(IntPtr job, int infoClass, byte[] info, int length);

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern bool AssignProcessToJobObject(IntPtr job, IntPtr process);

		[DllImport("kernel32.dll")]
		static extern bool CloseHandle(IntPtr handle);
	}
}
