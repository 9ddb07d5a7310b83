using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Represents a Python runtime holding the Python global interpreter lock (GIL).
	/// </summary>
	/// <remarks>
	/// <para>The global interpreter lock is released on disposal.</para>
	/// </remarks>
	public sealed class PythonRuntime : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Py.GILState _gil;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PythonEnvironment _pythonEnv;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PythonCore.RuntimeOverride _nullPythonCallbacks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PythonCore.TextSink _stdOutSink, _stdErrSink;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PythonCore _pythonCore;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _flags;

		/// <summary>
		/// Takes over the GIL state passed in; Dispose releases it.
		/// </summary>
		internal PythonRuntime(PythonEnvironment env, Py.GILState gil)
		{
			_gil = gil;
			_pythonEnv = env;
		}

		/// <summary>
		/// Releases all unmanaged resources used by this object and, if specified,
		/// releases any owned managed objects, such as events handlers and other
		/// external resource references.
		/// </summary>
		public void Dispose()
		{
			// Bit 2 means the original core sinks were saved by AutoInitializeRuntime; the sinks
			// are put back only when bit 1 is clear as well.
			if ((_flags & 3) == 2)
			{
				// Only streams this runtime redirected are restored; a null sink means that stream
				// was never replaced.
				if (_nullPythonCallbacks.StdOutSink != null)
					_pythonCore.SetStdOut(_nullPythonCallbacks.StdOutSink, _stdOutSink);

				if (_nullPythonCallbacks.StdErrSink != null)
					_pythonCore.SetStdErr(_nullPythonCallbacks.StdErrSink, _stdErrSink);
			}

			// The GIL is released only once the sinks are restored, so no other thread runs Python
			// code while they change.
			_gil?.Dispose();

			// Clearing bit 2 stops a second Dispose from restoring the saved sinks again.
			_flags &= ~2;

			// The sinks are marked disposed as well as dropped, since the core may still hold a
			// reference to them.
			if (_nullPythonCallbacks.StdOutSink != null)
			{
				_nullPythonCallbacks.StdOutSink.IsDisposed = true;
				_nullPythonCallbacks.StdOutSink = null;
			}

			if (_nullPythonCallbacks.StdErrSink != null)
			{
				_nullPythonCallbacks.StdErrSink.IsDisposed = true;
				_nullPythonCallbacks.StdErrSink = null;
			}

			_stdOutSink = null;
			_stdErrSink = null;
		}

		/// <summary>
		/// Throws if the runtime was created without a GIL state.
		/// </summary>
		internal PythonCore Core => _gil.Core;

		/// <summary>
		/// Gets the PythonEnvironment instance which was used to create this instance.
		/// </summary>
		public PythonEnvironment Env => _pythonEnv;

		/// <summary>
		/// Gets or sets host console STDOUT callback used by STDOUT python redirection.
		/// </summary>
		public Action<string> StdOutCallback
		{
			// These redirection properties only store values; they take effect when
			// AutoInitializeRuntime builds the text sinks from them.
			get => _nullPythonCallbacks.StdOutCallback;
			set => _nullPythonCallbacks.StdOutCallback = value;
		}

		/// <summary>
		/// Gets or sets host console STDERR callback used by STDERR python redirection.
		/// </summary>
		public Action<string> StdErrCallback
		{
			get => _nullPythonCallbacks.StdErrCallback;
			set => _nullPythonCallbacks.StdErrCallback = value;
		}

		/// <summary>
		/// Gets or sets host STDOUT redirection StringBuilder used by STDOUT python redirection.
		/// </summary>
		public StringBuilder StdOut
		{
			get => _nullPythonCallbacks.StdOut;
			set => _nullPythonCallbacks.StdOut = value;
		}

		/// <summary>
		/// Gets or sets host STDERR redirection StringBuilder used by STDERR python redirection.
		/// </summary>
		public StringBuilder StdErr
		{
			get => _nullPythonCallbacks.StdErr;
			set => _nullPythonCallbacks.StdErr = value;
		}

		/// <summary>
		/// Gets or sets host STDOUT redirection TextWriter used by STDOUT python redirection.
		/// </summary>
		public TextWriter StdOutWriter
		{
			get => _nullPythonCallbacks.StdOutWriter;
			set => _nullPythonCallbacks.StdOutWriter = value;
		}

		/// <summary>
		/// Gets or sets host STDERR redirection TextWriter used by STDERR python redirection.
		/// </summary>
		public TextWriter StdErrWriter
		{
			get => _nullPythonCallbacks.StdErrWriter;
			set => _nullPythonCallbacks.StdErrWriter = value;
		}

		/// <summary>
		/// Creates a PythonScope with specified name.
		/// </summary>
		/// <exception cref="ObjectDisposedException"></exception>
		public PythonScope CreateScope(string name = null)
		{
			// Once the GIL is released no new scope can be created through this runtime.
			if (_gil.IsDisposed)
				throw new ObjectDisposedException(Mi_0.Msg(1512674377));

			// A null name creates an unnamed scope instead of passing null on.
			return new PythonScope(this, name == null ? Py.CreateScope() : Py.CreateScope(name));
		}

		/// <summary>
		/// Setups up Python environment using automatic Python detection.
		/// </summary>
		/// <param name="venvPath">Specifies an initialization path to a Windows Python virtual environment.</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ObjectDisposedException"></exception>
		/// <returns>
		/// Returns <i>true</i> if automatic initialization values where used.
		/// Returns <i>false</i> if the runtime had already been initialized by other means
		/// when this method was run.
		/// </returns>
		public bool AutoInitializeRuntime(PythonScope scope, string venvPath = null)
		{
			if (scope == null)
				throw new ArgumentNullException(Mi_0.Msg(1512674397));

			// The scope must come from the same environment, since its module receives the
			// initialization code.
			if (scope.Runtime.Env != _pythonEnv)
				throw new ArgumentException(Mi_0.Msg(1512674344), Mi_0.Msg(1512674332));

			if (_gil.IsDisposed)
				throw new ObjectDisposedException(Mi_0.Msg(1512674377));

			var initialized = _pythonEnv.RuntimeIsInitializedInternal;

			// A runtime the user initialized explicitly is left alone; only a fresh or previously
			// auto-initialized runtime is changed here.
			if (initialized != RuntimeInitializationState.Uninitialized &&
				initialized != RuntimeInitializationState.AutoInitialized)
				return false;

			// Sinks are built only for the outputs the host configured through the properties
			// above; unconfigured ones stay null.
			_nullPythonCallbacks.GetTextSink(out var language_stdOutSink, out var language_stdErrSink);

			_pythonCore = scope.Runtime.Core;

			// Initialization code runs only when there is output to redirect or a virtual
			// environment path to apply; otherwise only the state and sinks below change.
			if (language_stdOutSink != null ||
				language_stdErrSink != null ||
				PythonCore.RuntimeOptions.HasVEnvPath((PythonCore.RuntimeInitializationState)initialized, venvPath))
			{
				var options = new PythonCore.RuntimeOptions
				{
					VEnvPath = venvPath,
					StdOutCallback = (language_stdOutSink == null) ? null : _pythonCore.GetStdOutCallback(),
					StdErrCallback = (language_stdErrSink == null) ? null : _pythonCore.GetStdErrCallback(),
				};

				// Name resolution failures are returned, not thrown, so they are rethrown here
				// before any code runs.
				var ex = options.ResolveNames((PythonCore.RuntimeInitializationState)initialized, false);

				if (ex != null)
					throw ex;

				// Initialize the runtime.
				//
				if (options.InitializeRuntime(scope.Module))
					options.Options.PostInitialization(scope.Module, false, options.Options);
			}

			// The state is marked auto-initialized even when no code ran, so a later call takes
			// the same path again.
			PythonCore.RuntimeIsInitialized = PythonCore.RuntimeInitializationState.AutoInitialized;

			// The core's original sinks are saved only once, so repeat calls cannot overwrite them
			// with this runtime's own sinks and Dispose can restore the real originals.
			if ((_flags & 2) == 0)
			{
				_stdOutSink = _pythonCore.StdOutSink;
				_stdErrSink = _pythonCore.StdErrSink;
				_flags |= 2;
			}

			// Each stream is redirected independently; a null sink leaves that stream's current
			// target in place.
			if (language_stdOutSink != null)
				_pythonCore.StdOutSink = _nullPythonCallbacks.StdOutSink = language_stdOutSink;

			if (language_stdErrSink != null)
				_pythonCore.StdErrSink = _nullPythonCallbacks.StdErrSink = language_stdErrSink;

			return true;
		}
	}
}
