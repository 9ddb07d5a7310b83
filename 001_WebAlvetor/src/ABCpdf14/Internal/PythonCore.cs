/*
 * Keeps one weakly held PythonCore whose standard output and error writers forward text to
 * swappable TextSink targets, and static routines that start and stop the Python engine while
 * publishing its state. The nested structs work in sequence: ResolveNames picks non-clashing
 * Python variable names for a virtual-environment path and two output callbacks, GetInitCode turns
 * those names into a Python init function, InitializeRuntime stores the values in a module and
 * runs that code, and PostInitialization deletes the stored variables again. The remaining static
 * helpers read and write module variables and dictionary items by name, converting between Python
 * objects and CLR strings, booleans and numbers; conversion failures come back through an out
 * exception rather than being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal {
    internal sealed class PythonCore {
        /// <summary>
        /// Changed only through Interlocked in IncRef and DecRef, so concurrent calls cannot lose
        /// an update.
        /// </summary>
        public int RefCount = 0;
        /// <summary>
        /// Current output destinations, read once per write by WriteStdOut and WriteStdErr;
        /// SetStdOut and SetStdErr replace them atomically.
        /// </summary>
        public TextSink StdOutSink;
        public TextSink StdErrSink;
        /// <summary>
        /// Created on first request by GetStdOutCallback and GetStdErrCallback and then kept, so
        /// each getter returns the same delegate instance every time.
        /// </summary>
        Action<string> stdOutCallback, stdErrCallback;

        /// <summary>
        /// The shared core is held weakly, so it can be collected once no caller keeps it, and Get
        /// then makes a new one; the WeakReference object itself is what SyncRoot returns.
        /// </summary>
        static WeakReference<PythonCore> instance;
        /// <summary>
        /// Written only by Initialize and Shutdown, each time next to a memory barrier, and read
        /// through IsInitialized.
        /// </summary>
        static InitializationState initializationState = InitializationState.Uninitialized;
        /// <summary>
        /// Shutdown resets this to Uninitialized once the engine reports it is down; HasVEnvPath
        /// applies a venv path only while it is Uninitialized.
        /// </summary>
        public static RuntimeInitializationState RuntimeIsInitialized = RuntimeInitializationState.Uninitialized;

        /// <summary>
        /// Private, so instances come only from Get.
        /// </summary>
        PythonCore() {}

        public void IncRef() {
            Interlocked.Increment(ref RefCount);
        }
        public void DecRef() {
            Interlocked.Decrement(ref RefCount);
        }
        /// <summary>
        /// Compare-and-swap: the sink is replaced only if it still equals from, and the result
        /// tells whether the swap happened; for example SetStdOut(null, sink) installs sink only
        /// when no sink is set.
        /// </summary>
        public bool SetStdOut(TextSink from, TextSink to) {
            return Interlocked.CompareExchange(ref StdOutSink, to, from) == from;
        }
        public bool SetStdErr(TextSink from, TextSink to) {
            return Interlocked.CompareExchange(ref StdErrSink, to, from) == from;
        }
        /// <summary>
        /// On the first call CompareExchange installs a delegate bound to WriteStdOut and returns
        /// null, so the final ?? rereads the field; if another thread won the race, CompareExchange
        /// returns that thread's delegate instead, so all callers share one instance.
        /// </summary>
        public Action<string> GetStdOutCallback() => stdOutCallback ?? Interlocked.CompareExchange(ref stdOutCallback, WriteStdOut, null) ?? stdOutCallback;
        public Action<string> GetStdErrCallback() => stdErrCallback ?? Interlocked.CompareExchange(ref stdErrCallback, WriteStdErr, null) ?? stdErrCallback;
        /// <summary>
        /// The sink is copied to a local so a concurrent SetStdOut cannot change it mid-call. Only
        /// the first non-null target gets the text, in the order callback, builder, writer; with no
        /// sink or a disposed sink the text is dropped.
        /// </summary>
        void WriteStdOut(string a) {
            TextSink b = StdOutSink;
            if (b != null && !b.IsDisposed) {
                if (b.Callback != null)
                    b.Callback(a);
                else if (b.Builder != null)
                    b.Builder.Append(a);
                else if (b.Writer != null)
                    b.Writer.Write(a);
            }
        }
        /// <summary>
        /// Same delivery rules as WriteStdOut, applied to the error sink.
        /// </summary>
        void WriteStdErr(string a) {
            TextSink b = StdErrSink;
            if (b != null && !b.IsDisposed) {
                if (b.Callback != null)
                    b.Callback(a);
                else if (b.Builder != null)
                    b.Builder.Append(a);
                else if (b.Writer != null)
                    b.Writer.Write(a);
            }
        }

        /// <summary>
        /// Lazily creates an empty WeakReference so there is always an object to lock on;
        /// CompareExchange makes sure only one is ever stored, and Get fills that same object
        /// through SetTarget, so it stays the same.
        /// </summary>
        public static object SyncRoot => instance ?? Interlocked.CompareExchange(ref instance, new WeakReference<PythonCore>(null), null) ?? instance;
        /// <summary>
        /// Never creates a core; false when no holder exists yet or its target has been collected.
        /// </summary>
        public static bool TryGet([NotNullWhen(true), MaybeNullWhen(false)] out PythonCore core) {
            if (instance == null) {
                core = null;
                return false;
            }
            return instance.TryGetTarget(out core);
        }
        /// <summary>
        /// Three cases: no holder, so both the core and holder are made; a live target, which is
        /// returned; or an empty or collected holder, which gets a new core through SetTarget.
        /// </summary>
        public static PythonCore Get() {
            PythonCore core;
            if (instance == null) {
                core = new PythonCore();
                instance = new WeakReference<PythonCore>(core);
            } else if (instance.TryGetTarget(out core)) {
            } else {
                core = new PythonCore();
                instance.SetTarget(core);
            }
            return core;
        }

        public static InitializationState IsInitialized => initializationState;
        public static void SetUp(string pythonDLL) => Runtime.SetUp(pythonDLL);
        /// <summary>
        /// Publishes Initializing before calling the engine. The finally block sets the state from
        /// what the engine actually reports, so a throwing Initialize leaves Uninitialized rather
        /// than staying in Initializing. On success BeginAllowThreads releases the interpreter lock
        /// held by this thread so other threads can acquire it.
        /// </summary>
        public static void Initialize(bool setNoSiteFlag, IEnumerable<string> args) {
            initializationState = InitializationState.Initializing;
            Thread.MemoryBarrier();
            try {
                PythonEngine.Initialize(setNoSiteFlag, args, args != null, false);
            } finally {
                Thread.MemoryBarrier();
                initializationState = PythonEngine.IsInitialized ? InitializationState.Initialized : InitializationState.Uninitialized;
                if (initializationState == InitializationState.Initialized)
                    PythonEngine.BeginAllowThreads();
            }
        }
        /// <summary>
        /// Mirrors Initialize: ShuttingDown is visible during the call, then the state follows the
        /// engine's report. If the engine still reports initialized, because Shutdown threw or left
        /// it running, the state returns to Initialized and RuntimeIsInitialized is left as it was.
        /// </summary>
        public static void Shutdown() {
            initializationState = InitializationState.ShuttingDown;
            Thread.MemoryBarrier();
            try {
                PythonEngine.Shutdown();
            } finally {
                Thread.MemoryBarrier();
                initializationState = PythonEngine.IsInitialized ? InitializationState.Initialized : InitializationState.Uninitialized;
                if (initializationState != InitializationState.Initialized)
                    RuntimeIsInitialized = RuntimeInitializationState.Uninitialized;
            }
        }

        /// <summary>
        /// ASCII-only check: the first character must be a letter or underscore and the rest
        /// letters, digits or underscores. For example "_x1" passes, "1x" fails and "é" fails. Null
        /// or empty passes unless identifierOnly is true. Keywords such as "class" are not
        /// rejected.
        /// </summary>
        public static bool IdentifierIsOK(string s, bool identifierOnly = false) {
            if (string.IsNullOrEmpty(s))
                return !identifierOnly;
            char c = s[0];
            if (c < 'A' || c > 'Z') {
                if (c < 'a' || c > 'z') {
                    if (c != '_')
                        return false;
                }
            }
            for (int i = 1; i < s.Length; ++i) {
                c = s[i];
                if (c < 'A' || c > 'Z') {
                    if (c < 'a' || c > 'z') {
                        if (c != '_') {
                            if (c < '0' || c > '9')
                                return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// When Locals is null, the scope's own variables serve as both globals and locals.
        /// </summary>
        public struct RunOptions {
            public BorrowedReference Locals;
            /// <summary>
            /// Eval mode accepts a single expression. On success the caller owns the returned new
            /// reference and must dispose it. Failures never throw from here: exc receives the
            /// exception and a default (null) reference is returned.
            /// </summary>
            public NewReference Eval(string scopeClassName, PyModule scope, string code, out Exception exc) {
                BorrowedReference scopeRef = scope.Reference;
                // A null module reference means the scope was disposed; scopeClassName only names
                // it in the exception.
                if (scopeRef.IsNull) {
                    exc = new ObjectDisposedException(scopeClassName ?? "scope");
                    return default;
                }
                if (code == null) {
                    exc = new ArgumentNullException(nameof(code));
                    return default;
                }
                BorrowedReference scopeVarsRef = scope.VarsRef;
                NewReference r = Runtime.PyRun_String(code, RunFlagType.Eval, scopeVarsRef, Locals.IsNull ? scopeVarsRef : Locals);
                if (NewReference.IsNull(r)) {
                    // The pending Python error is turned into the CLR exception handed back
                    // through exc.
                    exc = PythonException.ThrowLastAsClrException();
                    return default;
                }
                exc = null;
                return r;
            }
            /// <summary>
            /// File mode accepts full statements. The result object, normally None, is disposed at
            /// once; only whether it is null matters.
            /// </summary>
            public void Exec(string scopeClassName, PyModule scope, string code, out Exception exc) {
                BorrowedReference scopeRef = scope.Reference;
                if (scopeRef.IsNull) {
                    exc = new ObjectDisposedException(scopeClassName ?? "scope");
                    return;
                }
                if (code == null) {
                    exc = new ArgumentNullException(nameof(code));
                    return;
                }
                BorrowedReference scopeVarsRef = scope.VarsRef;
                // Dispose runs even on the error path, and disposing a null reference is allowed
                // there.
                using (NewReference r = Runtime.PyRun_String(code, RunFlagType.File, scopeVarsRef, Locals.IsNull ? scopeVarsRef : Locals)) {
                    if (NewReference.IsNull(r)) {
                        exc = PythonException.ThrowLastAsClrException();
                        return;
                    }
                }
                exc = null;
            }
        }

        /// <summary>
        /// Python names under which the venv path and output callbacks are injected, plus the name
        /// of the generated console class; all names share NamePrefix.
        /// </summary>
        public struct RuntimeNameOptions {
            public const string NamePrefix = "ABCpdf";
            public string VarVEnvPath;
            public string VarStdOutCallback;
            public string VarStdErrCallback;
            public string ConsoleClassName;
            /// <summary>
            /// Works in three phases: drop names that are empty or have nothing to carry, settle
            /// collisions, then invent missing names. For collisions the kept name wins in the
            /// order ConsoleClassName, VarVEnvPath, VarStdOutCallback, VarStdErrCallback; with
            /// alwaysUseProvidedNames an ArgumentException is returned instead and the fields stay
            /// partly cleaned. Returns null on success. It changes this struct in place, so it must
            /// be called on a variable, not a copy.
            /// </summary>
            public Exception ResolveNames(bool hasVEnvPath, bool hasStdOutCallback, bool hasStdErrCallback, bool StdOutCallbacksAreSame, bool alwaysUseProvidedNames) {
                // Remove invalid names
                if (VarStdOutCallback != null && !(VarStdOutCallback.Length > 0 && hasStdOutCallback))
                    VarStdOutCallback = null;
                if (VarStdErrCallback != null && !(VarStdErrCallback.Length > 0 && hasStdErrCallback))
                    VarStdErrCallback = null;
                if (VarVEnvPath != null && !(VarVEnvPath.Length > 0 && hasVEnvPath))
                    VarVEnvPath = null;
                // A console class is only useful when at least one callback exists.
                if (ConsoleClassName != null && !(ConsoleClassName.Length > 0 && (hasStdOutCallback || hasStdErrCallback)))
                    ConsoleClassName = null;
                // Remove overlapping names
                if (ConsoleClassName != null) {
                    if (VarStdOutCallback == ConsoleClassName) {
                        if (alwaysUseProvidedNames)
                            return new ArgumentException(NamePrefix, nameof(VarStdOutCallback));
                        VarStdOutCallback = null;
                    }
                    if (VarStdErrCallback == ConsoleClassName) {
                        if (alwaysUseProvidedNames)
                            return new ArgumentException(NamePrefix, nameof(VarStdErrCallback));
                        VarStdErrCallback = null;
                    }
                    if (VarVEnvPath == ConsoleClassName) {
                        if (alwaysUseProvidedNames)
                            return new ArgumentException(NamePrefix, nameof(VarVEnvPath));
                        VarVEnvPath = null;
                    }
                }
                if (VarVEnvPath != null) {
                    if (VarStdOutCallback == VarVEnvPath) {
                        if (alwaysUseProvidedNames)
                            return new ArgumentException(nameof(VarVEnvPath), nameof(VarStdOutCallback));
                        VarStdOutCallback = null;
                    }
                    if (VarStdErrCallback == VarVEnvPath) {
                        if (alwaysUseProvidedNames)
                            return new ArgumentException(nameof(VarVEnvPath), nameof(VarStdErrCallback));
                        VarStdErrCallback = null;
                    }
                }
                // The two callback names may match only when both streams use the same delegate;
                // otherwise the stderr name yields.
                if (VarStdOutCallback != null && VarStdOutCallback == VarStdErrCallback) {
                    // sharing the same name as VarStdErrCallback is just for convenience, and isn't required
                    if (!StdOutCallbacksAreSame) {
                        if (alwaysUseProvidedNames)
                            return new ArgumentException(nameof(VarStdOutCallback), nameof(VarStdErrCallback));
                        VarStdErrCallback = null;
                    }
                }
                // Fill in missing names
                if (ConsoleClassName == null && (hasStdOutCallback | hasStdErrCallback)) {
                    // A numeric suffix is added until no other name matches; for example, if
                    // VarStdOutCallback is "ABCpdfConsole" the class becomes "ABCpdfConsole2".
                    // Only three names can clash, so the suffix stops by '4' at most.
                    ConsoleClassName = NamePrefix + "Console";
                    for (char n = '2'; ConsoleClassName == VarVEnvPath || ConsoleClassName == VarStdOutCallback || ConsoleClassName == VarStdErrCallback; ++n)
                        ConsoleClassName = NamePrefix + "Console" + n.ToString();
                }
                if (hasVEnvPath && VarVEnvPath == null) {
                    VarVEnvPath = NamePrefix + "VEnvPath";
                    for (char n = '2'; VarVEnvPath == ConsoleClassName || VarVEnvPath == VarStdOutCallback || VarVEnvPath == VarStdErrCallback; ++n)
                        VarVEnvPath = NamePrefix + "VEnvPath" + n.ToString();
                }
                // Non-short-circuit & just combines the two tests. With one shared delegate and no
                // names given, both streams end up with "ABCpdfStdOutOverride", because the stdout
                // name is copied to stderr.
                if (VarStdOutCallback == null & hasStdOutCallback) {
                    if (StdOutCallbacksAreSame && VarStdErrCallback != null)
                        VarStdOutCallback = VarStdErrCallback;
                    else {
                        VarStdOutCallback = NamePrefix + "StdOutOverride";
                        for (char n = '2'; VarStdOutCallback == ConsoleClassName || VarStdOutCallback == VarVEnvPath || VarStdOutCallback == VarStdErrCallback; ++n)
                            VarStdOutCallback = NamePrefix + "StdOutOverride" + n.ToString();
                        if (StdOutCallbacksAreSame)
                            VarStdErrCallback = VarStdOutCallback;
                    }
                }
                // Reaches name generation only when stderr has its own delegate or there is no
                // stdout name to share.
                if (VarStdErrCallback == null & hasStdErrCallback) {
                    if (VarStdOutCallback != null && StdOutCallbacksAreSame)
                        VarStdErrCallback = VarStdOutCallback;
                    else {
                        VarStdErrCallback = NamePrefix + "StdErrOverride";
                        for (char n = '2'; VarStdErrCallback == ConsoleClassName || VarStdErrCallback == VarVEnvPath || VarStdErrCallback == VarStdOutCallback; ++n)
                            VarStdErrCallback = NamePrefix + "StdErrOverride" + n.ToString();
                    }
                }
                return null;
            }
            /// <summary>
            /// Returns false and no text when there is nothing to inject. Otherwise it writes a
            /// tab-indented Python function named ABCpdfExtraInit. If a builder is passed, the text
            /// is appended to it and v is null; otherwise v receives the text.
            /// </summary>
            public bool GetInitCode(StringBuilder code, out string v) {
                if (string.IsNullOrEmpty(VarVEnvPath) && string.IsNullOrEmpty(VarStdOutCallback) && string.IsNullOrEmpty(VarStdErrCallback)) {
                    v = null;
                    return false;
                }
                string newLine = Environment.NewLine;
                StringBuilder r = code ?? new StringBuilder();
                r.Append(
                    "def " + NamePrefix + "ExtraInit():" + newLine
                    );
                if (!string.IsNullOrEmpty(VarStdOutCallback) || !string.IsNullOrEmpty(VarStdErrCallback)) {
                    // The class name is NamePrefix followed by ConsoleClassName, so the default
                    // name yields "ABCpdfABCpdfConsole"; the write method text is emitted exactly
                    // as written here.
                    r.Append(
                        newLine
                        + "\tclass " + NamePrefix
                        ).Append(ConsoleClassName).Append(
                            "():" + newLine +
                            "\t\tdef __init__(self):" + newLine +
                            "\t\t\tpass" + newLine +
                            newLine +
                            "\t\tdef write(self, x):" + newLine +
                            "\t\t\toSetStdOut" + newLine +
                            "\t\t\tpass" + newLine +
                            newLine
                        );
                    // Each write method exists only when its callback name is set; its body line
                    // is built from ConsoleClassName and the callback variable name.
                    if (!string.IsNullOrEmpty(VarStdOutCallback))
                        r.Append(
                            "\t\tdef writeStdOut(self, x):" + newLine +
                            "\t\t\t")
                            .Append(ConsoleClassName).Append('(').Append(VarStdOutCallback).Append(")(x)" + newLine);
                    if (!string.IsNullOrEmpty(VarStdErrCallback))
                        r.Append(
                            "\t\tdef writeStdErr(self, x):" + newLine +
                            "\t\t\t")
                            .Append(ConsoleClassName).Append('(').Append(VarStdErrCallback).Append(")(x)" + newLine);
                }
                // Emits an indented block that tests the venv variable, imports os and derives a
                // value from __file__ and the variable.
                if (!string.IsNullOrEmpty(VarVEnvPath)) {
                    r.Append(newLine + "\tif('.' not in ").Append(VarVEnvPath);
                    r.Append(newLine + "):").Append(VarVEnvPath);
                    r.Append(newLine + newLine + "\t\timport os" + newLine + "\t\t").Append(VarVEnvPath).Append(" = os.path.split(__file__)[0]").Append(VarVEnvPath);
                    r.Append(" + '/" + newLine + ".txt'" + newLine);
                }
                v = code == null ? r.ToString() : null;
                return true;
            }
            /// <summary>
            /// Optionally copies the resolved names from options into this struct, then deletes the
            /// injected variables from scope. ConsoleClassName is never deleted.
            /// </summary>
            public void PostInitialization(PyModule scope, bool updateNames, in RuntimeNameOptions options) {
                if (updateNames && options.ConsoleClassName != null)
                    ConsoleClassName = options.ConsoleClassName;
                if (options.VarVEnvPath != null) {
                    if (updateNames)
                        VarVEnvPath = options.VarVEnvPath;
                    scope?.Remove(options.VarVEnvPath);
                }
                if (options.VarStdErrCallback != null) {
                    if (updateNames)
                        VarStdErrCallback = options.VarStdErrCallback;
                    // With one shared name the variable is deleted only once by the stdout branch,
                    // because Remove throws when the name is already gone.
                    if (scope != null && options.VarStdOutCallback != options.VarStdErrCallback)
                        scope.Remove(options.VarStdErrCallback);
                }
                if (options.VarStdOutCallback != null) {
                    if (updateNames)
                        VarStdOutCallback = options.VarStdOutCallback;
                    scope?.Remove(options.VarStdOutCallback);
                }
            }
        }

        public struct RuntimeOptions {
            public string VEnvPath;
            public Delegate StdOutCallback;
            public Delegate StdErrCallback;
            public RuntimeNameOptions Options;

            /// <summary>
            /// A venv path is applied only before the runtime is first initialized, and only when
            /// it is non-empty.
            /// </summary>
            public static bool HasVEnvPath(RuntimeInitializationState initState, string venvPath) {
                return initState == RuntimeInitializationState.Uninitialized && !string.IsNullOrEmpty(venvPath);
            }
            public Exception ResolveNames(RuntimeInitializationState initState, bool alwaysUseProvidedNames) {
                // Delegate equality compares target and method, so two separately created
                // delegates for the same method count as the same callback.
                return Options.ResolveNames(HasVEnvPath(initState, VEnvPath), StdOutCallback != null, StdErrCallback != null, StdOutCallback == StdErrCallback, alwaysUseProvidedNames);
            }
            /// <summary>
            /// ResolveNames must run first, since the variable names used here come from it.
            /// Returns false with no side effects when GetInitCode produces nothing. Otherwise the
            /// values are stored in scope before Exec, so the generated code can see them.
            /// </summary>
            public bool InitializeRuntime(PyModule scope) {
                Options.GetInitCode(null, out string c);
                if (c == null)
                    return false;
                if (Options.VarStdOutCallback != null) {
                    using (NewReference serObjRef = CLRObject.GetReference(StdOutCallback)) {
                        BorrowedReference borrowedRef = serObjRef.Borrow();
                        PythonCore.SetPyValue(scope, Options.VarStdOutCallback, borrowedRef);
                        // One delegate under two different names: the same Python object is stored
                        // under both.
                        if (StdOutCallback == StdErrCallback && Options.VarStdOutCallback != Options.VarStdErrCallback)
                            PythonCore.SetPyValue(scope, Options.VarStdErrCallback, borrowedRef);
                    }
                }
                // Skipped when stderr shares the stdout delegate, since the block above already
                // stored it.
                if (Options.VarStdErrCallback != null && StdErrCallback != StdOutCallback) {
                    using (NewReference serObjRef = CLRObject.GetReference(StdErrCallback)) {
                        PythonCore.SetPyValue(scope, Options.VarStdErrCallback, serObjRef.Borrow());
                    }
                }
                if (Options.VarVEnvPath != null)
                    PythonCore.SetValue(scope, Options.VarVEnvPath, VEnvPath);
                scope.Exec(c, null);
                return true;
            }
        }

        /// <summary>
        /// Output targets for the two streams: a callback, a StringBuilder, a TextWriter or a
        /// ready-made sink.
        /// </summary>
        public struct RuntimeOverride {
            public Action<string> StdOutCallback;
            public Action<string> StdErrCallback;
            public StringBuilder StdOut;
            public StringBuilder StdErr;
            public TextWriter StdOutWriter;
            public TextWriter StdErrWriter;
            public TextSink StdOutSink;
            public TextSink StdErrSink;
            /// <summary>
            /// Reuses a supplied sink only when it matches the loose fields. A sink whose Callback
            /// equals StdOutCallback and is non-null matches, as does one whose Callback and
            /// Builder match a non-null StdOut. Any mismatch builds a fresh sink from the loose
            /// fields, but when the fields are all null the result is null. For example, a sink
            /// whose Builder is X, with StdOut null, gives null.
            /// </summary>
            public readonly void GetTextSink(out TextSink stdOutSink, out TextSink stdErrSink) {
                StringBuilder sb1 = StdOut;
                StringBuilder sb2 = StdErr;
                TextWriter tw1 = StdOutWriter;
                TextWriter tw2 = StdErrWriter;
                Action<string> c1 = StdOutCallback, c2 = StdErrCallback;
                // The assignments inside the condition store the same values the locals already
                // hold.
                if (StdOutSink != null
                        ? StdOutSink.Callback == (c1 = StdOutCallback) && (StdOutCallback != null || StdOutSink.Builder == (sb1 = StdOut) && (StdOut != null || StdOutSink.Writer == (tw1 = StdOutWriter)))
                        : (c1 = StdOutCallback) == null && (sb1 = StdOut) == null && (tw1 = StdOutWriter) == null
                        ) {
                    stdOutSink = StdOutSink;
                } else if (StdOutSink == null || c1 != null || sb1 != null || tw1 != null) {
                    // A new sink keeps all three targets, but the writers use only the first
                    // non-null one.
                    var v = new TextSink();
                    v.Callback = c1;
                    v.Builder = sb1;
                    v.Writer = tw1;
                    stdOutSink = v;
                } else
                    stdOutSink = null;
                if (StdErrSink != null
                        ? StdErrSink.Callback == (c2 = StdErrCallback) && (StdErrCallback != null || StdErrSink.Builder == (sb2 = StdErr) && (StdErr != null || StdErrSink.Writer == (tw2 = StdErrWriter)))
                        : (c2 = StdErrCallback) == null && (sb2 = StdErr) == null && (tw2 = StdErrWriter) == null
                        ) {
                    stdErrSink = StdErrSink;
                } else if (StdErrSink == null || c2 != null || sb2 != null || tw2 != null) {
                    var v = new TextSink();
                    v.Callback = c2;
                    v.Builder = sb2;
                    v.Writer = tw2;
                    stdErrSink = v;
                } else
                    stdErrSink = null;
            }
        }

        /// <summary>
        /// Setting IsDisposed stops delivery at once without swapping the sink out of PythonCore.
        /// </summary>
        public sealed class TextSink {
            public bool IsDisposed;
            public Action<string> Callback;
            public StringBuilder Builder;
            public TextWriter Writer;
        }

        /// <summary>
        /// Initializing and ShuttingDown are visible only while Initialize or Shutdown is running.
        /// </summary>
        public enum InitializationState {
            Uninitialized = default,
            Initializing,
            Initialized,
            ShuttingDown,
        }
        public enum RuntimeInitializationState {
            Uninitialized = default,
            AutoInitialized,
            UserInitialized = 256,
        }

        public static BorrowedReference BorrowNullable(in NewReference reference) => reference.BorrowNullable();
        public static BorrowedReference BorrowOrThrow(in NewReference reference) => reference.BorrowOrThrow();
        /// <summary>
        /// BorrowOrThrow turns a failed key string into an exception; the test is a mapping lookup
        /// on the module's variables.
        /// </summary>
        public static bool Contains(PyModule module, string name) {
            using (var nameRef = Runtime.PyString_FromString(name))
                return Runtime.PyMapping_HasKey(module.VarsRef, BorrowOrThrow(nameRef)) != 0;
        }
        /// <summary>
        /// Throws when the name is absent, because deleting a missing key fails with a Python
        /// error.
        /// </summary>
        public static void Remove(PyModule module, string name) {
            using (var nameRef = Runtime.PyString_FromString(name))
                if (Runtime.PyObject_DelItem(module.VarsRef, BorrowOrThrow(nameRef)) < 0)
                    throw PythonException.ThrowLastAsClrException();
        }
        /// <summary>
        /// The value stays borrowed: setting an item takes its own reference, so the caller keeps
        /// ownership.
        /// </summary>
        public static void SetPyValue(PyModule module, string name, BorrowedReference value) {
            using (var nameRef = Runtime.PyString_FromString(name))
                if (Runtime.PyObject_SetItem(module.VarsRef, BorrowOrThrow(nameRef), value) < 0)
                    throw PythonException.ThrowLastAsClrException();
        }
        /// <summary>
        /// A null string is stored as None.
        /// </summary>
        public static void SetValue(PyModule module, string name, string value) {
            if (value is null) {
                SetPyValue(module, name, Runtime.PyNone);
                return;
            }
            using (var valueRef = Runtime.PyString_FromString(value))
                SetPyValue(module, name, BorrowOrThrow(valueRef));
        }
        public static void SetValue(PyModule module, string name, bool value) => SetPyValue(module, name, value ? Runtime.PyTrue : Runtime.PyFalse);
        /// <summary>
        /// int is widened to long long, so every Int32 value fits.
        /// </summary>
        public static void SetValue(PyModule module, string name, int value) {
            using (var valueRef = Runtime.PyLong_FromLongLong(value))
                SetPyValue(module, name, BorrowOrThrow(valueRef));
        }
        public static void SetValue(PyModule module, string name, long value) {
            using (var valueRef = Runtime.PyLong_FromLongLong(value))
                SetPyValue(module, name, BorrowOrThrow(valueRef));
        }
        public static void SetValue(PyModule module, string name, ulong value) {
            using (var valueRef = Runtime.PyLong_FromUnsignedLongLong(value))
                SetPyValue(module, name, BorrowOrThrow(valueRef));
        }
        public static void SetValue(PyModule module, string name, double value) {
            using (var valueRef = Runtime.PyFloat_FromDouble(value))
                SetPyValue(module, name, BorrowOrThrow(valueRef));
        }
        static Exception DefaultInvalidCastException(in BorrowedReference reference, Type type) {
            string s = Runtime.PyObject_GetTypeName(reference);
            return new InvalidCastException("Cannot cast object of type " + s + " to " + type.ToString());
        }
        /// <summary>
        /// Same message as the cast failure, with the pending Python error attached as the inner
        /// exception.
        /// </summary>
        static Exception DefaultOverflowException(in BorrowedReference reference, Type type) {
            string s = Runtime.PyObject_GetTypeName(reference);
            return new InvalidCastException("Cannot cast object of type " + s + " to " + type.ToString(), PythonException.FetchCurrentOrNull(out _));
        }
        /// <summary>
        /// None maps to null with no error; anything else goes through str() and then AsString.
        /// </summary>
        public static string ToString(BorrowedReference reference, out Exception exc) {
            if (reference == Runtime.PyNone) {
                exc = null;
                return null;
            }
            using (var s = Runtime.PyObject_Str(reference))
                return AsString(BorrowOrThrow(s), out exc);
        }
        /// <summary>
        /// A null result is ambiguous: it means None when exc is null and a non-string object
        /// otherwise.
        /// </summary>
        public static string AsString(BorrowedReference reference, out Exception exc) {
            if (reference == Runtime.PyNone) {
                exc = null;
                return null;
            }
            string s = Runtime.GetManagedString(reference);
            exc = s == null ? DefaultInvalidCastException(reference, typeof(string)) : null;
            return s;
        }
        /// <summary>
        /// Compares identity with the True and False singletons only, so 1, 0 or "yes" fail instead
        /// of being tested for truth.
        /// </summary>
        public static bool AsBool(BorrowedReference reference, out Exception exc) {
            if (reference == Runtime.PyFalse) {
                exc = null;
                return false;
            }
            if (reference == Runtime.PyTrue) {
                exc = null;
                return true;
            }
            exc = DefaultInvalidCastException(reference, typeof(bool));
            return false;
        }
        /// <summary>
        /// -1 with a pending error signals failure. Otherwise the native-sized value is
        /// range-checked; for example 3000000000 fits a 64-bit nint but exceeds int.MaxValue, so
        /// exc is set and 0 is returned.
        /// </summary>
        public static int AsInt32(BorrowedReference reference, out Exception exc) {
            var a = Runtime.PyLong_AsSignedSize_t(reference);
            if (a == Utilities.MinusOnePtr && Exceptions.ErrorOccurred()) {
                exc = DefaultOverflowException(reference, typeof(int));
                return 0;
            }
            if (a < int.MinValue || a > int.MaxValue) {
                exc = DefaultOverflowException(reference, typeof(int));
                return 0;
            }
            exc = null;
            return (int)a;
        }
        /// <summary>
        /// In a 32-bit process nint cannot hold every long, so the long long conversion is used
        /// after an integer type check; in a 64-bit process nint and long have the same range.
        /// </summary>
        public static long AsInt64(BorrowedReference reference, out Exception exc) {
            if (Runtime.Is32Bit) {
                if (!Runtime.PyInt_Check(reference)) {
                    exc = DefaultInvalidCastException(reference, typeof(long));
                    return 0L;
                }
                long? value = Runtime.PyLong_AsLongLong(reference);
                exc = !value.HasValue ? DefaultOverflowException(reference, typeof(long)) : null;
                return value.GetValueOrDefault();
            }
            nint a = Runtime.PyLong_AsSignedSize_t(reference);
            if (a == Utilities.MinusOnePtr && Exceptions.ErrorOccurred()) {
                exc = DefaultOverflowException(reference, typeof(long));
                return 0L;
            }
            exc = null;
            return (long)a;
        }
        /// <summary>
        /// Integers are accepted and converted; -1.0 is a valid result unless a Python error is
        /// pending.
        /// </summary>
        public static double AsDouble(BorrowedReference reference, out Exception exc) {
            if (!Runtime.PyFloat_Check(reference) && !Runtime.PyInt_Check(reference)) {
                exc = DefaultInvalidCastException(reference, typeof(double));
                return 0;
            }
            double d = Runtime.PyFloat_AsDouble(reference);
            if (d == -1 && Exceptions.ErrorOccurred()) {
                exc = DefaultOverflowException(reference, typeof(double));
                return 0;
            }
            exc = null;
            return d;
        }
        /// <summary>
        /// A null result, for example from a negative number, signals failure.
        /// </summary>
        public static ulong AsUInt64(BorrowedReference reference, out Exception exc) {
            ulong? value = Runtime.PyLong_AsUnsignedLongLong(reference);
            exc = !value.HasValue ? DefaultOverflowException(reference, typeof(ulong)) : null;
            return value.GetValueOrDefault();
        }

        /// <summary>
        /// A missing name makes GetItem return null and BorrowOrThrow throw, while a wrong type
        /// only sets exc; the same holds for every Get*Value helper below.
        /// </summary>
        public static string GetStringValue(PyModule module, string name, out Exception exc) {
            using (var nameRef = Runtime.PyString_FromString(name))
            using (var valueRef = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(nameRef)))
                return AsString(BorrowOrThrow(valueRef), out exc);
        }
        public static bool GetBoolValue(PyModule module, string name, out Exception exc) {
            using (var nameRef = Runtime.PyString_FromString(name))
            using (var valueRef = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(nameRef)))
                return AsBool(BorrowOrThrow(valueRef), out exc);
        }
        public static int GetInt32Value(PyModule module, string name, out Exception exc) {
            using (var nameRef = Runtime.PyString_FromString(name))
            using (var valueRef = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(nameRef)))
                return AsInt32(BorrowOrThrow(valueRef), out exc);
        }
        public static long GetInt64Value(PyModule module, string name, out Exception exc) {
            using (var nameRef = Runtime.PyString_FromString(name))
            using (var valueRef = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(nameRef)))
                return AsInt64(BorrowOrThrow(valueRef), out exc);
        }
        public static ulong GetUInt64Value(PyModule module, string name, out Exception exc) {
            using (var nameRef = Runtime.PyString_FromString(name))
            using (var valueRef = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(nameRef)))
                return AsUInt64(BorrowOrThrow(valueRef), out exc);
        }
        public static double GetDoubleValue(PyModule module, string name, out Exception exc) {
            using (var nameRef = Runtime.PyString_FromString(name))
            using (var valueRef = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(nameRef)))
                return AsDouble(BorrowOrThrow(valueRef), out exc);
        }
        /// <summary>
        /// Returns a null reference when the key is absent and no error is pending. The result is
        /// borrowed, so it stays valid only while the dictionary still holds the item.
        /// </summary>
        public static BorrowedReference TryGetDictItem(BorrowedReference dict, string key) {
            using (var pyKey = Runtime.PyString_FromString(key)) {
                var item = Runtime.PyDict_GetItemWithError(dict, pyKey.BorrowOrThrow());
                if (item.IsNull && Exceptions.ErrorOccurred()) throw PythonException.ThrowLastAsClrException();
                return item;
            }
        }
        /// <summary>
        /// Unlike TryGetDictItem, a missing key becomes a KeyNotFoundException.
        /// </summary>
        public static BorrowedReference GetDictItem(BorrowedReference dict, string key) {
            var item = TryGetDictItem(dict, key);
            if (item.IsNull)
                throw new KeyNotFoundException($"Key ({key}) not found");
            return item;
        }
        /// <summary>
        /// The dictionary takes its own reference to value, so the caller keeps ownership.
        /// </summary>
        public static void SetDictItem(BorrowedReference dict, string key, BorrowedReference value) {
            using (var pyKey = Runtime.PyString_FromString(key)) {
                if (Runtime.PyDict_SetItem(dict, pyKey.BorrowOrThrow(), value) < 0)
                    throw PythonException.ThrowLastAsClrException();
            }
        }
        /// <summary>
        /// Wraps the string as a Python str and delegates to the reference overload.
        /// </summary>
        public static void SetDictItem(BorrowedReference dict, string key, string value) {
            using (var pyValue = Runtime.PyString_FromString(value))
                SetDictItem(dict, key, pyValue.BorrowOrThrow());
        }
    }
}
