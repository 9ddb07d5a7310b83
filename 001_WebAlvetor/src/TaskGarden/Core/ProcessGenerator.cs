/*
 * Writes a small host executable whose Main loads the assembly of a given static method, looks the
 * method up by declaring type name and method name, and invokes it with the loading strategy and
 * the command-line arguments. The options are checked first, and the requested platform is written
 * into the PE header and CorFlags. On Windows the result is a single executable file. Elsewhere it
 * is a .dll with a runtime config, plus a shell script under fileName that starts both on the
 * dotnet host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Reflection.Emit;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;

namespace WebAlvetor.TaskGarden.Core
{
	internal static class ProcessGenerator
	{
		private const string CompilerOptionsCommon = @" /t:winexe /errorreport:none  /nowarn:1607 ";
		/// <summary>
		/// Format slots: {0} is an extra compiler option and {1} the target platform.
		/// </summary>
		private const string CompilerOptions = CompilerOptionsCommon + @" /o+ /checked- {0} /platform:{1} ";

		private const string ProcessCode = @"using System;using System.Collections.Generic;using System.IO;using System.Reflection;internal sealed class AssemblyResolver {{private string _baseDir;public readonly ResolveEventHandler ResolveDelegate;public readonly Dictionary<string, Assembly> Cache;public AssemblyResolver() {{_baseDir = @""{1}"";ResolveDelegate = Resolve;Cache = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);}}public Dictionary<string, Assembly> RemoveHandler() {{AppDomain.CurrentDomain.AssemblyResolve -= ResolveDelegate;AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= ResolveDelegate;return Cache;}}private bool Load(string fullName, string path, ref Assembly asm) {{if(!File.Exists(path)) return false;try {{AssemblyName name = AssemblyName.GetAssemblyName(path);if(name != null && Cache.Comparer.Equals(fullName, name.FullName)) {{asm = {0};Cache.Add(fullName, asm);return true;}}}} catch {{ }}return false;}}public Assembly Resolve(object sender, ResolveEventArgs args) {{Assembly asm;lock(this) {{if(Cache.TryGetValue(args.Name, out asm)) return asm;string name = new AssemblyName(args.Name).Name;if(string.IsNullOrEmpty(name)) return null;string path;if(!string.IsNullOrEmpty(_baseDir)) {{path = Path.Combine(_baseDir, name);if(Load(args.Name, path + "".dll"", ref asm)) return asm;if(Load(args.Name, path + "".exe"", ref asm)) return asm;}}string folder = Environment.CurrentDirectory;if(!string.IsNullOrEmpty(folder) && folder != _baseDir) {{path = Path.Combine(folder, name);if(Load(args.Name, path + "".dll"", ref asm)) return asm;if(Load(args.Name, path + "".exe"", ref asm)) return asm;}}}}return null;}}}}static class Program {{static void Main(string[] args) {{AssemblyResolver asmResolver = new AssemblyResolver();AppDomain.CurrentDomain.AssemblyResolve += asmResolver.ResolveDelegate;AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += asmResolver.ResolveDelegate;Type type = Type.GetType(@""{3}"");MethodInfo method = type.GetMethod(@""{4}"", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Static);method.Invoke(null, new object[] {{ {2},new Func<Dictionary<string, Assembly>>(asmResolver.RemoveHandler),args }});}}}}";
		private const string LoadFromCode =  "Assembly.LoadFrom(path)";
		private const string LoadBytesCode = "Assembly.Load(File.ReadAllBytes(path))";
		/// <summary>Outside Windows: the endings of the files that the launcher script runs beside it.</summary>
		public static readonly string[] HostFiles = { ".dll", ".runtimeconfig.json" };

		/// <summary>
		/// At run time the host looks the method up by name with Static binding, so the method must
		/// be static, and more than one overload of that name makes the lookup fail.
		/// </summary>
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
				// Current maps to x86 in a 32-bit process (pointer size 4) and to anycpu
				// otherwise.
				case Platform.Current:	targetPlatform = IntPtr.Size==4 ? "x86" : "anycpu"; break;
				case Platform.AnyCpu:	targetPlatform = "anycpu"; break;
				case Platform.x64:		targetPlatform = "x64"; break;
				case Platform.x86:		targetPlatform = "x86"; break;
				default: throw new ArgumentException("Invalid target platform.", "platform");
			}

			Dictionary<string,string> dict = new Dictionary<string, string>();

			// Only Auto and DotNet40 pass this check. Any other value throws before anything is
			// written.
			switch (framework)
			{
				case Framework.Auto: break;
				case Framework.DotNet40: dict.Add("CompilerVersion", "v4.0"); break;
				default: throw new ArgumentException("Invalid target framework.", "framework");
			}

			// .NET has no run-time C# compiler (CodeDom's compiler is .NET Framework only), so the host
			// program is emitted instead. Its Main loads the method's assembly and calls the method with
			// the loading strategy, no resolver of its own, and the command-line arguments; the
			// method installs the assembly resolver.
			PersistedAssemblyBuilder ab = new PersistedAssemblyBuilder(new AssemblyName("TaskGardenHost"), typeof(object).Assembly);
			TypeBuilder program = ab.DefineDynamicModule("TaskGardenHost").DefineType("Program", TypeAttributes.NotPublic | TypeAttributes.Sealed | TypeAttributes.Abstract);
			MethodBuilder main = program.DefineMethod("Main", MethodAttributes.Private | MethodAttributes.Static, typeof(void), new Type[] { typeof(string[]) });
			ILGenerator il = main.GetILGenerator();
			// The module's file path is baked in as a literal, so the host works only while the
			// assembly stays at that path.
			il.Emit(OpCodes.Ldstr, method.Module.FullyQualifiedName);
			il.Emit(OpCodes.Call, typeof(Assembly).GetMethod("LoadFrom", new Type[] { typeof(string) }));
			il.Emit(OpCodes.Ldstr, method.DeclaringType.FullName);
			il.Emit(OpCodes.Callvirt, typeof(Assembly).GetMethod("GetType", new Type[] { typeof(string) }));
			il.Emit(OpCodes.Ldstr, method.Name);
			// The binding flags are pushed as their integer value, which GetMethod receives as
			// BindingFlags.
			il.Emit(OpCodes.Ldc_I4, (int)(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Static));
			il.Emit(OpCodes.Callvirt, typeof(Type).GetMethod("GetMethod", new Type[] { typeof(string), typeof(BindingFlags) }));
			// A null target, since the method is static.
			il.Emit(OpCodes.Ldnull);
			// Three slots: 0 holds the boxed loading strategy, 1 stays null, and 2 holds Main's
			// args.
			il.Emit(OpCodes.Ldc_I4_3);
			il.Emit(OpCodes.Newarr, typeof(object));
			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Ldc_I4_0);
			il.Emit(OpCodes.Ldc_I4, (int)loadingStrategy);
			il.Emit(OpCodes.Box, typeof(int));
			il.Emit(OpCodes.Stelem_Ref);
			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Ldc_I4_2);
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Stelem_Ref);
			il.Emit(OpCodes.Callvirt, typeof(MethodBase).GetMethod("Invoke", new Type[] { typeof(object), typeof(object[]) }));
			// Discards Invoke's return value so the stack is empty at ret.
			il.Emit(OpCodes.Pop);
			il.Emit(OpCodes.Ret);
			// The type must be completed before GenerateMetadata can serialize it.
			program.CreateType();
			MetadataBuilder metadata = ab.GenerateMetadata(out BlobBuilder ilStream, out BlobBuilder fieldData);
			BlobBuilder pe = new BlobBuilder();
			// The requested platform goes into the header: x64 as a 64-bit image, x86 as one that must
			// run in a 32-bit process.
			PEHeaderBuilder header = targetPlatform == "anycpu" ? PEHeaderBuilder.CreateExecutableHeader()
				: new PEHeaderBuilder(targetPlatform == "x64" ? Machine.Amd64 : Machine.I386, imageCharacteristics: Characteristics.ExecutableImage);
			// The entry point is Main's metadata token. x86 also sets Requires32Bit, and the other
			// platforms are IL-only.
			new ManagedPEBuilder(header, new MetadataRootBuilder(metadata), ilStream, fieldData, entryPoint: MetadataTokens.MethodDefinitionHandle(main.MetadataToken),
				flags: targetPlatform == "x86" ? CorFlags.ILOnly | CorFlags.Requires32Bit : CorFlags.ILOnly).Serialize(pe);
			if (OperatingSystem.IsWindows())
			{
				using (FileStream file = File.Create(fileName))
					pe.WriteContentTo(file);
				return;
			}
			// Elsewhere the program runs on the dotnet host, so fileName becomes a launcher script that
			// runs the program and its runtime settings beside it (HostFiles).
			using (FileStream file = File.Create(fileName + HostFiles[0]))
				pe.WriteContentTo(file);
			// Names the running major and minor version with patch 0. For example, running on
			// 8.0.x writes 8.0.0, which the host's default roll-forward resolves to an installed
			// patch.
			File.WriteAllText(fileName + HostFiles[1], "{\"runtimeOptions\":{\"framework\":{\"name\":\"Microsoft.NETCore.App\",\"version\":\"" + Environment.Version.Major + "." + Environment.Version.Minor + ".0\"}}}");
			// The runtime directory sits three levels below the dotnet install root
			// (shared/Microsoft.NETCore.App/<version>), so going up three levels finds the dotnet
			// executable.
			string host = Path.GetFullPath(Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "..", "..", "..", "dotnet"));
			// $0 makes the companion files resolve next to the path the script was run by. For
			// example, /tmp/host runs /tmp/host.dll with /tmp/host.runtimeconfig.json and forwards
			// every argument.
			File.WriteAllText(fileName, "#!/bin/sh\nexec \"" + host + "\" exec --runtimeconfig \"$0" + HostFiles[1] + "\" \"$0" + HostFiles[0] + "\" \"$@\"\n");
			// Sets the mode to owner read, write and execute only, replacing the mode File.Create
			// gave it.
			File.SetUnixFileMode(fileName, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
		}
	}
}
