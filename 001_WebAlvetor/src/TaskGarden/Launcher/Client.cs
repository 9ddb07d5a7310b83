/*
 * Carries launcher requests from a caller to the Server over a named pipe. Each request sets the
 * server's named pulse event, connects the pipe, writes one LaunchInfo or ProcessOperatonInfo,
 * reads back one RpcResponse, and turns any non-success status into a CoreException.
 * ServicedProcess wraps a launched process id. Its HasExited and Kill calls, and
 * CloseStandardInput when the local call fails, each open a fresh Client through
 * ServiceCore.MakeClient and dispose it after one request.
 */
using System;
using System.IO.Pipes;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden.Launcher
{
	internal sealed class Client : IDisposable
	{
		NamedPipeClientStream _client;
		BasicFormatter _formatter;
		EventWaitHandle _pulse;

		public Client( string serverPipeName, BasicFormatter formatter )
		{
			_client = new NamedPipeClientStream( serverPipeName );

			_formatter = formatter;

			// OpenExisting throws WaitHandleCannotBeOpenedException if no server has created the
			// pulse yet, so a Client can only be built while a Server is running.
			_pulse = Server.GetPulseForServer( serverPipeName );
		}


		#region IDisposable Members

		public void Dispose()
		{
			if( _client != null ) _client.Dispose();
			if( _pulse != null ) _pulse.Close();
		}

		#endregion

		#region IProcessLauncher Members

		public IProcess LaunchAsUser( string userName, string domain, SecureString password, bool loadUserProfile, string fileName, string args, string workingDir )
		{
			// The server blocks on this pulse before it calls WaitForConnection, so the pulse must
			// be set before Connect or Connect would keep waiting.
			_pulse.Set();

			LaunchInfo li = new LaunchInfo( userName, domain, password, loadUserProfile, fileName, args, workingDir );

			_client.Connect();

			_formatter.Serialize( _client, li );
			_formatter.EndSerializedMessage();
			RpcResponse r = (RpcResponse)_formatter.Deserialize( _client );
			_formatter.DeserializationHasSucceeded();
			_formatter.EndDeserializedMessage();

			// The server-side exception travels back inside the response and becomes the inner
			// exception here.
			if( r.Status != RpcStatus.Success ) throw new CoreException( "worker side exception creating process", r.Exception );

			// On success the server puts the result of CreateProcessWithLogon in ReturnValue; it
			// is cast to int and used as the process id.
			return new ServicedProcess( (int)r.ReturnValue, _formatter );
		}
        #endregion

        #region SubProcess Members
        public bool ProcessHasExited(int pid)
		{
			RpcResponse r = OperateOnProcess( pid, ProcessOperaton.GetProcessExited );

			if( r.Status != RpcStatus.Success ) throw new CoreException( "worker side exception checking HasExited", r.Exception );
		
			// A success response whose ReturnValue is not a bool is read as "not exited".
			return r.ReturnValue is bool && (bool)r.ReturnValue;
		}
		public void KillProcess(int pid)
		{
			RpcResponse r = OperateOnProcess( pid, ProcessOperaton.KillProcess );
			if( r.Status != RpcStatus.Success ) throw new CoreException( "worker side exception on kill", r.Exception );
		}
		public void CloseProcessStandardInput(int pid)
		{
			RpcResponse r = OperateOnProcess( pid, ProcessOperaton.CloseProcessStandardInput );
			if( r.Status != RpcStatus.Success ) throw new CoreException( "worker side exception on CloseStandardInput", r.Exception );
		}

		/// <summary>
		/// Performs one pipe round trip for an operation on a process the server launched. If
		/// writing or reading fails, the formatter is told the read failed before the exception is
		/// rethrown.
		/// </summary>
		private RpcResponse OperateOnProcess(int pid, ProcessOperaton op )
		{
			_pulse.Set();

			_client.Connect();

			RpcResponse r;
			ProcessOperatonInfo p = new ProcessOperatonInfo( pid );
			p.Operaton = op;
			try
			{
				_formatter.Serialize( _client, p );
				_formatter.EndSerializedMessage();

				r = (RpcResponse)_formatter.Deserialize( _client );
			}
			catch
			{
				_formatter.DeserializationHasFailed();
				throw;
			}
			_formatter.DeserializationHasSucceeded();
			_formatter.EndDeserializedMessage();

			return r;
		}
		#endregion

		/// <summary>
		/// Implementation of a Process object whose state queries and operations go through the client-server interaction,
		/// so that processes launched by the server can be managed by the caller.
		/// </summary>
		internal sealed class ServicedProcess : SimpleProcess
		{
			private readonly BasicFormatter _formatter;

			/// <summary>
			/// The local Process object is looked up by id; GetProcessById throws if no process
			/// with that id is running.
			/// </summary>
			public ServicedProcess( int pid, BasicFormatter formatter )
				: base( System.Diagnostics.Process.GetProcessById( pid ), true )
			{
				_formatter = formatter;
			}

			/// <summary>
			/// Asks the server on every read instead of using local state, at the cost of one pipe
			/// connection per query.
			/// </summary>
			public override bool HasExited
			{
				get
				{
					using( Client c = ServiceCore.MakeClient( _formatter ) )
                    {
						return c.ProcessHasExited(Id);
                    }
				}
			}

			public override void Kill()
			{
				using( Client c = ServiceCore.MakeClient( _formatter ) ) c.KillProcess(Id);
			}

			/// <summary>
			/// Tries the local stream first; on any exception it asks the server, which holds the
			/// process it launched, to close standard input.
			/// </summary>
			public override void CloseStandardInput()
			{
				try
				{
					base.CloseStandardInput();
				}
				catch
				{
					using( Client c = ServiceCore.MakeClient( _formatter ) ) c.CloseProcessStandardInput(Id);
				}
			}
		}
	}
}
