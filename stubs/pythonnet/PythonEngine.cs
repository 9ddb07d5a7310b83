// Replacement for the engine entry points of the library's embedded Python interop runtime
// (WebAlvetor.PythonNet.Runtime: PythonEngine, Py): each hands on to the served pythonnet package
// (Python.Runtime.PythonEngine, Py.GIL, Py.CreateScope), which runs the machine's interpreter.
// The GIL state also holds the library's PythonCore that the runtime object reads back.
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using PN = Python.Runtime;

namespace WebAlvetor.PythonNet.Runtime
{
    public static class PythonEngine
    {
        public static bool IsInitialized => PN.PythonEngine.IsInitialized;
        public static string Version => PN.PythonEngine.Version;
        public static string BuildInfo => PN.PythonEngine.BuildInfo;
        public static string Platform => PN.PythonEngine.Platform;
        public static string Copyright => PN.PythonEngine.Copyright;
        public static string Compiler => PN.PythonEngine.Compiler;

        public static void Initialize(bool setNoSiteFlag, IEnumerable<string> args, bool setSysArgv, bool initSigs)
        {
            if (setNoSiteFlag) PN.PythonEngine.SetNoSiteFlag();
            PN.PythonEngine.Initialize(args ?? Array.Empty<string>(), setSysArgv, initSigs);
        }

        public static void Shutdown() => PN.PythonEngine.Shutdown();
        public static IntPtr BeginAllowThreads() => PN.PythonEngine.BeginAllowThreads();
    }

    public static class Py
    {
        /// <summary>Takes the GIL for the calling thread and holds the core while it is held.</summary>
        internal static GILState GIL(PythonCore core) => new GILState(core, PN.Py.GIL());

        public static PyModule CreateScope() => new PyModule();
        public static PyModule CreateScope(string name) => new PyModule(name);

        public sealed class GILState : IDisposable
        {
            readonly PN.Py.GILState state;

            internal GILState(PythonCore core, PN.Py.GILState state)
            {
                Core = core;
                this.state = state;
                core.IncRef();
            }

            internal PythonCore Core { get; }
            public bool IsDisposed { get; private set; }

            public void Dispose()
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Core.DecRef();
                state.Dispose();
            }
        }
    }
}
