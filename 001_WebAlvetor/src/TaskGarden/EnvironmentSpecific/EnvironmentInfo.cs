using System;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.TaskGarden.EnvironmentSpecific
{
	/// <summary>A group of processes that ends with its last handle.</summary>
	internal interface IJobObject : IDisposable
	{
		void AddProcess(IntPtr process);
	}

	internal static class EnvironmentInfo
	{
		public static void DeleteFileSilently(string path)
		{
			try {
				File.Delete(path);
			}
			catch {
			}
		}

		/// <summary>A Windows job object that kills its processes when it closes.</summary>
		public static IJobObject CreateJobObject()
		{
			return new WebAlvetor.TaskGarden.Windows.JobObject();
		}
	}
}
