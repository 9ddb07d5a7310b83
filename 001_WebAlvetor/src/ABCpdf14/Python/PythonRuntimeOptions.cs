using System;
using System.Diagnostics;
using System.Text;
using System.Security;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// PythonRuntime initialization options.
	/// </summary>
	public sealed class PythonRuntimeOptions : ICloneable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _vEnvPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<string> _stdOutCallback, _stdErrCallback;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PythonCore.RuntimeNameOptions _options;

		/// <summary>
		/// Initializes a new instance of the PythonRuntimeOptions class.
		/// </summary> 
		public PythonRuntimeOptions() { }

		/// <summary>
		/// Gets or sets an initialization path to a Windows Python virtual environment.
		/// </summary>
		public string VEnvPath
		{
			get => _vEnvPath;
			set => _vEnvPath = value;
		}

		/// <summary>
		/// Gets or sets callbacks for host STDXXX connections used by STDXXX python redirection.
		/// </summary>
		public Action<string> StdOutCallback
		{
			get => _stdOutCallback;
			set => _stdOutCallback = value;
		}

		/// <summary>
		/// Gets or sets callbacks for host STDXXX connections used by STDXXX python redirection.
		/// </summary>
		public Action<string> StdErrCallback
		{
			get => _stdErrCallback;
			set => _stdErrCallback = value;
		}

		/// <summary>
		/// Gets or sets the variable name under which the value of <b>VEnvPath</b> can be found.
		/// </summary>
		public string VarVEnvPath
		{
			get => _options.VarVEnvPath;
			set => _options.VarVEnvPath = value;
		}

		/// <summary>
		/// Gets or sets the variable name under which the value of the callback for STDOUT can be found.
		/// </summary>
		/// <remarks>
		/// <para>If property <i>StdOutCallback</i> is not set then this property is not used.</para>
		/// </remarks>
		public string VarStdOutCallback
		{
			get => _options.VarStdOutCallback;
			set => _options.VarStdOutCallback = value;
		}

		/// <summary>
		/// Gets or sets the variable name under which the value of the callback for STDERR can be found.
		/// </summary>
		/// <remarks>
		/// <para>If property <i>StdErrCallback</i> is not set then this property is not used.</para>
		/// </remarks>
		public string VarStdErrCallback
		{
			get => _options.VarStdErrCallback;
			set => _options.VarStdErrCallback = value;
		}

		/// <summary>
		/// Gets or sets the Python class name for console objects.
		/// </summary>
		public string ConsoleClassName
		{
			get => _options.ConsoleClassName;
			set => _options.ConsoleClassName = value;
		}

		#region ICloneable Members

		/// <summary>
		/// Performs a shallow clone of this instance.
		/// </summary>
		public PythonRuntimeOptions Clone() => (PythonRuntimeOptions)MemberwiseClone();

		object ICloneable.Clone() => MemberwiseClone();

		#endregion

		/// <summary>
		/// Returns an error message or null; identifiers are checked only for the features that are
		/// in use.
		/// </summary>
		private string ValidateOptions()
		{
			// Validate
			//
			if (_stdOutCallback != null ||
				_stdErrCallback != null)
			{
				// Each callback needs a valid variable name only when that callback is set.
				if (_stdOutCallback != null && !PythonCore.IdentifierIsOK(_options.VarStdOutCallback, false))
					return Mi_0.Msg(1512572019);
				if (_stdErrCallback != null && !PythonCore.IdentifierIsOK(_options.VarStdErrCallback, false))
					return Mi_0.Msg(1512571995);
				// The console class is needed whenever either stream is redirected.
				if (!PythonCore.IdentifierIsOK(_options.ConsoleClassName, false))
					return Mi_0.Msg(1512674795);
			}
			// A virtual environment path needs a valid variable name to hold it; a null or empty
			// path skips the check.
			if (!String.IsNullOrEmpty(_vEnvPath) &&
				!PythonCore.IdentifierIsOK(_options.VarVEnvPath, false))
				return Mi_0.Msg(1512571939);

			return null;
		}

		/// <summary>
		/// Gets the initialization code for this instance of options.
		/// </summary>
		/// <exception cref="ArgumentException"></exception>
		/// <returns>
		/// If parameter <i>code</i> is <i>null</i> then the return value is the Python initialization code for this instance of options.
		/// If parameter <i>code</i> is not <i>null</i> then the method returns <i>null</i> and appends
		/// the Python initialization code for this instance of options to <i>code</i>.
		/// </returns>
		public string GetInitializationCode(PythonEnvironment env, bool updateNames = false, bool alwaysUseProvidedNames = false, StringBuilder code = null)
		{
			var msg = ValidateOptions();

			if (msg != null)
				throw new ArgumentException(Mi_0.Msg(1512674802), msg);

			var options = new PythonCore.RuntimeOptions
			{
				VEnvPath = _vEnvPath,
				StdOutCallback = _stdOutCallback,
				StdErrCallback = _stdErrCallback,
				Options = _options,
			};

			// Unlike InitializeRuntime, this uses the environment's current state and runs
			// nothing, so it only builds code.
			var ex = options.ResolveNames((PythonCore.RuntimeInitializationState)env.RuntimeIsInitialized, alwaysUseProvidedNames);

			if (ex != null)
				throw ex;

			var initializeCode = options.Options.GetInitCode(code, out string str);

			// Names are updated only when code was produced and the caller asked for it.
			if (initializeCode && updateNames)
				_options.PostInitialization(null, updateNames, options.Options);

			return str;
		}

		/// <summary>
		/// Initializes a Python runtime for a specified PythonScope.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		/// <returns>
		/// Returns <i>true</i> if the runtime was initialized.
		/// </returns>
		public bool InitializeRuntime(PythonScope scope, bool updateNames = false, bool alwaysUseProvidedNames = false)
		{
			if (scope == null)
				throw new ArgumentNullException(Mi_0.Msg(1512674771));

			var msg = ValidateOptions();

			if (msg != null)
				throw new ArgumentException(Mi_0.Msg(1512674802), msg);

			var options = new PythonCore.RuntimeOptions
			{
				VEnvPath = _vEnvPath,
				StdOutCallback = _stdOutCallback,
				StdErrCallback = _stdErrCallback,
				Options = _options,
			};

			// Resolution follows the scope's environment state; resolution errors surface as the
			// thrown exception.
			var ex = options.ResolveNames((PythonCore.RuntimeInitializationState)scope.Runtime.Env.RuntimeIsInitialized, alwaysUseProvidedNames);

			if (ex != null)
				throw ex;

			// Initialize the runtime
			//
			var res = options.InitializeRuntime(scope.Module);

			// Post-initialization is applied only when the runtime code actually ran.
			if (res)
				_options.PostInitialization(scope.Module, updateNames, options.Options);

			// The state is marked user-initialized even when no code ran, after which
			// AutoInitializeRuntime leaves the runtime alone.
			PythonCore.RuntimeIsInitialized = PythonCore.RuntimeInitializationState.UserInitialized;

			return res;
		}
	}
}
