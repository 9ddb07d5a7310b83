using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Python initialization options.
	/// </summary>
	public sealed class PythonOptions : ICloneable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _setNoSiteFlag;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEnumerable<string> _sysArgv;

		/// <summary>
		/// Initializes a new instance of the PythonOptions class.
		/// </summary> 
		/// <remarks>
		/// If PythonEnvironment.Initialize() is called with an instance of PythonOptions whose properties are all set to their default values
		/// the Python environment will be initialized with default behavior.
		/// </remarks>
		public PythonOptions() { }

		/// <summary>
		/// Gets or sets whether the Python initializer should try and not load module <i>Python.site</i>.
		/// </summary>
		/// <remarks>
		/// <para>This flag indicates whether module <i>Python.site</i> should by default be loaded on initialization.</para>
		///		<para>The default value is <i>false</i> which means that module <i>Python.site</i> will be loaded by default.</para>
		///		<para>Set this property to <i>true</i> to indicate that module <i>Python.site</i> should not be loaded by default.</para>
		/// </remarks>
		public bool SetNoSiteFlag
		{
			get => _setNoSiteFlag;
			set => _setNoSiteFlag = value;
		}

		/// <summary>
		/// Gets or sets the sequence of Unicode items for variable <i>sys.argv</i>.
		/// </summary>
		/// <remarks>
		///		<para>Property <i>sys.argv</i> gives the list of command line arguments passed to a Python script.</para>
		/// </remarks>
		public IEnumerable<string> SysArgv
		{
			get => _sysArgv;
			set => _sysArgv = value;
		}

		#region ICloneable Members

		/// <summary>
		/// Performs a shallow clone of this instance.
		/// </summary>
		public PythonOptions Clone() => (PythonOptions)MemberwiseClone();

		object ICloneable.Clone() => MemberwiseClone();

		#endregion

		/// <summary>
		/// Initializes the global Python environment.
		/// </summary>
		/// <returns>
		/// Returns <i>true</i> if the Python environment was initialized by this thread and <i>false</i>
		/// if it was already initialized when this method was called.
		/// </returns>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="FileNotFoundException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public bool Initialize(PythonEnvironment env, string pythonDLL)
		{
			// If something else initialized things then just exit
			//
			if (env.IsInitialized == InitializationState.Initialized)
				return false;

			// An explicit path must exist; only a null path falls back to the search below, so a
			// wrong path is reported rather than silently replaced.
			if ((pythonDLL != null) && !File.Exists(pythonDLL))
				throw new FileNotFoundException(Mi_0.Msg(1512675263));

			// Find it if we need to
			//
			if (pythonDLL == null)
				pythonDLL = FindPython();
			// The search found no runtime in any candidate location, so there is nothing to load.
			if (pythonDLL == null)
				throw new FileNotFoundException(Mi_0.Msg(1512675219));

			// Past the two checks above the path is non-null, so this only rejects an empty
			// string, and only when the runtime has not already been set up by other means.
			if (!Runtime.IsSetUp &&
				String.IsNullOrEmpty(pythonDLL))
				throw (pythonDLL == null) ? new ArgumentNullException(Mi_0.Msg(1512675106), Mi_0.Msg(1512675129)) : new ArgumentException(Mi_0.Msg(1512675186), Mi_0.Msg(1512675321));

			// The state is checked again under the shared lock because another thread may finish
			// initializing between the unlocked check and here; only one caller does the setup.
			lock (PythonCore.SyncRoot)
			{
				// Someone else initialized things
				// while we were trying to aquire the lock.
				//
				if (env.IsInitializedInternal == InitializationState.Initialized)
					return false;

				// Only SetUp if someone didn't already,
				// e.g. another thread, or python.net use.
				//
				if (!Runtime.IsSetUp)
					PythonCore.SetUp(pythonDLL);

				// This runs on every first initialization, even when SetUp was skipped because the
				// runtime was already set up, so the site flag and argv always apply.
				PythonCore.Initialize(_setNoSiteFlag, _sysArgv);
			}

			// True means this call did the initialization; the early returns report that someone
			// else already had.
			return true;
		}

		/// <summary>
		/// Returns the first existing candidate, or null when none exists; the caller turns null
		/// into FileNotFoundException.
		/// </summary>
		internal static string FindPython()
		{
			var paths = new List<string>();

			// Versions are tried in this order, so the higher one wins when both are installed.
			var versions = new int[] { 14, 13 };

			var lad = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			paths.Add(Path.Combine(lad, Mi_0.Msg(1512674536)));
			paths.Add(Path.Combine(lad, Mi_0.Msg(1512674466)));

			// The version loop is outer, so every path template is tried for one version before
			// moving to the next version.
			foreach (var version in versions)
			{
				foreach (var path in paths)
				{
					// Each template holds a placeholder that is replaced by the version number,
					// e.g. 14 gives one concrete file path per template.
					var pythonDLL = path.Replace(Mi_0.Msg(1512674404), version.ToString());

					if (File.Exists(pythonDLL))
						return pythonDLL;
				}
			}

			return null;
		}
	}
}
