/*
 * Starts a worker child process from a template, links it to the parent over a named pipe or
 * redirected standard streams, and tears it down again. On the parent side, Start launches the
 * child and waits for the pipe connection. It then writes a header the child reads back in the
 * same order: the loading strategy, the path of the target's module and the serialized
 * SpawnTarget. On the child side, EnterServer connects, reads that header, installs an assembly
 * resolver and invokes the delegate with the shared streams. ReadStream and WriteStream work only
 * after Start, and HasExited, AcceptPipe and Dispose all poll the same process object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using Path = System.IO.Path;
using System.Runtime.Serialization;
using System.Threading;
using System.Diagnostics;
using WebAlvetor.TaskGarden.EnvironmentSpecific;
using WebAlvetor.TaskGarden.Windows;
using WebAlvetor.ABCpdf14.Internal;
using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.TaskGarden.Core {
	/// <summary>
	/// Owns one child process and its streams; Start must run once before the stream properties are
	/// used, and Dispose ends the child.
	/// </summary>
	internal sealed class RpcWorker : IDisposable {
		/// <summary>
		/// The child invokes this delegate with its loader, formatter and streams; Start serializes
		/// it with BasicFormatter and EnterServerInternal deserializes it, so the target must
		/// survive that round trip.
		/// </summary>
		public delegate void SpawnTarget(AssemblyLoader asmLoader, BasicFormatter formatter, Stream inputStream, Stream outputStream);

		/// <summary>
		/// Static, so every worker in the process shares it; EnterServerInternal creates it only
		/// while it is still null.
		/// </summary>
		static BasicFormatterCache _cache;
		/// <summary>
		/// Stopwatch timestamp of the last real exit poll; it starts at 0, so the first HasExited
		/// call always polls.
		/// </summary>
		long _lastCheck;
		IProcess _process;
		int _pid;
		ITemplate _template;
		bool _started;
		/// <summary>
		/// Once HasExited sets this to true it is never reset, so later calls return true without
		/// touching the process.
		/// </summary>
		bool _exited;
		string _pipeName;
		/// <summary>
		/// Non-null only in pipe mode; its presence decides which streams ReadStream and
		/// WriteStream return and whether Dispose closes standard input.
		/// </summary>
		NamedPipeServerStream _pipeServer;
		SpawnTarget _target;
		InstanceStartInfo _startInfo;
		IJobObject _jobObject;

		/// <summary>
		/// Start reads _target.Method and the fields of info, so both must be set by then, although
		/// only template is checked here.
		/// </summary>
		public RpcWorker(SpawnTarget target, InstanceStartInfo info, ITemplate template) {
			if (template == null) {
				throw new ArgumentNullException("template");
			}
			_target = target;
			_startInfo = info;
			_template = template;
		}

		public static BasicFormatter NewFormatter(BasicFormatterCache cache) {
			return new BasicFormatter(cache, StreamingContextStates.CrossProcess);
		}

		/// <summary>
		/// Adds an allow rule that grants read and write to the world SID, so a child running under
		/// a different account can open the pipe.
		/// </summary>
		public static void SetUpPipeSecurity(PipeSecurity security) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'PipeAccessRule' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			PipeAccessRule pipeAccessRule = new PipeAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null), PipeAccessRights.ReadWrite, System.Security.AccessControl.AccessControlType.Allow);
			security.AddAccessRule(pipeAccessRule);
#pragma warning restore CA1416
		}

		/// <summary>
		/// Without a descriptor, the plain managed constructor is used; with one, the pipe is
		/// created through CreateNamedPipe so the descriptor can be passed, and the raw handle is
		/// then wrapped.
		/// </summary>
		public static NamedPipeServerStream NewNamedPipeServerStream(string pipeName, PipeDirection direction, int maxNumberOfServerInstances, PipeTransmissionMode transmissionMode, PipeOptions options, int inBufferSize, int outBufferSize, PipeSecurity? pipeSecurity) {
			var securityDescriptor = pipeSecurity?.GetSecurityDescriptorBinaryForm();
			if (securityDescriptor == null) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NamedPipeServerStream.NamedPipeServerStream(string, PipeDirection, int, PipeTransmissionMode, PipeOptions, int, int)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				return new NamedPipeServerStream(pipeName, direction, maxNumberOfServerInstances, transmissionMode, options, inBufferSize, outBufferSize);
#pragma warning restore CA1416
			}

			// The native call needs the full pipe path, while the managed fallback above takes the
			// bare name.
			pipeName = @"\\.\pipe\" + pipeName;

			// The low two bits of PipeDirection (In=1, Out=2, InOut=3) give the inbound, outbound
			// or duplex access mode, so InOut becomes duplex.
			var pipeAccess = (SafePInvoke.PipeAccessT)((uint)direction & 3);
			if ((options & PipeOptions.WriteThrough) != 0) {
				pipeAccess |= SafePInvoke.PipeAccessT.WriteThrough;
			}
			if ((options & PipeOptions.Asynchronous) != 0) {
				pipeAccess |= SafePInvoke.PipeAccessT.Overlapped;
			}
			if ((options & PipeOptions.CurrentUserOnly) != 0) {
				pipeAccess |= SafePInvoke.PipeAccessT.NoBuffering;
			}
			// With a single instance, creation fails if a pipe with this name already exists,
			// instead of joining it.
			if (maxNumberOfServerInstances == 1) {
				pipeAccess |= SafePInvoke.PipeAccessT.FirstPipeInstance;
			}
			// -1 is the managed "maximum allowed" value; it becomes 255, the native
			// unlimited-instances value.
			if (maxNumberOfServerInstances == -1) {
				maxNumberOfServerInstances = 255;
			}

			// Message mode sets both the write type and the read mode; anything else stays byte
			// mode.
			var pipeMode = SafePInvoke.PipeModeT.Byte;
			if ((transmissionMode & PipeTransmissionMode.Message) != 0) {
				pipeMode = SafePInvoke.PipeModeT.Message | SafePInvoke.PipeModeT.ReadMessage;
			}

			SafePInvoke.SECURITY_ATTRIBUTES securityAttributes = new();
			var handle = new System.Runtime.InteropServices.GCHandle();
			SafePipeHandle hpipe;
			// The handle starts unallocated, so the finally frees the pin only if Alloc succeeded;
			// the descriptor stays pinned just for the CreateNamedPipe call.
			try {
				handle = System.Runtime.InteropServices.GCHandle.Alloc(securityDescriptor, System.Runtime.InteropServices.GCHandleType.Pinned);
#pragma warning disable CA1416 // This call site is reachable on all platforms. '_SECURITY_ATTRIBUTES.Length' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				securityAttributes.Length = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SafePInvoke.SECURITY_ATTRIBUTES));
				securityAttributes.SecurityDescriptor = handle.AddrOfPinnedObject();
				securityAttributes.InheritHandle = (int)SafePInvoke.BOOL.FALSE;
#pragma warning restore CA1416
				// The native signature takes the output buffer size before the input size, hence
				// the order; a timeout of 0 selects the system default.
				hpipe = SafePInvoke.CreateNamedPipe(pipeName, pipeAccess, pipeMode, (uint)maxNumberOfServerInstances, (uint)outBufferSize, (uint)inBufferSize, 0, ref securityAttributes);
			} finally {
				if (handle.IsAllocated) {
					handle.Free();
				}
			}

			// On failure, the last Win32 error becomes an exception, with
			// InvalidOperationException as the fallback when that conversion yields null.
			if (hpipe == null || hpipe.IsInvalid) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Marshal.GetExceptionForHR(int)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				throw System.Runtime.InteropServices.Marshal.GetExceptionForHR(System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error()) ?? new InvalidOperationException();
#pragma warning restore CA1416
			}

			try {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NamedPipeServerStream.NamedPipeServerStream(PipeDirection, bool, bool, SafePipeHandle)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				// Created as not connected, so the caller still has to wait for a client (see
				// AcceptPipe); if wrapping throws, the raw handle is disposed so it is not left
				// open.
				return new NamedPipeServerStream(direction, (options & PipeOptions.Asynchronous) != 0, isConnected: false, hpipe);
#pragma warning restore CA1416
			} catch {
				hpipe.Dispose();
				throw;
			}
		}

		/// <summary>
		/// In pipe mode the one duplex pipe serves as both the read and the write stream; otherwise
		/// this is the child's stdout.
		/// </summary>
		public Stream ReadStream {
			get {
				if (!_started) {
					throw new InvalidOperationException("Can't be called until process is running");
				}

				if (_pipeServer != null) {
					return _pipeServer;
				}

				// A missing stream after the child has ended is reported as
				// RemoteProcessTerminatedException rather than a null reference.
				if (_process.StandardOutput == null) {
					if (_process.HasExited) {
						throw new RemoteProcessTerminatedException();
					}
					throw new NullReferenceException("StandardOutput");
				}

				return _process.StandardOutput.BaseStream;
			}
		}

		public Stream WriteStream {
			get {
				if (!_started) {
					throw new InvalidOperationException("Can't be called until process is running");
				}

				if (_pipeServer != null) {
					return _pipeServer;
				}

				if (_process.StandardInput == null) {
					if (_process.HasExited) {
						throw new RemoteProcessTerminatedException();
					}
					throw new NullReferenceException("StandardInput");
				}

				return _process.StandardInput.BaseStream;
			}
		}

		/// <summary>
		/// ReadToEnd blocks until the child closes stderr; one trailing line break is stripped, so
		/// "boom\r\n" becomes "boom" and "x\n" becomes "x". A failed read returns null, because
		/// error is still unset.
		/// </summary>
		public string GetErrorSafe() {
			if (!_started || _process.StandardError == null) {
				return null;
			}
			string error = null;
			try {
				error = _process.StandardError.ReadToEnd();
				if (error != null && error.Length > 0 && error[error.Length - 1] == '\n') {
					if (error.Length > 1 && error[error.Length - 2] == '\r') {
						return error.Substring(0, error.Length - 2);
					}
					return error.Substring(0, error.Length - 1);
				}
			} catch { }
			return error;
		}

		/// <summary>
		/// Dereferences _process, so it is only valid between Start and Dispose.
		/// </summary>
		public void CloseErrorStream() {
			if (_process.StandardError != null) {
				_process.StandardError.Close();
			}
		}

		/// <summary>
		/// Child entry point: args[0] is the pipe name or "STDIO". With exactly two arguments,
		/// "CrashTheChild" exits at once with code 1, and "DebugTheChild" breaks into a debugger
		/// and then carries on.
		/// </summary>
		internal static void EnterServer(int loadingStrategy, Func<Dictionary<string, Assembly>> removeAsmResolve, string[] args) {
			if (args.Length == 2) {
				if (args[1] == "CrashTheChild") {
					SafePInvoke.ExitProcess(1);
				} else if (args[1] == "DebugTheChild") {
					Debugger.Break();
				}
			}
			EnterServerInternal((LoadingStrategy)loadingStrategy, removeAsmResolve, args);
		}

		[System.Security.SecuritySafeCritical]
		static void EnterServerInternal(LoadingStrategy loadingStrategy, Func<Dictionary<string, Assembly>> removeAsmResolve, string[] args) {
			var pipeName = args[0];
			// The resolver is hooked to both resolve events before anything is deserialized, so
			// assemblies needed by the delegate's types can be found.
			var loader = new AssemblyResolver(loadingStrategy, removeAsmResolve);
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'AppDomain.CurrentDomain.AssemblyResolve' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			ResolveEventHandler resolver = new(loader.Resolve);
			AppDomain.CurrentDomain.AssemblyResolve += resolver;
			AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += resolver;
#pragma warning restore CA1416
			NamedPipeClientStream? pipe = null;
			Stream? inputStream = null;
			Stream? outputStream = null;
			try {
				// "STDIO" is the marker Start passes when it redirects standard input and output
				// instead of creating a pipe.
				if (pipeName == "STDIO") {
					inputStream = Console.OpenStandardInput();
					outputStream = Console.OpenStandardOutput();
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Ipc.DisableConsoleOutput()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					Ipc.DisableConsoleOutput();
#pragma warning restore CA1416
				} else {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NamedPipeClientStream.NamedPipeClientStream(string, string, PipeDirection)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
#pragma warning restore CA1416
					// Waits up to 15.5 seconds for the parent's server; a timeout throws, the
					// empty catch below swallows it, and the child simply returns.
					pipe.Connect(15500);
					inputStream = pipe;
					outputStream = pipe;
				}

				if (_cache == null) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'BasicFormatterCache.SetNewCache(ref BasicFormatterCache?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					BasicFormatterCache.SetNewCache(ref _cache);
#pragma warning restore CA1416
				}
				var formatter = NewFormatter(_cache);
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'm.SetDeserializationStream(Stream)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				// The reader is bound to the same stream the delegate is deserialized from, so the
				// header fields must be read before Deserialize.
				var reader = formatter.SetDeserializationStream(inputStream);
#pragma warning restore CA1416

				// Reads in exactly the order Start writes: an int strategy, the module path
				// string, the serialized delegate, then the end-of-message marker.
				loader.LoadingStrategy = (LoadingStrategy)reader.ReadInt32();
				var baseDir = reader.ReadString();
				if (!string.IsNullOrEmpty(baseDir) && baseDir != "") {
					// The base directory is the folder of the parent's module path, so
					// "C:\app\Lib.dll" gives "C:\app".
					loader.BaseDir = Path.GetDirectoryName(baseDir);
				}

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'm.Deserialize(Stream)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				var target = (SpawnTarget)formatter.Deserialize(inputStream);
#pragma warning restore CA1416
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'm.EndDeserializedMessage()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				formatter.EndDeserializedMessage();
#pragma warning restore CA1416
				// The target runs on this thread and owns the whole conversation; when it returns,
				// the finally block closes the streams and the process can end.
				target(loader, formatter, inputStream, outputStream);
			} catch { }
			finally {
				// A stream that is the pipe itself is skipped here and disposed once, below.
				if (inputStream != null && inputStream != pipe) {
					inputStream.Close();
				}
				if (outputStream != null && outputStream != pipe) {
					outputStream.Close();
				}
				if (pipe != null) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. '_NamedPipeClientStream.Dispose()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					pipe.Dispose();
#pragma warning restore CA1416
				}
			}
		}

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NamedPipeServerStream.BeginWaitForConnection(AsyncCallback?, object?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
		/// <summary>
		/// Polls the pending connection every 300 ms, so a child that dies before connecting ends
		/// the wait through HasExited instead of blocking for ever.
		/// </summary>
		private void AcceptPipe(NamedPipeServerStream server) {
#pragma warning restore CA1416
			IAsyncResult? res = null;
			try {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NamedPipeServerStream.BeginWaitForConnection(AsyncCallback?, object?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				res = server.BeginWaitForConnection(null, null);
#pragma warning restore CA1416
				while (!res.AsyncWaitHandle.WaitOne(300)) {
					if (HasExited) {
						throw new RemoteProcessTerminatedException();
					}
				}
			} catch {
				// Clearing res keeps the finally block from calling EndWaitForConnection on a
				// server that has just been closed.
				res = null;
				server.Close();
				throw;
			} finally {
				if (res != null) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NamedPipeServerStream.EndWaitForConnection(IAsyncResult)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					// Completes the wait on success; any error raised by the connection itself
					// surfaces here.
					server.EndWaitForConnection(res);
#pragma warning restore CA1416
				}
			}
		}

		public InstanceServerInfo Start(BasicFormatter formatter) {
			string startParams;
			var fileName = Utils.GetAbsolutePath(_template.FileName);
			// A null or empty folder passes through unchanged; anything else becomes an absolute
			// path.
			var deleteFolder = string.IsNullOrEmpty(_startInfo.FolderToDeleteOnExit) ? _startInfo.FolderToDeleteOnExit : Utils.GetAbsolutePath(_startInfo.FolderToDeleteOnExit);

			var startInfo = new ProcessStarter(fileName) {
				UserName = _startInfo.UserName,
				Domain = _startInfo.Domain,
				LoadUserProfile = _startInfo.LoadUserProfile,
				WorkingDir = _startInfo.WorkingDirectory,
			};

			var needsService = ProcessStarter.NeedsService(_startInfo.UserName);
			// A pipe is used when a service start is required or named pipes are configured;
			// otherwise the child's stdin and stdout are redirected.
			if (needsService || _startInfo.Communication == InterProcessCommunication.NamedPipe) {
				// A fresh GUID gives each worker its own pipe name.
				_pipeName = "TG_" + Guid.NewGuid().ToString();
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'PipeSecurity' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				// Access lists on pipes are Windows only; elsewhere the pipe keeps its owner's rights.
				// A child run as this user gets a pipe only this user can open; one run as another
				// user needs the access list.
				var ownUser = !needsService && string.IsNullOrEmpty(_startInfo.UserName);
				var security = OperatingSystem.IsWindows() && !ownUser ? new PipeSecurity() : null;
				if (security != null) {
					SetUpPipeSecurity(security);
				}
#pragma warning restore CA1416
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NamedPipeServerStream.NamedPipeServerStream(string, PipeDirection, int, PipeTransmissionMode, PipeOptions, int, int, PipeSecurity?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				// A single-instance, byte-mode, duplex pipe with default buffer sizes;
				// CurrentUserOnly is added only for the own-user case.
				_pipeServer = NewNamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, ownUser ? PipeOptions.Asynchronous | PipeOptions.CurrentUserOnly : PipeOptions.Asynchronous, 0, 0, security);
#pragma warning restore CA1416
				// The pipe name becomes args[0] in the child, which EnterServerInternal connects
				// to.
				startParams = _pipeName;
			} else {
				startInfo.RedirectStandardInput = true;
				startInfo.RedirectStandardOutput = true;
				startParams = "STDIO";
			}
			// Stderr is redirected in both modes, so GetErrorSafe can read it.
			startInfo.RedirectStandardError = true;

			if (_startInfo.CrashOnStart) {
				startParams += " CrashTheChild";
			} else if (_startInfo.AttachDebugger) {
				startParams += " DebugTheChild";
			}

			var tempArgs = _template.Arguments;
			// Template arguments come first, then the start parameters, so "-v" with "STDIO
			// DebugTheChild" gives "-v STDIO DebugTheChild".
			startInfo.Args = string.IsNullOrEmpty(tempArgs) ? startParams : tempArgs + " " + startParams;

			if (!string.IsNullOrEmpty(startInfo.UserName)) {
				try {
					// An identity that cannot be mapped is ignored; other failures are rethrown
					// only when no service start is involved.
					Utils.GrantReadAndExecute(startInfo.FileName, startInfo.UserName);
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'IdentityNotMappedException' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				} catch (System.Security.Principal.IdentityNotMappedException) {
#pragma warning restore CA1416
				} catch {
					if (!needsService) {
						throw;
					}
				}
			}

			try {
				// A caller's SecurePassword is used as is; a plain password is copied character by
				// character into a new SecureString.
				if (_startInfo.SecurePassword != null) {
					startInfo.Password = _startInfo.SecurePassword;
				} else if (_startInfo.Password != null) {
					startInfo.Password = new System.Security.SecureString();
					for (var ixChar = 0; ixChar < _startInfo.Password.Length; ixChar++) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. '_SecureString.AppendChar(char)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
						startInfo.Password.AppendChar(_startInfo.Password[ixChar]);
#pragma warning restore CA1416
					}
				}
#pragma warning disable CA1416 // This call site is reachable on all platforms. '_ProcessStartInfo.Password' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				_process = startInfo.Start(formatter, needsService);
#pragma warning restore CA1416
			} finally {
				// Only a SecureString built here is disposed; the caller's SecurePassword is left
				// untouched.
				if (startInfo.Password != null && startInfo.Password != _startInfo.SecurePassword) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. '_SecureString.Dispose()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					startInfo.Password.Dispose();
#pragma warning restore CA1416
				}
			}

			// Any failure while adding the child to a job object is ignored, and the child runs
			// without one.
			if (_startInfo.KillOnParentExit) {
				try {
					IntPtr hProcess = _process.Handle;
					_jobObject = EnvironmentInfo.CreateJobObject();
					_jobObject.AddProcess(hProcess);
				} catch { }
			}
			_pid = _process.Id;

			// The connection must exist before the header below is written; AcceptPipe throws if
			// the child ends first.
			if (_pipeServer != null) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NamedPipeServerStream.BeginWaitForConnection(AsyncCallback?, object?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				AcceptPipe(_pipeServer);
#pragma warning restore CA1416
			}
			// Set only after the connection succeeds, so the stream properties cannot be used on a
			// half-started worker.
			_started = true;

			var writeStream = WriteStream;
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'm.SetSerializationStream(Stream)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			var writer = formatter.SetSerializationStream(writeStream);
#pragma warning restore CA1416
			// This header must match what EnterServerInternal reads, field for field and in the
			// same order.
			writer.Write((int)LoadingStrategy);
			writer.Write(_target.Method.Module.FullyQualifiedName);
			formatter.Serialize(writeStream, _target);
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'm.EndSerializedMessage()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			formatter.EndSerializedMessage();
#pragma warning restore CA1416

			var serverInfo = new InstanceServerInfo();
			if (_template.DeleteFileOnExit) {
				serverInfo.FileToDelete = fileName;
			}
			serverInfo.FolderToDelete = deleteFolder;
			// DeleteMethod is None whenever there is no folder, whatever the start info asks for.
			serverInfo.DeleteMethod = deleteFolder == null ? TerminationDeleteMethod.None : _startInfo.MethodForDeleteOnExit;
			serverInfo.DebugMode = _startInfo.DebugMode;

			return serverInfo;
		}

		public InstanceStartInfo StartInfo => _startInfo;

		/// <summary>
		/// Only a Template carries a loading strategy; any other ITemplate falls back to LoadFrom.
		/// </summary>
		public LoadingStrategy LoadingStrategy {
			get {
				var template = _template as Template;
				if (template != null) {
					return template.LoadingStrategy;
				}
				return WebAlvetor.TaskGarden.LoadingStrategy.LoadFrom;
			}
		}

		/// <summary>
		/// Stopwatch ticks in one tenth of a second, so real polls happen at most ten times a
		/// second.
		/// </summary>
		private static long ExitCheckFrequencey => Stopwatch.Frequency / 10;

		/// <summary>
		/// Between polls this returns the cached value. Access-denied exceptions, and a Win32 error
		/// with the one code checked below, leave _exited unchanged; any other exception counts as
		/// the process having exited.
		/// </summary>
		public bool HasExited {
			get {
				if (!_exited) {
					var time = Stopwatch.GetTimestamp();
					if ((time - _lastCheck) > ExitCheckFrequencey) {
						try {
							// The lock serializes polls from AcceptPipe's loop and from other
							// callers on the same process object.
							lock (_process) {
								_exited = _process.HasExited;
							}
						} catch (Exception ex) {
							if (!(ex is UnauthorizedAccessException) && !(ex.InnerException is UnauthorizedAccessException)) {
								var win32Ex = ex as System.ComponentModel.Win32Exception ?? ex.InnerException as System.ComponentModel.Win32Exception;
								if (win32Ex == null || win32Ex.ErrorCode != -2147467259) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Process.HasExited' is unsupported on: 'ios', 'maccatalyst', 'tvos'
									_exited = true;
#pragma warning restore CA1416
								}
							}
						}
						_lastCheck = time;
					}
				}
				return _exited;
			}
		}

		~RpcWorker() {
			Dispose(false);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the pipe first. It then waits up to ten polls of 200 ms (about 2 seconds) for
		/// the child to exit before killing it. After a kill, it removes the temporary folder, or
		/// else the template file. The job object is released only on an explicit Dispose, not from
		/// the finalizer.
		/// </summary>
		private void Dispose(bool disposing) {
			if (_pipeServer != null) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. '_NamedPipeServerStream.Dispose()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				_pipeServer.Dispose();
#pragma warning restore CA1416
			}
			if (_process != null) {
				if (_pipeServer == null && !_process.HasExited) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. '_Process.HasExited' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					// In stdio mode, closing stdin gives the child end-of-input, which lets it
					// finish before the wait below.
					try { _process.StandardInput.Close(); } catch { }
#pragma warning restore CA1416
				}
				bool killed = false;
				try {
					// Iterations 0 to 9 each check and sleep for 200 ms; at it == 10 the process
					// is killed, roughly 2 seconds after the first check.
					for (int it = 0; true; ++it) {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Process.HasExited' is unsupported on: 'ios', 'maccatalyst', 'tvos'
						if (_process.HasExited) {
							break;
						}
						if (it >= 10) {
							_process.Kill();
							killed = true;
							break;
						}
						Thread.Sleep(200);
#pragma warning restore CA1416
					}
				} catch { /* Perfectly possible to throw if the process has already died */ }
#pragma warning disable CA1416 // This call site is reachable on all platforms. '_Process.Close()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				_process.Close();
				_process.Dispose();
				// Clearing the field makes a second Dispose skip the whole process block.
				_process = null;
#pragma warning restore CA1416
				// When the child exited on its own, this method deletes nothing;
				// InstanceServerInfo holds the paths for that case.
				if (killed) {
					if (_startInfo.FolderToDeleteOnExit != null) {
						try { Directory.Delete(_startInfo.FolderToDeleteOnExit, true); } catch { }
					} else if (_template.DeleteFileOnExit) {
						var fileName = Utils.GetAbsolutePath(_template.FileName);
						try { File.Delete(fileName); } catch { }
					}
				}
			}

			if (disposing && _jobObject != null) {
				_jobObject.Dispose();
			}
		}
	}
}
