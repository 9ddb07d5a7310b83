using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Python;
using Xunit;

namespace WebAlvetor.Tests
{
    /// <summary>
    /// The Python binding on the machine's interpreter (python3; its library is found through
    /// PYTHONNET_PYDLL or python3's sysconfig), started as a caller does: options initialize the
    /// environment, the runtime hands out scopes.
    /// </summary>
    public class PythonTests
    {
        static readonly object initLock = new object();

        static PythonEnvironment Initialized()
        {
            var env = PythonEnvironment.Current;
            lock (initLock)
            {
                if (env.IsInitialized != InitializationState.Initialized)
                    new PythonOptions().Initialize(env, Environment.GetEnvironmentVariable("PYTHONNET_PYDLL") ?? FindLibPython());
            }
            return env;
        }

        static string FindLibPython()
        {
            var start = new ProcessStartInfo("python3", "-c \"import sysconfig,os;print(os.path.join(sysconfig.get_config_var('LIBDIR'),sysconfig.get_config_var('LDLIBRARY')))\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using (var p = Process.Start(start))
            {
                string path = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return path;
            }
        }

        [Fact]
        public void ScopeRunsCodeAndReadsValuesBack()
        {
            var env = Initialized();
            using (var runtime = env.GetRuntime())
            using (var scope = runtime.CreateScope("job"))
            {
                scope.SetValue("x", 20);
                scope.SetValue("name", "abc");
                scope.Exec("y = x * 2 + 2\nz = name.upper()");
                Assert.Equal(42, scope.GetInt32Value("y"));
                Assert.Equal("ABC", scope.GetStringValue("z"));
                Assert.True(scope.Contains("y"));
                scope.Remove("y");
                Assert.False(scope.Contains("y"));
                Assert.Equal(2.5, scope.EvalDouble("x / 8"));
            }
        }

        [Fact]
        public void ConversionsRefuseOtherTypesAndPythonErrorsReachDotNet()
        {
            var env = Initialized();
            using (var runtime = env.GetRuntime())
            using (var scope = runtime.CreateScope())
            {
                // A value is read only as its own type: an int is not a string, None is a null string.
                Assert.Throws<InvalidCastException>(() => scope.EvalString("1"));
                Assert.Null(scope.EvalString("None"));
                Assert.Equal("1", scope.EvalToString("1"));
                Assert.Throws<InvalidCastException>(() => scope.EvalBoolean("1"));
                Assert.Equal(ulong.MaxValue, scope.EvalUInt64("2**64 - 1"));
                // An int beyond 64 bits is an overflow, reported as a cast failure.
                Assert.Throws<InvalidCastException>(() => scope.EvalInt64("2**70"));

                var error = Assert.Throws<WebAlvetor.PythonNet.Runtime.PythonException>(() => scope.EvalInt32("1 / 0"));
                Assert.Equal("ZeroDivisionError", error.PythonTypeName);
                // The error was taken: the next evaluation runs clean.
                Assert.Equal(3, scope.EvalInt32("1 + 2"));
            }
        }

        [Fact]
        public void RuntimeNamesAreMadeDistinctUnlessProvidedNamesMustStay()
        {
            var names = new PythonCore.RuntimeNameOptions { VarStdOutCallback = "out", ConsoleClassName = "out" };
            Assert.IsType<ArgumentException>(names.ResolveNames(true, true, true, false, true));

            names = new PythonCore.RuntimeNameOptions { VarStdOutCallback = "out", ConsoleClassName = "out", VarVEnvPath = "ABCpdfStdErrOverride" };
            Assert.Null(names.ResolveNames(true, true, true, false, false));
            Assert.Equal("out", names.ConsoleClassName);
            Assert.Equal("ABCpdfStdOutOverride", names.VarStdOutCallback);
            // The generated stderr name steps past the one the venv path already holds.
            Assert.Equal("ABCpdfStdErrOverride2", names.VarStdErrCallback);

            // One delegate for both outputs is bound under one name.
            names = new PythonCore.RuntimeNameOptions();
            Assert.Null(names.ResolveNames(false, true, true, true, false));
            Assert.Equal(names.VarStdOutCallback, names.VarStdErrCallback);
            Assert.Null(names.VarVEnvPath);
        }

        [Fact]
        public void AnIntBeyondTheInt32RangeIsAnOverflowNotAWrappedValue()
        {
            var env = Initialized();
            using (var runtime = env.GetRuntime())
            using (var scope = runtime.CreateScope())
            {
                Assert.Equal(int.MaxValue, scope.EvalInt32("2**31 - 1"));
                Assert.Throws<InvalidCastException>(() => scope.EvalInt32("2**32 + 5"));
            }
        }
    }
}
