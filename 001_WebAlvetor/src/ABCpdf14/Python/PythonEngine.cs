/*
 * Exposes a Python runtime through two value types. PythonEnvironment names the engine kind.
 * PythonEngine reads version and build details once the runtime is initialized. Public members
 * that reach the runtime first check that the engine is the PythonNet kind, the only one accepted,
 * and throw InvalidOperationException otherwise. Setup and runtime acquisition lock on
 * PythonCore.SyncRoot and repeat their state check inside the lock. Equality, ordering and hashing
 * depend on the engine kind alone.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using WebAlvetor.ABCpdf14.Internal;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.Python
{
    public struct PythonEngine
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PythonEnvironment _parent;

        /// <summary>
        /// Throws the exception built by EngineIsValid for any other engine kind, so an engine made
        /// through this constructor refers to a PythonNet environment.
        /// </summary>
        public PythonEngine(PythonEnvironment env)
        {
            if (!env.EngineIsValid(out var exc))
            {
                throw exc;
            }
            _parent = env;
        }
        /// <summary>
        /// Each property here reads IsInitialized on the parent, which repeats the engine check. It
        /// throws unless the state is exactly Initialized, and only then reads the static value
        /// from the PythonNet runtime.
        /// </summary>
        public string Version
        {
            get
            {
                if (_parent.IsInitialized != InitializationState.Initialized)
                {
                    throw new InvalidOperationException("The Python engine is not initialized.");
                }
                return WebAlvetor.PythonNet.Runtime.PythonEngine.Version;
            }
        }
        public string BuildInfo
        {
            get
            {
                if (_parent.IsInitialized != InitializationState.Initialized)
                {
                    throw new InvalidOperationException("The Python engine is not initialized.");
                }
                return WebAlvetor.PythonNet.Runtime.PythonEngine.BuildInfo;
            }
        }
        public string Platform
        {
            get
            {
                if (_parent.IsInitialized != InitializationState.Initialized)
                {
                    throw new InvalidOperationException("The Python engine is not initialized.");
                }
                return WebAlvetor.PythonNet.Runtime.PythonEngine.Platform;
            }
        }
        public string Copyright
        {
            get
            {
                if (_parent.IsInitialized != InitializationState.Initialized)
                {
                    throw new InvalidOperationException("The Python engine is not initialized.");
                }
                return WebAlvetor.PythonNet.Runtime.PythonEngine.Copyright;
            }
        }
        public string Compiler
        {
            get
            {
                if (_parent.IsInitialized != InitializationState.Initialized)
                {
                    throw new InvalidOperationException("The Python engine is not initialized.");
                }
                return WebAlvetor.PythonNet.Runtime.PythonEngine.Compiler;
            }
        }
    }
    public readonly struct PythonEnvironment : IEquatable<PythonEnvironment>, IComparable<PythonEnvironment>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly PythonEngineType _engine;

        /// <summary>
        /// Private, so Current is the public way to obtain an instance; it yields the PythonNet
        /// kind each time, and all such values compare equal.
        /// </summary>
        PythonEnvironment(PythonEngineType engine)
        {
            _engine = engine;
        }
        public static PythonEnvironment Current
        {
            get
            {
                return new PythonEnvironment(PythonEngineType.PythonNet);
            }
        }
        public PythonEngineType Engine
        {
            get
            {
                return _engine;
            }
        }
        /// <summary>
        /// Hands the exception back instead of throwing it. Each caller throws it itself, so the
        /// stack trace starts in that caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal bool EngineIsValid(out Exception exc)
        {
            if (_engine == PythonEngineType.PythonNet)
            {
                exc = null;
                return true;
            }
            exc = new InvalidOperationException("This version of ABCpdf does not support non-Net python engines.");
            return false;
        }

        public string PythonDLL
        {
            get
            {
                if (!EngineIsValid(out var exc))
                {
                    throw exc;
                }
                return WebAlvetor.PythonNet.Runtime.Runtime.PythonDLL;
            }
        }

        public bool IsSetUp
        {
            get
            {
                if (!EngineIsValid(out var exc))
                {
                    throw exc;
                }
                return WebAlvetor.PythonNet.Runtime.Runtime.IsSetUp;
            }
        }
        /// <summary>
        /// These internal forms skip the engine check. GetRuntime reads the state through them
        /// after making that check itself.
        /// </summary>
        internal InitializationState IsInitializedInternal
        {
            get
            {
                return (InitializationState)PythonCore.IsInitialized;
            }
        }
        internal RuntimeInitializationState RuntimeIsInitializedInternal
        {
            get
            {
                return (RuntimeInitializationState)PythonCore.RuntimeIsInitialized;
            }
        }
        public InitializationState IsInitialized
        {
            get
            {
                if (!EngineIsValid(out var exc))
                {
                    throw exc;
                }
                return (InitializationState)PythonCore.IsInitialized;
            }
        }
        public RuntimeInitializationState RuntimeIsInitialized
        {
            get
            {
                if (!EngineIsValid(out var exc))
                {
                    throw exc;
                }
                return (RuntimeInitializationState)PythonCore.RuntimeIsInitialized;
            }
            // The value is cast to PythonCore's own state type, so the two enumerations must share
            // numeric values for the cast to keep its meaning.
            set
            {
                if (!EngineIsValid(out var exc))
                {
                    throw exc;
                }
                PythonCore.RuntimeIsInitialized = (PythonCore.RuntimeInitializationState)value;
            }
        }

        /// <summary>
        /// Returns false without looking at pythonDLL when the runtime is already set up, so a null
        /// or empty path only throws before setup. The check is repeated under PythonCore.SyncRoot,
        /// so a caller that reaches the lock after setup has completed returns false rather than
        /// setting up again.
        /// </summary>
        public bool SetUp(string pythonDLL)
        {
            if (!EngineIsValid(out var exc))
            {
                throw exc;
            }
            if (WebAlvetor.PythonNet.Runtime.Runtime.IsSetUp)
            {
                return false;
            }
            if (string.IsNullOrEmpty(pythonDLL))
            {
                if (pythonDLL == null)
                {
                    throw new ArgumentNullException(nameof(pythonDLL));
                }
                throw new ArgumentException("The library path of Python DLL cannot be empty.", nameof(pythonDLL));
            }
            lock (PythonCore.SyncRoot)
            {
                if (WebAlvetor.PythonNet.Runtime.Runtime.IsSetUp)
                {
                    return false;
                }
                PythonCore.SetUp(pythonDLL);
            }
            return true;
        }
        /// <summary>
        /// Requires the Initialized state before and again inside the lock, so the final check and
        /// the Py.GIL call on the core from PythonCore.Get happen under the same lock. The object
        /// from Py.GIL goes to the new PythonRuntime together with this environment.
        /// </summary>
        public PythonRuntime GetRuntime()
        {
            if (!EngineIsValid(out var exc))
            {
                throw exc;
            }
            if (this.IsInitializedInternal != InitializationState.Initialized)
            {
                throw new InvalidOperationException("Ensure the Python runtime is initialized.");
            }
            PythonRuntime rt;
            lock (PythonCore.SyncRoot)
            {
                if (this.IsInitializedInternal != InitializationState.Initialized)
                {
                    throw new InvalidOperationException("Ensure the Python runtime is initialized.");
                }
                var pythonCore = PythonCore.Get();
                rt = new PythonRuntime(this, WebAlvetor.PythonNet.Runtime.Py.GIL(pythonCore));
            }
            return rt;
        }
        /// <summary>
        /// Only the engine kind enters the hash, matching Equals and CompareTo, which compare
        /// nothing else. CompareTo follows the enum's numeric order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode()
        {
            unchecked
            {
                return Utilities.CombineHash(11, _engine.GetHashCode());
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object? obj)
        {
            return obj is PythonEnvironment e && _engine == e._engine;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(PythonEnvironment other)
        {
            return _engine == other._engine;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int CompareTo(PythonEnvironment other)
        {
            return _engine.CompareTo(other._engine);
        }
        
        /// <summary>
        /// Both operators delegate to Equals(PythonEnvironment), so == and != agree with the hash
        /// and with each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(PythonEnvironment left, PythonEnvironment right)
        {
            return left.Equals(right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(PythonEnvironment left, PythonEnvironment right)
        {
            return !left.Equals(right);
        }
    }
}
#pragma warning restore 1591
