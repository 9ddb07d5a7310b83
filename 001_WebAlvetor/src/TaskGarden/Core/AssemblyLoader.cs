using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>Where and how the helper process finds the assemblies of the calls it runs.</summary>
	internal abstract class AssemblyLoader
	{
		public LoadingStrategy LoadingStrategy;
		public string BaseDir;
		public readonly List<string> Folders = new List<string>();
	}

	/// <summary>
	/// Resolves assemblies by full name from the base folder, the caller's folders and the current
	/// directory, loading them as the loading strategy says.
	/// </summary>
	internal sealed class AssemblyResolver : AssemblyLoader
	{
		readonly Dictionary<string, Assembly> _cache;

		public AssemblyResolver(LoadingStrategy loadingStrategy, Func<Dictionary<string, Assembly>> removeAsmResolve)
		{
			LoadingStrategy = loadingStrategy;
			// The generated host may hand over the assemblies its own resolver loaded.
			_cache = (removeAsmResolve == null ? null : removeAsmResolve()) ?? new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
		}

		public Assembly Resolve(object sender, ResolveEventArgs args)
		{
			lock (_cache) {
				Assembly asm;
				if (_cache.TryGetValue(args.Name, out asm)) {
					return asm;
				}
				foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies()) {
					if (_cache.Comparer.Equals(loaded.FullName, args.Name)) {
						return loaded;
					}
				}
				string name = new AssemblyName(args.Name).Name;
				List<string> folders = new List<string>();
				folders.Add(BaseDir);
				folders.AddRange(Folders);
				folders.Add(Environment.CurrentDirectory);
				foreach (string folder in folders) {
					if (string.IsNullOrEmpty(folder)) {
						continue;
					}
					foreach (string ext in new string[] { ".dll", ".exe" }) {
						string path = Path.Combine(folder, name + ext);
						if (!File.Exists(path)) {
							continue;
						}
						asm = LoadingStrategy == LoadingStrategy.LoadBytes ? Assembly.Load(File.ReadAllBytes(path)) : Assembly.LoadFrom(path);
						_cache[args.Name] = asm;
						return asm;
					}
				}
				return null;
			}
		}
	}

	/// <summary>
	/// Names types for the formatter: types of the core library travel without their assembly name,
	/// all others with it.
	/// </summary>
	internal sealed class MirinorBinder : SerializationBinder
	{
		public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
		{
			assemblyName = serializedType.Assembly == typeof(object).Assembly ? string.Empty : null;
			typeName = null;
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			if (string.IsNullOrEmpty(assemblyName)) {
				return typeof(object).Assembly.GetType(typeName) ?? Type.GetType(typeName);
			}
			return Assembly.Load(assemblyName).GetType(typeName);
		}
	}
}
