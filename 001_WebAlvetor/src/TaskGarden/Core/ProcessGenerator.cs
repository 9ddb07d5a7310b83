using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Cp = System.CodeDom.Compiler.CodeDomProvider;
using Csc = Microsoft.CSharp.CSharpCodeProvider;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// Builds a small host executable whose Main installs an assembly resolver, then calls the
	/// given static method with the loading strategy, an unhook delegate and the command-line
	/// arguments.
	/// </summary>
	internal static class ProcessGenerator
	{
		private const string CompilerOptionsCommon = @" /t:winexe /errorreport:none  /nowarn:1607 ";
		/// <summary>
		/// These options contain no format placeholders, so the arguments passed to string.Format
		/// in GenerateLocalInvoker do not appear in them.
		/// </summary>
		private const string CompilerOptions = CompilerOptionsCommon + @" /o+ /checked- ";

		/// <summary>
		/// Format slots: {0} is the assembly-load expression, {1} the resolver base folder, {2} the
		/// strategy number, {3} the type name and {4} the method name. Literal braces are doubled
		/// for string.Format.
		/// </summary>
		private const string ProcessCode = @"using System;using System.Collections.Generic;using System.IO;using System.Reflection;internal sealed class AssemblyResolver {{private string _baseDir;public readonly ResolveEventHandler ResolveDelegate;public readonly Dictionary<string, Assembly> Cache;public AssemblyResolver() {{_baseDir = @""{1}"";ResolveDelegate = Resolve;Cache = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);}}public Dictionary<string, Assembly> RemoveHandler() {{AppDomain.CurrentDomain.AssemblyResolve -= ResolveDelegate;AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= ResolveDelegate;return Cache;}}private bool Load(string fullName, string path, ref Assembly asm) {{if(!File.Exists(path)) return false;try {{AssemblyName name = AssemblyName.GetAssemblyName(path);if(name != null && Cache.Comparer.Equals(fullName, name.FullName)) {{asm = {0};Cache.Add(fullName, asm);return true;}}}} catch {{ }}return false;}}public Assembly Resolve(object sender, ResolveEventArgs args) {{Assembly asm;lock(this) {{if(Cache.TryGetValue(args.Name, out asm)) return asm;string name = new AssemblyName(args.Name).Name;if(string.IsNullOrEmpty(name)) return null;string path;if(!string.IsNullOrEmpty(_baseDir)) {{path = Path.Combine(_baseDir, name);if(Load(args.Name, path + "".dll"", ref asm)) return asm;if(Load(args.Name, path + "".exe"", ref asm)) return asm;}}string folder = Environment.CurrentDirectory;if(!string.IsNullOrEmpty(folder) && folder != _baseDir) {{path = Path.Combine(folder, name);if(Load(args.Name, path + "".dll"", ref asm)) return asm;if(Load(args.Name, path + "".exe"", ref asm)) return asm;}}}}return null;}}}}static class Program {{static void Main(string[] args) {{AssemblyResolver asmResolver = new AssemblyResolver();AppDomain.CurrentDomain.AssemblyResolve += asmResolver.ResolveDelegate;AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += asmResolver.ResolveDelegate;Type type = Type.GetType(@""{3}"");MethodInfo method = type.GetMethod(@""{4}"", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Static);method.Invoke(null, new object[] {{ {2},new Func<Dictionary<string, Assembly>>(asmResolver.RemoveHandler),args }});}}}}";
		private const string LoadFromCode =  "Assembly.LoadFrom(path)";
		private const string LoadBytesCode = "Assembly.LoadFile(path)";

		public static void GenerateLocalInvoker(MethodInfo method, string fileName, Platform platform, Framework framework, LoadingStrategy loadingStrategy)
		{
			if (Environment.Version.Major == 2 && framework == Framework.DotNet40)
			{
				throw new ArgumentException("The .NET 4.0 framework cannot be targeted from this runtime.", "framework");
			}

			string assemblyAccessCode;

			switch (loadingStrategy)
			{
				case LoadingStrategy.LoadFrom:		assemblyAccessCode = LoadFromCode; break;
				case LoadingStrategy.LoadBytes:		assemblyAccessCode = LoadBytesCode; break;
				default: throw new ArgumentException("Invalid loading strategy.", "loadingStrategy");
			}

			string targetPlatform;
			switch (platform)
			{
				// On a 32-bit runtime the host is built as x86 so that it matches the caller's
				// bitness.
				case Platform.Current:	targetPlatform = IntPtr.Size==4 ? "x86" : "anycpu"; break;
				case Platform.AnyCpu:	targetPlatform = "anycpu"; break;
				case Platform.x64:		targetPlatform = "x64"; break;
				case Platform.x86:		targetPlatform = "x86"; break;
				default: throw new ArgumentException("Invalid target platform.", "platform");
			}

			Dictionary<string,string> dict = new Dictionary<string, string>();

			switch (framework)
			{
				case Framework.Auto: break;
				case Framework.DotNet40: dict.Add("CompilerVersion", "v4.0"); break;
				default: throw new ArgumentException("Invalid target framework.", "framework");
			}

			using (Cp codeProvider = new Csc(dict))
			{
				CompilerParameters param = new CompilerParameters();
				param.CompilerOptions = string.Format(System.Globalization.CultureInfo.InvariantCulture, CompilerOptions, "/nowarn:1591", targetPlatform);
				param.GenerateExecutable = true;
				param.GenerateInMemory = false;
				param.OutputAssembly = fileName;
				param.ReferencedAssemblies.Add("mscorlib.dll");

				string appCustomFolder = null;

				try
				{
					// The resolver looks for assemblies in the method's module folder first. A
					// non-file location or any failure leaves it empty so that only the current
					// directory is searched.
					appCustomFolder = Path.GetDirectoryName(method.Module.FullyQualifiedName);
					if(!string.IsNullOrEmpty(appCustomFolder))
					{
						Uri url = new Uri(appCustomFolder);
						appCustomFolder = url.IsFile ? url.LocalPath : string.Empty;
					}
				}
				catch
				{
					appCustomFolder = string.Empty;
				}

				// The strategy is passed as its integer value, which must match what the target
				// method expects.
				string processCode = string.Format(System.Globalization.CultureInfo.InvariantCulture, ProcessCode, assemblyAccessCode, appCustomFolder ?? string.Empty, (int)loadingStrategy, method.DeclaringType.AssemblyQualifiedName, method.Name);

				CompilerResults results = codeProvider.CompileAssemblyFromSource(param, processCode);
				if (results.Errors.Count > 0)
				{
					StringBuilder sb = new StringBuilder();
					foreach (CompilerError er in results.Errors)
					{
						sb.AppendLine(er.ToString());
					}
					throw new CoreException("Failed to compile the out-of-process host: " + sb.ToString());
				}
			}
		}
	}
}
