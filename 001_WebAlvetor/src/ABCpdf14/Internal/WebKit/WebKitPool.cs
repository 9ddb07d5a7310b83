using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;

namespace WebAlvetor.ABCpdf14.Internal.WebKit {
	/// <summary>
	/// Maintains a pool of worker processes that are ready to be used.
	/// </summary>
	/// 	
	/// <remarks>
	/// This class is a singleton.
	/// </remarks>
	internal class WebKitPool {
		/// <summary>
		/// With a 200 ms tick, a worker gets about 2 seconds to exit by itself before it is forced
		/// to end.
		/// </summary>
		private const int MAX_TICK_COUNT_BEFORE_KILL_WORKER = 10;
		private const int TICK_INTERVAL = 200;
		private int _maxProcesses;
		private static readonly object _syncLock = new object( );
		public static readonly WebKitPool Instance = new WebKitPool( );
		private Dictionary<WebKitWorker, FireShieldProcess> _currentWorkers = new Dictionary<WebKitWorker, FireShieldProcess>( );
		private bool _isStarted;
		private static string _wkhtmltopdfPath;
		private static string _fireShieldDllPath;
		private WebKitPool( ) {
			_maxProcesses = NSettings.GetPrefInt( "WebKit_MaxProcesses" );
		}

		/// <summary>
		/// Will be true if the process pool has been started. In other word, if it has been initialized and if processes have been spawned.
		/// </summary>
		public bool PoolHasStarted { get { lock ( _syncLock ) return _isStarted; } }

		public static bool StartPool( ) {
			return true;
		}

		/// <summary>
		/// Get or set the maximum processes allowed.
		/// </summary>
		public int MaxProcesses { get { return _maxProcesses; } set { Interlocked.Exchange( ref _maxProcesses, value ); } }

		/// <summary>
		/// Blocks until fewer than <see cref="MaxProcesses"/> workers are registered, then creates and registers a new worker.
		/// </summary>		
		public WebKitWorker GetWorker( NHtmlOptions options, int browserWidth, HtmlManagedOptions managedOptions ) {
			while ( true ) {
				lock ( _syncLock ) {
					// The cap counts registered workers, not live processes, so a worker holds a
					// slot until it is deregistered.
					if ( _currentWorkers.Count < _maxProcesses ) {
						WebKitWorker worker = new WebKitWorker( options, browserWidth, managedOptions );
						_currentWorkers.Add( worker, null );
						_isStarted = true;
						return worker;
					}
				}
				// Sleeps outside the lock so other threads can deregister workers and free a slot
				// meanwhile.
				Thread.Sleep( TICK_INTERVAL );
			}
		}

		public int WorkerCount { get { lock ( _syncLock ) return _currentWorkers == null ? 0 : _currentWorkers.Count; } }

		public void RegisterProcess(WebKitWorker worker)
        {
            lock (_syncLock)
            {
                // Only updates a worker already in the pool; a deregistered worker is not
                // re-added.
                if(_currentWorkers.ContainsKey(worker))
                    _currentWorkers[worker] = worker.Process;
            }
        }

