/*
 * Starts child processes either directly through Process or, for another user when needed, through
 * the launcher service client. NeedsService decides which path applies, and Start returns an
 * IProcess in both cases. ProgressStreamProxy and ProgressStreamProxyEx pass progress writes and
 * flushes to an RpcProgressResponse after checking their arguments, and they turn a Timeout status
 * into OperationTimedOutException.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core
{
	[StructLayout(LayoutKind.Auto)]
	internal struct ProcessStarter
	{
		public string UserName;
		public string Domain;
		public SecureString Password;
		public bool LoadUserProfile;

		public string FileName;
		public string Args;
		public string WorkingDir;

		public bool RedirectStandardInput, RedirectStandardOutput, RedirectStandardError;

		public bool Liberate;

		/// <summary>
		/// When set, NeedsService returns true for every call, even without a user name.
		/// </summary>
		internal static bool sAlwaysUseService; // For Unit Testing

		public ProcessStarter(string fileName)
		{
			UserName = null;
			Domain = null;
			Password = null;
			LoadUserProfile = false;

			FileName = fileName;
			Args = null;
			WorkingDir = null;

			RedirectStandardInput = RedirectStandardOutput = RedirectStandardError = false;

			// Passed both to ClassicAspLiberator.Run and to SimpleProcess.
			Liberate = true;
		}

		/// <summary>
		/// The service is needed only when a user name is given and this process runs in session 0.
		/// Any failure reading the session id yields false.
		/// </summary>
		public static bool NeedsService(string userName)
		{
			if (sAlwaysUseService)
			{
				return true;
			}
			else if (!string.IsNullOrEmpty(userName))
			{
				try
				{
					return Process.GetCurrentProcess().SessionId == 0;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// On the service path the client is disposed once the launch returns. The redirect and
		/// Liberate settings are not sent on that path.
		/// </summary>
		public IProcess Start(BasicFormatter formatter, bool useService)
		{
			if (useService)
			{
				if (!Launcher.ServiceCore.IsRunning)
				{
					throw new CoreException("The launcher service is not available.");
				}
				using (Launcher.Client client = Launcher.ServiceCore.MakeClient(formatter))
				{
					return client.LaunchAsUser(UserName, Domain, Password, LoadUserProfile, FileName, Args, WorkingDir);
				}
			}
			else
			{
				return new SimpleProcess(StartProcess(), Liberate);
			}
		}


		private Process StartProcess()
		{
			Process p = null;
			bool started;
			try
			{
				p = new Process();
				p.EnableRaisingEvents = true;
				ProcessStartInfo si = p.StartInfo;
				
				si.UseShellExecute = false;
					
				// The logon settings are only set for another user: .NET refuses them outside Windows.
				if (!string.IsNullOrEmpty(UserName))
				{
					si.UserName = UserName;
					si.Domain = Domain;
					si.Password = Password;
					si.LoadUserProfile = LoadUserProfile;
				}

				si.FileName = FileName;
				si.Arguments = Args;

				si.WorkingDirectory = WorkingDir;

				si.RedirectStandardInput = RedirectStandardInput;
				si.RedirectStandardOutput = RedirectStandardOutput;
				si.RedirectStandardError = RedirectStandardError;

				// A false result means the start was aborted, which is handled after the try
				// block.
				started = ClassicAspLiberator.Run(p.Start, ApartmentState.Unknown, Liberate);
				
			}
			catch(Win32Exception e)
			{
				if(p!=null)
					p.Dispose();
				// An access error is rewrapped only when launching as another user, with a message
				// naming that user.
				if (e.NativeErrorCode == 5 && !string.IsNullOrEmpty(UserName))
				{
					throw new CoreException("Unable to start process '" + FileName + "' as user '" + UserName + "'. Please check the settings and retry.", e);
				}
				throw;
			}
			catch(Exception e)
			{
				if(p!=null)
				{
					p.Dispose();
					// Recognizes a bad working directory by message text and adds the configured
					// path. The original inner exception is passed on, not e itself.
					if (!string.IsNullOrEmpty(WorkingDir) && e.Message.Contains("directory name is invalid"))
					{
						throw new CoreException(e.Message + " Working directory: '" + WorkingDir + "'. Please check the settings and retry.", e.InnerException);
					}
				}
				throw;
			}

			if (!started)
			{
				p.Dispose();
				throw new CoreException("The operation was aborted while creating the process.");
			}
			return p;
		}
	}



	internal class ProgressStreamProxy : IProgressStream
	{
		/// <summary>
		/// A default token is never cancelled, so cancellation is reported only after a real token
		/// is assigned.
		/// </summary>
		public CancellationToken CancelToken;
		protected RpcProgressResponse _resp;

		public ProgressStreamProxy(RpcProgressResponse resp)
		{
			_resp = resp;
		}


		public bool CancellationIsRequested
		{
			get { return CancelToken.IsCancellationRequested; }
		}


		/// <summary>
		/// True only once cancellation is requested and the response has left InProgress. The
		/// status is read under a lock on the response.
		/// </summary>
		public bool HasQuitted
		{
			get 
			{ 
				if (!CancellationIsRequested)
				{
					return false;
				}
				lock(_resp)
				{
					return _resp.Status != RpcStatus.InProgress;
				}
			}
		}

		void IProgressStatus.DoNotImplementThisInterface()
		{
			throw new System.InvalidOperationException();
		}

		public void Flush()
		{
			if (_resp.FlushProgress() == RpcStatus.Timeout)
			{
				throw new OperationTimedOutException();
			}
		}


		/// <summary>
		/// Returns the exception instead of throwing it, so each Write throws it itself. Checks run
		/// in order: count, buffer, offset, then the range.
		/// </summary>
		protected static Exception ValidateArgs(byte[] buffer, int offset, int count)
		{
			if (count < 0)
			{
				return new ArgumentOutOfRangeException("count", "Count must be non-negative.");
			}
			else if (buffer == null)
			{
				return new ArgumentNullException("buffer");
			}
			else if (offset < 0)
			{
				return new ArgumentOutOfRangeException("offset", "Offset must be non-negative.");
			}
			else if (offset > buffer.Length)
			{
				return new ArgumentException("Offset is larger than the buffer length.", "offset");
			}
			else if (count > buffer.Length - offset)
			{
				return new ArgumentException("Offset plus count is larger than the buffer length.", "count");
			}
			return null;
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			// A zero count returns before validation, so a null buffer with count 0 is accepted.
			if (count == 0)
			{
				return;
			}

			Exception e = ValidateArgs(buffer, offset, count);
			if (e != null)
			{
				throw e;
			}

			// The caller has no ownership flag here, so true is passed and its value after the
			// call is ignored.
			bool owned = true;
			if (_resp.WriteProgress(buffer, offset, count, ref owned) == RpcStatus.Timeout)
			{
				throw new OperationTimedOutException();
			}
		}
	}


	internal sealed class ProgressStreamProxyEx : ProgressStreamProxy, IProgressStreamEx
	{ 
		public ProgressStreamProxyEx(RpcProgressResponse resp) : base(resp)
		{
		}


		/// <summary>
		/// The caller's ownership flag goes to WriteProgress, which can change it.
		/// </summary>
		public void Write(byte[] buffer, int offset, int count, ref bool owned)
		{
			if (count == 0)
			{
				return;
			}

			Exception e = ValidateArgs(buffer, offset, count);
			if (e != null)
			{
				throw e;
			}

			if ( _resp.WriteProgress(buffer, offset, count, ref owned)==RpcStatus.Timeout)
			{
				throw new OperationTimedOutException();
			}
		}


		public void Write(IntPtr data, int len)
		{
			// Zero is a no-op and a negative length throws. The pointer itself is not checked.
			if (len <= 0)
			{
				if(len==0)
				{
					return;
				}
				throw new ArgumentOutOfRangeException("len", "Length must be non-negative.");
			}

			if ( _resp.WriteProgress(data, len)==RpcStatus.Timeout)
			{
				throw new OperationTimedOutException();
			}
		}
	}
}
