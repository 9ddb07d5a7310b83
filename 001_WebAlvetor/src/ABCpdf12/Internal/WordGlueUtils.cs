/*
 * Finds and loads a WordGlue assembly once per process and renders documents through it by
 * reflection. WordGlueUtils builds a single cached instance. That instance first looks for a
 * versioned C_Document.dll under Program Files, trying folder suffixes 9 down to 0, and otherwise
 * looks for WordGlue72.dll; it records the loaded assembly and the namespace prefix its types use.
 * GetWordGlueType resolves a type name against that pair, and WordGlueDoc uses it to create a
 * C_Document for a path and to call its vRender and Dispose methods. WordUtils reports the
 * installed Word version and file information.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Threading;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// Wraps one reflected C_Document: the constructor creates it from the path and looks up
	/// vRender(object) and the parameterless Dispose, which Render and Dispose invoke. Construction
	/// throws when no acceptable WordGlue assembly was loaded.
	/// </summary>
	internal sealed class WordGlueDoc : IDisposable
	{
		public WordGlueDoc(string path)
		{
			Type GlueType = WordGlueUtils.GetWordGlueType("C_Document");
			docWordGlue = Activator.CreateInstance(GlueType, path);
			renderWordGlue = GlueType.GetMethod("vRender", new Type[] { typeof(Object) });
			disposeWordGlue = GlueType.GetMethod("Dispose", new Type[0]);
		}

		public void Render(object doc)
		{
			renderWordGlue.Invoke(docWordGlue, new object[] { doc });
		}

		public void Dispose()
		{
			disposeWordGlue.Invoke(docWordGlue, new object[0]);
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly object docWordGlue;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly MethodInfo renderWordGlue;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly MethodInfo disposeWordGlue;
	}

	public sealed class WordGlueUtils
	{
		#region fields

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static volatile WordGlueUtils instance;
		/// <summary>
		/// Null when no acceptable assembly was found; Namespace is then null too, and
		/// GetWordGlueType throws.
		/// </summary>
		public readonly Assembly Assembly;
		public readonly string Namespace;

		#endregion

		#region private

		private WordGlueUtils()
		{
			const string versionedPath = "SwiftReader.0/NDoc/C_Document.dll";
			string wordglueLocation = null;
			// Tries versioned folders from the highest suffix down and stops at the first file
			// that exists. For i = 9 the path becomes SwiftReader.09/NDoc/C_Document.dll.
			for (int i = 9; i >= 0; --i)
			{
				wordglueLocation = FindWordGlueAssembly(versionedPath.Replace(".0", $".0{i}"));
				if (wordglueLocation != null)
				{
					break;
				}
			}

			// The versioned assembly is used if it loads and passes the version check. Its
			// namespace prefix differs from the WordGlue72 one, so type lookups follow whichever
			// assembly was chosen.
			var versionedAssembly = GetValidWordGlueAssembly(wordglueLocation, Path.GetFileName(versionedPath), @"ABCpdf12.Internal.SwiftReader.%d.Ndoc.C_Document_%d.dll");
			if (versionedAssembly != null)
			{
				Assembly = versionedAssembly;
				Namespace = @"ABCpdf12.Internal.SwiftReader.0.Ndoc.C_Document_0_";

				return;
			}

			// Falls back to WordGlue72.dll. If that also fails, both fields stay null and the
			// instance is still cached, so the search is not repeated.
			wordglueLocation = FindWordGlueAssembly("WordGlue72.dll");
			var regularAssembly = GetValidWordGlueAssembly(wordglueLocation, Path.GetFileName("WordGlue72.dll"), @"ABCpdf12.Internal.WordGlue72.dll");
			if (regularAssembly != null)
			{
				Assembly = regularAssembly;
				Namespace = @"ABCpdf12.Internal.";

				return;
			}
		}

		public static bool WordGlueInstalled => GetWordGlueUtils().Assembly != null;
		public static Version WordGlueVersion
		{
			get
			{
				var asm = GetWordGlueUtils().Assembly;
				return asm == null ? null : asm.GetName().Version;
			}
		}

		/// <summary>
		/// Determines if this extension is handled by Wordglue
		/// </summary>
		public static bool IsWordGlueExtension(string ext)
		{
			// The comparison is exact and case-sensitive, so ".DOCX" returns false.
			if (ext == ".docx" || ext == ".rtf") return true;
			return false;
		}

		public static void Read(Doc doc, string path)
		{
			// The using block disposes the glue document even when rendering throws.
			using (var wdoc = new WordGlueDoc(path))
			{
				wdoc.Render(doc);
			}
		}

		/// <summary>
		/// Thread-safe instance accessors.
		/// </summary>
		private static WordGlueUtils GetWordGlueUtils()
		{
			// Lazy instantiation combined with double-checked locking
			// http://en.wikipedia.org/wiki/Double-checked_locking
			// http://msdn.microsoft.com/en-us/library/ff650316.aspx
			WordGlueUtils result = instance;
			if (result == null)
			{
				lock (typeof(WordGlueUtils))
				{
					result = instance;
					if (result == null)
					{
						result = new WordGlueUtils();
						// The barrier keeps the constructor's writes ahead of publishing instance;
						// the second null check inside the lock stops two threads from both
						// constructing an instance.
						Thread.MemoryBarrier();
						instance = result;
					}
				}
			}

			return result;
		}
		#endregion

		#region internal

		/// <summary>
		/// Returns the full path of the relative path under the native Program Files folder, or
		/// else under the other one. That is the x86 folder in a 64-bit process (special folder
		/// first, then the environment variable) or ProgramW6432 in a 32-bit one. Returns null when
		/// neither file exists.
		/// </summary>
		internal string FindWordGlueAssembly(string x64AssemblyPath)
		{
			string programFiles = SafeUtils.Environment_GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			if (programFiles != null)
			{
				programFiles = Path.Combine(programFiles, x64AssemblyPath);
				if (File.Exists(programFiles)) return programFiles;
			}

			if (IntPtr.Size > 4)
			{
				programFiles = SafeUtils.Environment_GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
				if (string.IsNullOrEmpty(programFiles))
				{
					programFiles = SafeUtils.GetEnvironmentVariable("ProgramFiles(x86)");
				}
			}
			else
			{
				programFiles = SafeUtils.GetEnvironmentVariable("ProgramW6432");
			}
			if (programFiles != null)
			{
				programFiles = Path.Combine(programFiles, x64AssemblyPath);
				if (File.Exists(programFiles))
				{
					return programFiles;
				}
			}

			return null;
		}

		/// <summary>
		/// Tries these sources in order: a custom path from preferences, used only when its file
		/// name equals assemblyFileName; Assembly.Load by resourceName; LoadFrom at the found
		/// location; LoadFrom with the bare file name. The first success is then version-checked.
		/// </summary>
		private static Assembly GetValidWordGlueAssembly(string location, string assemblyFileName, string resourceName)
		{
			Assembly result = null;
			if (result == null)
			{
				string customWordglueLocation = NSettings.GetPrefString(NSettings.kWordGluePath);
				if (!string.IsNullOrEmpty(customWordglueLocation) && File.Exists(customWordglueLocation) &&
					string.Compare(Path.GetFileName(customWordglueLocation), assemblyFileName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					try
					{
						customWordglueLocation = XPath.GetFullPath(customWordglueLocation);
						result = Assembly.LoadFrom(customWordglueLocation);
					}
					catch
					{
						// either path or custom WordGlue assembly location may be invalid
					}
				}
			}

			if (result == null)
			{
				try
				{
					result = Assembly.Load(resourceName); // in case it was installed natively
				}
				catch
				{
				}
			}

			if (result == null && location != null && File.Exists(location))
			{
				result = LoadWordGlueAssemblySafe(location);
			}

			// fallback, not sure if it is really relevant anymore
			if (result == null && location != null)
			{
				result = LoadWordGlueAssemblySafe(Path.GetFileName(location));
			}

			if (result != null)
			{
				Version v = result.GetName().Version;
				if (v.Major * 1000 + v.Minor * 100 + v.Build * 10 + v.Revision < 2001)
				{
					result = null;
				}
			}

			return result;
		}

		public static Type GetWordGlueType(string name)
		{
			var wg = GetWordGlueUtils();
			if (wg.Assembly == null)
			{
				throw PDFException.Create(TranslatedTextId.TechNAL); // could not find WordGlue72.dll or it is invalid
			}

			// The full type name is the namespace prefix joined directly to name, for example
			// "ABCpdf12.Internal." + "C_Document"; a type that is not found throws with that full
			// name.
			var type = wg.Assembly.GetType(wg.Namespace + name);
			if (type == null)
			{
				throw PDFException.Create(string.Format(TranslatedTextId.TechZAL, wg.Namespace + name));
			}

			return type;
		}

		private static Assembly LoadWordGlueAssemblySafe(string path)
		{
			try
			{
				return Assembly.LoadFrom(path);
			}
			catch
			{
				// ignore errors
			}

			return null;
		}
		#endregion
	}

	/// <summary>
	/// NO NORMAL USE NO USER SERVICEABLE PARTS INSIDE
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class WordUtils
	{
		/// <summary>
		/// NORMAL USE STOP READING
		/// </summary>
		public static Version GetVersion()
		{
			// Delegates to MSOfficeUtils for the Word application version.
			return MSOfficeUtils.GetAppVersion(MSOfficeAppType.Word);
		}

		/// <summary>
		/// NORMAL USE STOP READING
		/// </summary>
		public static FileVersionInfo GetFileVersionInfo()
		{
			// the specific area that delivers the (publicly) expected information is somewhat
			// vague, and has limited public access, so this seems to be cleanest way to
			// access this information
			return MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.Word).FileVersion;
		}
	}
}