		/// <summary>
		/// Returns true of a worker is successfully removed from the pool.
		/// </summary>
		/// <param name="worker"></param>
		/// <returns></returns>
		public bool Deregister(WebKitWorker worker)
        {
            try
            {
                FireShieldProcess process = null;
                bool removed = false;
                lock(_syncLock)
                {
                    if(_currentWorkers.ContainsKey(worker))
                    {
                        try
                        {
                            process = _currentWorkers[worker];
                            // Removed before terminating so the slot is freed even if termination
                            // waits or fails.
                            _currentWorkers.Remove(worker);
                            removed = true;
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
                if(removed)
                {
                    Terminate(process);
                    return true;
                }
            }
            catch
            {
                // ignored
            }
            return false;
        }

        public static int TerminateWorkers()
        {
            int count = default(int);
            lock (_syncLock)
            {
                // Workers stay in the dictionary, so the count is of processes signalled, not of
                // entries removed.
                foreach (var pair in Instance._currentWorkers)
                {
                    Terminate(pair.Value);
                    count++;
                }
            }
            return count;
        }

        public static void Terminate(FireShieldProcess process)
		{
			if ( process != null ) {
				try {
					if ( process.IsAlive ) {
						int count = 0;
						// Polls until the process exits, forcing termination only after the tick
						// limit is reached.
						while ( process.IsAlive ) {
							if ( count >= MAX_TICK_COUNT_BEFORE_KILL_WORKER ) {
								try {
									process.Terminate( 1 );
									break;
								} catch {
								}
							}
							// If the forced termination throws, polling continues and it is
							// retried on each later tick.
							Thread.Sleep( TICK_INTERVAL );
							count++;
						}
					}
				} catch {
				}
            }
        }

		public static string GetWkHtmlToPdfPath( ) {
			// Several threads can compute the path at once; each gets the same result, and the
			// barrier makes the string visible before the field is published.
			if ( _wkhtmltopdfPath == null ) {
				string protoPath = wkhtmltopdfPath;
				Thread.MemoryBarrier( );
				_wkhtmltopdfPath = protoPath;
			}
			return _wkhtmltopdfPath;
		}

		public static string GetFireShieldDllPath( ) {
			if ( _fireShieldDllPath == null ) {
				string fsPath = Path.Combine( Path.GetDirectoryName( wkhtmltopdfPath ), "" );
				Thread.MemoryBarrier( );
				_fireShieldDllPath = fsPath;
			}
			return _fireShieldDllPath;
		}

		private static string wkhtmltopdfFolderAssyPath {
			get {
				Assembly thisAssembly = Assembly.GetAssembly( typeof( WebKitPool ) );
				Uri locationUri = new Uri( thisAssembly.EscapedCodeBase );
				// Falls back to Location when the code base URI does not map to an existing local
				// file.
				if ( !FileUtils.FileExists( locationUri.LocalPath ) ) {
					return thisAssembly.Location;
				}
				return locationUri.LocalPath;
			}
		}

		private static string wkhtmltopdfPath {
			get {
				string assyPath = wkhtmltopdfFolderAssyPath;

				List<string> searched = new List<string>( );
				string prefPath = sanitizedDirPath( NSettings.GetPrefString( "WebKit_LocationOfWkhtmltopdf" ) );
				string path = findPathForFile( Internal_Constants.WkHtmlToPdfExe, "", assyPath, prefPath, searched );
				if ( path == null ) {
					// The list of searched paths is added to the message only when the setting
					// asks for it.
					string errMsg = NSettings.GetPrefInt( "WebKit_ExtraSearchPathDetailError" ) != 0 ? "\nSearched: " + string.Join( ", ", searched ) + "." : string.Empty;
					throw PDFException.Create( "Unable to find '" + Internal_Constants.WkHtmlToPdfExe + "'." + errMsg );
				} else {
					return path;
				}
			}
		}

		private static string sanitizedDirPath( string dirPath ) {
			if ( string.IsNullOrEmpty( dirPath ) )
				return dirPath;
			return XPath.GetFullPath( dirPath );
		}

		private static string findPathForFile( string filename, string subFolder, string assyPath, string prefPathForDir1, List<string> searched ) {
			string dirPath = null;
			string separatedPath = null;
			StringBuilder sb = null;
			int startPos = 0;
			// Tries each source in turn; the loop ends only by finding the file or running out of
			// PATH entries.
			for ( int cnt = 0; ; cnt++ ) {
				bool sanitize = false;
				switch ( cnt ) {
					case 0:
						//	Search the location given in the settings.
						dirPath = sanitizedDirPath( NSettings.GetPrefString( "WebKit_LocationOfWkHtmlToPdf" ) );
						break;

					case 1:
						//	Then search in the location of the ABCPDF assy.
						dirPath = Path.GetDirectoryName( assyPath );
						break;

					case 2:
						//	Then search extracted [wkhtmltopdf] path.
						dirPath = string.IsNullOrEmpty( prefPathForDir1 ) ? null : prefPathForDir1;
						break;

					case 3:
						//	Then search the current directory.
						dirPath = Environment.CurrentDirectory;
						break;

					case 4:
						//	Then search in the [system32/syswow64] path of the windows installation.
						dirPath = SafePInvoke.SHGetFolderPath( SafePInvoke.CSIDL.SystemX86, IntPtr.Zero, ref sb );
						break;

					case 5:
						//	Then search windows install path.
						dirPath = SafePInvoke.SHGetFolderPath( SafePInvoke.CSIDL.Windows, IntPtr.Zero, ref sb );
						break;

					case 6:
						//	Search back from current app devel directory (e.g. Bin/Debug -> Bin -> Project -> Solution -> Root etc)
						dirPath = null;
						DirectoryInfo baseCur = new DirectoryInfo( AppDomain.CurrentDomain.BaseDirectory );
						while ( baseCur != null ) {
							if ( Directory.Exists( Path.Combine( baseCur.FullName, Internal_Constants.WkHtmlToPdfCurrentFolder ) ) ) {
								string dir = GlobalConst.WKHTMLTOPDF_EXTRACTED_RELPATH;
								dirPath = Path.GetFullPath( Path.Combine( baseCur.FullName, dir ) );
								break;
							} else {
								baseCur = baseCur.Parent;
							}
						}
						break;

					case 7:
						//	Then search <PATH> (slow). Only perform this until it fails to pick up a file.
						dirPath = null;
						separatedPath = SafeUtils.GetEnvironmentVariable( "PATH" );
						if ( separatedPath != null ) {
							startPos = separatedPath.IndexOf( Path.PathSeparator );
							// A PATH with no separator is one directory, and startPos is set to
							// the end so no later entries are read.
							if ( startPos < 0 ) {
								startPos = separatedPath.Length;
								dirPath = separatedPath;
							} else {
								dirPath = separatedPath.Substring( 0, startPos );
								startPos++;
							}
							sanitize = true;
						}
						break;


					default:
						//	NOTE: Next iterations check the current loop counter: i.e. cnt = 8, 9, 10, ...

						//	Then search the remaining <PATH> entries.
						if ( separatedPath == null || startPos >= separatedPath.Length ) {
							return null;
						}
						int endPos = separatedPath.IndexOf( Path.PathSeparator, startPos );
						if ( endPos < 0 ) {
							dirPath = separatedPath.Substring( startPos );
							startPos = separatedPath.Length;
						} else {
							dirPath = separatedPath.Substring( startPos, endPos - startPos );
							startPos = endPos + 1;
						}
						break;
				}

				// Empty entries, such as those from doubled separators in PATH, are skipped rather
				// than checked.
				if ( !string.IsNullOrEmpty( dirPath ) ) {
					if ( sanitize ) {
						dirPath = sanitizedDirPath( dirPath );
					}
					dirPath = Path.Combine( dirPath, subFolder );
					var path = Path.Combine( dirPath, filename );

					if ( searched != null ) {
						searched.Add( path );
					}

					//	Check existence.
					if ( FileUtils.FileExists( path ) ) {
						return path;
					}
				}
			}
		}
	}
}
