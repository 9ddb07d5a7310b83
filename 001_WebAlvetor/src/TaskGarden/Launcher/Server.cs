/*
 * Runs the launcher side of the pipe protocol as a single loop. ServerMain creates a window
 * station and desktop and makes them current. It then creates a globally named auto-reset pulse
 * event that any account may set, and serves one request per pulse: accept a connection, read a
 * LaunchInfo or ProcessOperatonInfo, reply with an RpcResponse, and disconnect. Launched process
 * ids are kept in _launched, and process operations on any other id are refused. Stop clears
 * _running and sets the pulse so the loop wakes and returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.IO.Pipes;
using System.Diagnostics;
using System.Security;
using System.Security.Cryptography;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Windows;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.TaskGarden.Launcher
{
	internal sealed class Server : IDisposable
	{
		bool _running;
		NamedPipeServerStream _server;
		EventWaitHandle _pulse;
		string _name;
		BasicFormatter _formatter;
		/// <summary>
		/// A pid is added when a launch returns an int and removed once a query reports that it has
		/// exited.
		/// </summary>
		readonly HashSet<int> _launched = new HashSet<int>();

		/// <summary>
		/// Combined with WindowStationName into FullDesktopName, which is passed to
		/// CreateProcessWithLogon as the desktop for launched processes.
		/// </summary>
		const string DesktopName = "Default";

		public Server( string name, BasicFormatter formatter )
		{
			_name = name;
			_formatter = formatter;
			
			var s = new PipeSecurity();
			RpcWorker.SetUpPipeSecurity( s );

			// One pipe instance means clients are served one at a time.
			_server = RpcWorker.NewNamedPipeServerStream( name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.None, 0, 0, s );
		}


		private static string WindowStationName
		{
			get
			{
				return "TaskGardenWindowStation";	//DO NOT CHANGE THIS STRING
			}
		}

		private static string FullDesktopName
		{
			get
			{
				return WindowStationName + @"\" + DesktopName;
			}
		}

		/// <summary>
		/// Only WaitHandleCannotBeOpenedException maps to false; any other exception from opening
		/// the event propagates to the caller.
		/// </summary>
		public static bool Exists( string name )
		{
			try
			{
				using( GetPulseForServer( name ) ) { }
			}
			catch( WaitHandleCannotBeOpenedException )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// For the name "TaskGardenServer" this gives
		/// "Global\TaskGardenServerTaskGardenServerPulse"; Client and Server derive the same name
		/// from the same pipe name.
		/// </summary>
		private static string GetPulseName( string name )
		{
			return "Global\\TaskGardenServer" + name + "Pulse";	//DO NOT CHANGE THIS STRING
		}

		[SecuritySafeCritical]
		public static EventWaitHandle GetPulseForServer( string name )
		{
			return EventWaitHandle.OpenExisting( GetPulseName( name ) );
		}

		/// <summary>
		/// Without security it uses the managed constructor. Otherwise it pins the descriptor
		/// bytes, calls CreateEvent through SafePInvoke, and swaps the native handle into an
		/// EventWaitHandle.
		/// </summary>
		[SecuritySafeCritical]
		private static EventWaitHandle NewEventWaitHandle( bool initialState, EventResetMode mode, string name, out bool createdNew, EventWaitHandleSecurity eventSecurity )
		{
			byte[] securityDescriptor = eventSecurity?.GetSecurityDescriptorBinaryForm();

			if( securityDescriptor == null ) return new EventWaitHandle( initialState, mode, name, out createdNew );

			// A placeholder handle is created and closed so that its SafeWaitHandle can be
			// replaced with the native result at the end.
			EventWaitHandle e = new EventWaitHandle( false, EventResetMode.ManualReset );
			e.SafeWaitHandle.Close();

			SafePInvoke.SECURITY_ATTRIBUTES securityAttributes = new SafePInvoke.SECURITY_ATTRIBUTES();
			GCHandle gCHandle = new GCHandle();

			SafeWaitHandle result;
			try
			{
				// The descriptor is pinned so its address stays valid during the native call; the
				// finally block frees it whether or not CreateEvent succeeds.
				gCHandle = System.Runtime.InteropServices.GCHandle.Alloc( securityDescriptor, GCHandleType.Pinned );
				securityAttributes.Length = Marshal.SizeOf( typeof( SafePInvoke.SECURITY_ATTRIBUTES ) );
				securityAttributes.SecurityDescriptor = gCHandle.AddrOfPinnedObject();
				securityAttributes.InheritHandle = 0;
				result = SafePInvoke.CreateEvent( ref securityAttributes, mode == EventResetMode.ManualReset, initialState, name );
				
			}
			finally
			{
				if( gCHandle.IsAllocated )
				{
					gCHandle.Free();
				}
			}

			if( result == null || result.IsInvalid )
			{
				Exception exceptionForHR = System.Runtime.InteropServices.Marshal.GetExceptionForHR( System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error() );
				// Falls back to InvalidOperationException when the last Win32 error maps to no
				// exception.
				throw( exceptionForHR ?? new InvalidOperationException( "Could not create named event." ) );
			}

			// ServerMain relies on createdNew to reject a second server using the same name.
			createdNew = (System.Runtime.InteropServices.Marshal.GetLastWin32Error() != 183);
			e.SafeWaitHandle = result;
			return e;
		}

		[SecuritySafeCritical]
		public void ServerMain()
		{
			// _running also serves as the stop flag that Stop clears.
			if( _running ) throw new InvalidOperationException( "Server is already running" );
			_running = true;

			SafeWindowStationHandle stationHandle = WindowStation.CreateWindowStation( WindowStationName );	//http://msdn.microsoft.com/en-us/library/ms687090.aspx
			if( stationHandle.IsInvalid )
			{
				throw new CoreException( "error making window station", new System.ComponentModel.Win32Exception() );
			}

			using( new ScopedSetProcessWindowStation( stationHandle ) )
			{
				SafeWindowDesktopHandle desktopHandle = WindowStation.CreateDesktop( DesktopName );
				if( desktopHandle.IsInvalid )
				{
					throw new CoreException( "error making desktop", new System.ComponentModel.Win32Exception() );
				}
				using( new ScopedSetThreadDesktop( desktopHandle ) )
				{
					EventWaitHandleSecurity security = new System.Security.AccessControl.EventWaitHandleSecurity();
					// Modify access for the world SID lets clients running under other accounts
					// set the pulse.
					security.AddAccessRule( new EventWaitHandleAccessRule( new System.Security.Principal.SecurityIdentifier( System.Security.Principal.WellKnownSidType.WorldSid, null ), EventWaitHandleRights.Modify, System.Security.AccessControl.AccessControlType.Allow ) );

					bool createdNew;
					// Because the event is auto-reset, each Set releases exactly one WaitOne,
					// giving one loop pass per client request.
					_pulse = NewEventWaitHandle( false, EventResetMode.AutoReset, GetPulseName( _name ), out createdNew, security );

					if( !createdNew ) throw new CoreException( string.Format( CultureInfo.InvariantCulture, "Failed to create a pulse {0} possibly already running", _name ) );

					// Declared outside the try block so the finally block can dispose a pending
					// password or process if the loop exits through an exception.
					LaunchInfo li = null;
					Process proc = null;

					try
					{
						while( true )
						{
							_pulse.WaitOne();

							// Stop clears _running before setting the pulse, so the woken loop
							// returns here and runs the finally block.
							if( !_running ) return;

							// The response starts as Failed and only the handled branches raise it
							// to Success. An unknown operation value therefore gets Failed with no
							// exception.
							RpcResponse response = new RpcResponse( RpcStatus.Failed );

							object obj;
							try
							{
								_server.WaitForConnection();
								obj = _formatter.Deserialize( _server );
								_formatter.DeserializationHasSucceeded();
								_formatter.EndDeserializedMessage();
							}
							catch( Exception )
							{
								// A failed read sends no response; the client is dropped and the
								// loop waits for the next pulse.
								DisconnectClient();
								continue;
							}

							if( (li = obj as LaunchInfo) != null )
							{
								try
								{
									object launched = ProcessCreator.CreateProcessWithLogon( li.UserName, li.Domain, li.Password, li.LoadUserProfile, FullDesktopName, li.FileName, li.Args, li.WorkingDir );
									response.ReturnValue = launched;
									response.Status = RpcStatus.Success;
									if( launched is int ) _launched.Add( (int)launched );
								}
								catch( Exception ex )
								{
									response.Exception = ex;
								}
								if( li.Password != null )
								{
									li.Password.Dispose();
								}

								// Cleared so the finally block does not dispose the same password
								// again.
								li = null;
							}
							else if( obj is ProcessOperatonInfo )
							{
								ProcessOperatonInfo poi = (ProcessOperatonInfo)obj;
								try
								{
									// Ids not recorded at launch are rejected, so clients can only
									// act on processes this server started.
									if( !_launched.Contains( poi.ProcessId ) )
										throw new InvalidOperationException( "Process was not started by this server." );

									switch( poi.Operaton )
									{
										case ProcessOperaton.GetProcessExited:
											proc = Process.GetProcessById( poi.ProcessId );

											bool exited = proc.HasExited;
											// Once a pid is removed, a later query throws at the
											// check above and the catch block reports true. For
											// example, a second HasExited on a finished pid still
											// returns exited.
											if( exited ) _launched.Remove( poi.ProcessId );
											response.ReturnValue = exited;
											response.Status = RpcStatus.Success;
											break;
										case ProcessOperaton.KillProcess:
											proc = Process.GetProcessById( poi.ProcessId );

											proc.Kill();
											response.Status = RpcStatus.Success;
											break;
										case ProcessOperaton.CloseProcessStandardInput:
											proc = Process.GetProcessById( poi.ProcessId );

											proc.StandardInput.Close();
											response.Status = RpcStatus.Success;
											break;
									}
								}
								catch( Exception ex )
								{
									// Any failure during an exit query, such as GetProcessById
									// finding no process, is reported as exited = true instead of
									// as an error.
									if( poi.Operaton == ProcessOperaton.GetProcessExited )
									{
										response.ReturnValue = true;
										response.Status = RpcStatus.Success;
									}
									else
									{
										response.Exception = ex;
									}
								}
								if( proc != null )
								{
									proc.Close();
									proc.Dispose();
									proc = null;
								}
							}

							try
							{
								_formatter.Serialize( _server, response );
								_formatter.EndSerializedMessage();
							}
							catch( Exception )
							{
								DisconnectClient();
								continue;
							}

							// Disconnecting frees the single pipe instance for the next client.
							if( _server.IsConnected ) _server.Disconnect();
						}
					}
					finally
					{
						if( li != null && li.Password != null ) li.Password.Dispose();

						if( proc != null )
						{
							proc.Close();
							proc.Dispose();
						}
					}
				}
			}
		}

		public void Stop()
		{
			_running = false;
			_pulse.Set();
		}

		/// <summary>
		/// Errors are swallowed because the connection is already being abandoned.
		/// </summary>
		private void DisconnectClient()
		{
			try
			{
				_server.Disconnect();
			}
			catch( Exception )
			{
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			if( _server != null ) _server.Dispose();
			if( _pulse != null ) _pulse.Close();
		}

		#endregion
	}
}
