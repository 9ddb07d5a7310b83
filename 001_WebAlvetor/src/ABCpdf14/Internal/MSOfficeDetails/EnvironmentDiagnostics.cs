using System;
using System.Diagnostics;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	/// <summary>
	/// What the process runs in: a service session (session zero) cannot show an Office application, and
	/// Office needs the user profile to be loaded.
	/// </summary>
	internal static class EnvironmentDiagnostics
	{
		public static bool IsInSessionZero
		{
			get
			{
				using (Process process = Process.GetCurrentProcess())
					return process.SessionId == 0;
			}
		}

		public static bool HasLoadUserProfile
		{
			get { return !string.IsNullOrEmpty(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)); }
		}
	}

	/// <summary>
	/// Runs work on a thread of its own (multithreaded apartment, no inherited context), as the start of an
	/// Office application needs when the caller's thread belongs to a host such as classic ASP.
	/// </summary>
	internal static class ClassicAspLiberator
	{
		public static T Run<T>(Func<T> work)
		{
			T result = default(T);
			Exception failure = null;
			Thread thread = new Thread(() =>
			{
				try { result = work(); }
				catch (Exception e) { failure = e; }
			});
			if (OperatingSystem.IsWindows())
				thread.SetApartmentState(ApartmentState.MTA);
			thread.Start();
			thread.Join();
			if (failure != null)
				throw failure;
			return result;
		}
	}
}
