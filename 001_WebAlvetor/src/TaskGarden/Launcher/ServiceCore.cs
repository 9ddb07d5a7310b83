using System;
using WebAlvetor.TaskGarden.Core;
using System.Threading;
using System.Diagnostics;

namespace WebAlvetor.TaskGarden.Launcher
{
	/// <summary>
	/// The management layer for the client-server interaction.  The ServiceCore creates the cache
	/// for BasicFormatters used to talk to the server, and a Server object to respond.
	/// </summary>
	public sealed class ServiceCore : IDisposable
	{
        static BasicFormatterCache _cache;

		Server _server;
		Thread _serverThread;

		public ServiceCore()
		{
		}


		#region Users API
        /// <summary>
        /// Used for both the pipe name and the pulse event name; changing it cuts off clients that
        /// still use the old name.
        /// </summary>
        private static string sServerName = "TaskGardenServer";   //DO NOT CHANGE THIS STRING
		/// <summary>
		/// The name of the pipe shared by the server and its clients.  Clients and the server
		/// must use the same name to reach each other.
		/// </summary>
        public static string ServerName
        {
            get { return sServerName; }
            set { sServerName = value; }
        }

		/// <summary>
		/// A straight count of how many times since the last reset a pipe connection to the
		/// Server has been created.  Each process that is launched through the Launcher's 
		/// LaunchAsUser interface creates/and connects to the server once per process creation
		/// request, all other communication occurs through the spawned Process returned.
		/// </summary>
        private static int sClientMakeCount = 0;
        public static int ClientMakeCount
        {
            get { return sClientMakeCount; }
            set { sClientMakeCount = value; }
        }
		#endregion
		#region Implementation

		internal static Client MakeClient( BasicFormatter formatter )
        {
            // Interlocked because clients may be made from several threads at once.
            Interlocked.Increment( ref sClientMakeCount );
			return new Client( sServerName, formatter );
        }

		internal static Server MakeServer()
		{
			// The cache is made on first use and shared by every server this process creates.
			if( _cache == null ) BasicFormatterCache.SetNewCache( ref _cache );

			return new Server( sServerName, _cache.NewFormatter() );
		}

		public static bool IsRunning
		{
			get
			{
				return Server.Exists( sServerName );
			}
		}

		public void Start()
		{
			_server = MakeServer();
			// ServerMain blocks on the pulse, so it runs on its own thread.
			_serverThread = new Thread( new ThreadStart( _server.ServerMain ) );
			_serverThread.Start();
		}

		public void Stop()
		{
			// Stop wakes the server loop; Join waits for it to leave before the pipe and pulse are
			// disposed.
			_server.Stop();
			_serverThread.Join();
			if( _server != null ) _server.Dispose();
		}

		public void Dispose()
		{
			if( _server != null ) _server.Dispose();
		}
		#endregion
	}
}
