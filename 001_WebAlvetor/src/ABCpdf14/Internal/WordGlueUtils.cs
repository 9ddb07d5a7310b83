/*
 * Locates and loads the WordGlue assembly once per process and resolves types from it by name. The
 * private constructor tries, in turn, a configured DLL path, then names built from the highest
 * candidate number found beside this assembly and the runtime's major version, then a scan of
 * Program Files folders. Every candidate must pass CheckVersion. GetInstance caches the result,
 * including a null assembly when nothing was found, and GetWordGlueType and Read rely on it. Read
 * renders a Word file into a Doc through WordGlueDoc.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
namespace WebAlvetor.ABCpdf14.Internal;

public sealed class WordGlueUtils
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static volatile WordGlueUtils? instance;
  public readonly Assembly? Assembly;
  public readonly string? Namespace;

  /// <summary>
  /// Any exception during the search is swallowed, leaving Assembly and Namespace null so
  /// WordGlueInstalled reports false instead of throwing.
  /// </summary>
  private WordGlueUtils()
  {
    try
    {
      this.Assembly = CheckVersion(LoadFromConfiguration());
      if ((object) this.Assembly == null)
      {
        int glueCandidates = FindWordGlueCandidates();
        int major = Environment.Version.Major;
        // On runtimes with a major version above 4, the name uses the runtime major and then one
        // less; for example, candidates 3 on runtime 8 tries "v3.|8" and then "v3.|7". Otherwise
        // the suffix depends on whether the candidate number is 2.
        if (major > 4)
        {
          this.Assembly = CheckVersion(LoadFromFolder($"v{glueCandidates}.|{major}"));
          if ((object) this.Assembly == null)
            this.Assembly = CheckVersion(LoadFromFolder($"v{glueCandidates}.|{major - 1}"));
        }
        else
        {
          string str = glueCandidates == 2 ? ".NET" : "Ready";
          this.Assembly = CheckVersion(LoadFromFolder($"v{glueCandidates}.|{str}"));
        }
      }
      if ((object) this.Assembly == null)
        this.Assembly = CheckVersion(LoadFromFolder());
      if ((object) this.Assembly != null)
      {
        int major = this.Assembly.GetName().Version.Major;
        // Below major 3 the namespace prefix is "WordGlue."; otherwise the digit is replaced, so
        // major 4 gives "WordGlue.V4.".
        this.Namespace = major < 3 ? "WordGlue." : "WordGlue.V3.".Replace("3", major.ToString());
      }
    }
    catch (Exception ex)
    {
    }
  }

  public static bool WordGlueInstalled => GetInstance().Assembly != null;

  public static Version? WordGlueVersion => GetInstance().Assembly?.GetName().Version;

  /// <summary>
  /// Case-sensitive and expects the leading dot, unlike WordApplication.CanHandleExtension.
  /// </summary>
  public static bool IsWordGlueExtension(string? ext)
  {
    return ext == ".docx" || ext == ".docm";
  }

  public static void Read(Doc doc, string path)
  {
    XFont.Store fontStore1 = doc.FontStore;
    WordGlueDoc wordGlueDoc = new WordGlueDoc(path);
    try
    {
      doc.FontStore = (XFont.Store) null;
      IDisposable disposable = wordGlueDoc.Render((object) doc);
      if (disposable == null)
        return;
      if (doc.FontStore == null && !(WordGlueVersion >= new Version(4, 0, 0, 2)))
      {
        doc.AddDisposable(disposable);
      }
      else
      {
        disposable.Dispose();
      }
    }
    finally
    {
      wordGlueDoc.Dispose();
      doc.FontStore = fontStore1;
    }
  }

  /// <summary>
  /// Double-checked locking: the volatile field is first read without a lock and then rechecked
  /// under it. The memory barrier makes the constructor's writes visible before the instance is
  /// published. Because the constructor never throws, a failed search is cached and not retried.
  /// </summary>
  private static WordGlueUtils GetInstance()
  {
    WordGlueUtils wordGlueUtils = WordGlueUtils.instance;
    if (wordGlueUtils == null)
    {
      lock (typeof (WordGlueUtils))
      {
        wordGlueUtils = WordGlueUtils.instance;
        if (wordGlueUtils == null)
        {
          wordGlueUtils = new WordGlueUtils();
          Thread.MemoryBarrier();
          wordGlueUtils = WordGlueUtils.instance = wordGlueUtils;
        }
      }
    }
    return wordGlueUtils;
  }

  /// <summary>
  /// Scans the folders of the assembly's CodeBase and Location (one folder if they match) for
  /// WordGlue*.dll files whose names contain a fixed marker. For each, it takes the part before the
  /// marker and parses from its first digit to the end; a prefix "WordGlue5" yields 5. Returns the
  /// largest value, or 0 when none parses.
  /// </summary>
  internal static int FindWordGlueCandidates()
  {
    HashSet<string> stringSet = new HashSet<string>();
    string fileName;
    int startIndex;
    Assembly executingAssembly = Assembly.GetExecutingAssembly();
    stringSet.Add(Path.GetDirectoryName(new Uri(executingAssembly.GetName().CodeBase).LocalPath));
    stringSet.Add(Path.GetDirectoryName(executingAssembly.Location));
    int num1 = 0;
    foreach (string path in stringSet)
    {
      foreach (string file in Directory.GetFiles(path, "WordGlue*.dll"))
      {
        fileName = Path.GetFileName(file);
        startIndex = fileName.IndexOf("46E2F15F-D30E-4F1E-A5F5-8C2BFF42-");
        if (startIndex != -1)
        {
          fileName = fileName.Substring(0, startIndex);
          startIndex = fileName.IndexOfAny(new char[10]
          {
            '0',
            '1',
            '2',
            '3',
            '4',
            '5',
            '6',
            '7',
            '8',
            '9'
          });
          if (startIndex != -1)
          {
            int result = 0;
            int.TryParse(fileName.Substring(startIndex), out result);
            if (result > num1)
              num1 = result;
          }
        }
      }
    }
    return num1;
  }

  /// <summary>
  /// Tries Program Files first, then the other Program Files folder for the process bitness. That
  /// is ProgramFilesX86 (or the ProgramFiles(x86) variable) in a 64-bit process, and the
  /// ProgramW6432 variable in a 32-bit one. Returns null when the folder exists in neither.
  /// </summary>
  internal static string? FindWordGlueDirectory(string wordGlueProgramPath)
  {
    string folderPath = SafeUtils.Environment_GetFolderPath(Environment.SpecialFolder.ProgramFiles);
    if (folderPath != null)
    {
      string path = Path.Combine(folderPath, wordGlueProgramPath);
      if (Directory.Exists(path))
        return path;
    }
    if (IntPtr.Size > 4)
    {
      folderPath = SafeUtils.Environment_GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
      if (string.IsNullOrEmpty(folderPath))
        folderPath = SafeUtils.GetEnvironmentVariable("ProgramFiles(x86)");
    }
    else
    {
      folderPath = SafeUtils.GetEnvironmentVariable("ProgramW6432");
    }
    if (folderPath != null)
    {
      string path = Path.Combine(folderPath, wordGlueProgramPath);
      if (Directory.Exists(path))
        return path;
    }
    return (string) null;
  }

  /// <summary>
  /// Walks install folders from Word-Glue-9.9 down to 3.0. Within each folder found, it walks
  /// runtime majors from the current one down to 4 and digits from 9 down to 3. On runtime 8 with
  /// digit 9 it tries {dir}\8\9.8\DotNetWordGlue.dll, then {dir}\9.8\DotNetWordGlue.dll; for
  /// runtime 4 the sub-folder is just the digit. The search stops at the first existing file.
  /// </summary>
  private static Assembly? LoadFromFolder()
  {
    for (int index1 = 9; index1 >= 3; --index1)
    {
      for (int index2 = 9; index2 >= 0; --index2)
      {
        string? glueDirectory = FindWordGlueDirectory($"Word-Glue-{index1}.{index2}-for-.NET ABCpdf");
        if (glueDirectory != null)
        {
          int major = Environment.Version.Major;
          for (int index3 = major; index3 >= 4; --index3)
          {
            for (int index4 = 9; index4 >= 3; --index4)
            {
              string str = index3 > 4 ? $"{index4}.{index3}" : $"{index4}";
              string path = Path.Combine(glueDirectory, $"{index3}\\{str}\\DotNetWordGlue.dll");
              if (File.Exists(path))
                return LoadFromFolder2(path);
              path = Path.Combine(glueDirectory, $"{str}\\DotNetWordGlue.dll");
              if (File.Exists(path))
                return LoadFromFolder2(path);
            }
          }
        }
      }
    }
    return (Assembly) null;
  }

  private static Assembly? LoadFromConfiguration()
  {
    string prefString = NSettings.GetPrefString("wordglue-dll");
    if (!string.IsNullOrEmpty(prefString))
    {
      prefString = XPath.GetFullPath(prefString);
      if (File.Exists(prefString))
        return LoadFromFile(prefString);
    }
    return (Assembly) null;
  }

  /// <summary>
  /// Treats the argument as an assembly name for Assembly.Load, not a file path; any load failure
  /// yields null.
  /// </summary>
  private static Assembly? LoadFromFolder(string? path)
  {
    if (!string.IsNullOrEmpty(path))
    {
      try
      {
        return Assembly.Load(path);
      }
      catch
      {
      }
    }
    return (Assembly) null;
  }

  /// <summary>
  /// Loads the full path if the file exists, and failing that tries the bare file name with
  /// LoadFrom.
  /// </summary>
  private static Assembly? LoadFromFolder2(string? path)
  {
    Assembly? folder = (Assembly) null;
    if (!string.IsNullOrEmpty(path))
    {
      if (folder == null && File.Exists(path))
        folder = LoadFromFile(path);
      if (folder == null)
        folder = LoadFromFile(Path.GetFileName(path));
    }
    return folder;
  }

  private static Assembly? CheckVersion(Assembly? a)
  {
    if (a != null)
    {
      AssemblyName name = a.GetName();
      if (name == null || !name.Name.Contains("V3"))
        return (Assembly) null;
      Version version = name.Version;
      if (version.Major * 1000 + version.Minor * 100 + version.Build * 10 + version.Revision < 2001)
        return (Assembly) null;
    }
    return a;
  }

  /// <summary>
  /// A missing assembly and a missing type each raise a PDFException with installation guidance;
  /// the type name is prefixed with the namespace chosen in the constructor.
  /// </summary>
  public static Type GetWordGlueType(string name)
  {
    WordGlueUtils wordGlueUtils = WordGlueUtils.GetInstance();
    if (wordGlueUtils.Assembly == null)
      throw PDFException.Create("WordGlue is missing.\r\nThe WordGlue .NET and MS Word components are required to create PDFs from Word files.\r\nPlease check your installation instructions.");
    Type type = wordGlueUtils.Assembly.GetType(wordGlueUtils.Namespace + name);
    if (type == (Type) null)
      throw PDFException.Create(string.Format("'{0}' was not found in WordGlue library.\r\nWord cannot be instanced.\r\nIt is likely that the WordGlue installed is too old.\r\nPlease check your installation instructions.", (object) (wordGlueUtils.Namespace + name)));
    return type;
  }

  /// <summary>
  /// Any LoadFrom failure is swallowed and reported as null.
  /// </summary>
  private static Assembly? LoadFromFile(string path)
  {
    try
    {
      return Assembly.LoadFrom(path);
    }
    catch
    {
    }
    return (Assembly) null;
  }
}
