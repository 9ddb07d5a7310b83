using System;
using System.ComponentModel;
using System.Security.AccessControl;
using System.IO;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core {
  /// <summary>
  /// A named system semaphore shared by every process that uses the same folder. Each holder takes
  /// one count, so after a release the count shows whether any other holder remains.
  /// </summary>
  internal struct RpcFolderGuard {

    /// <summary>
    /// The initial count is max minus 256, which leaves headroom for Release to report counts
    /// without overflowing.
    /// </summary>
    private const int initSemaphoreCount = int.MaxValue - 256;

    private Semaphore _semaphore;
    private bool _waited;
    private string _countName;

    public void Start(string folderToDelete) {
      if (folderToDelete == null) return;

      // The hash is kept in full and the folder name is truncated, so names stay unique within the
      // 260-character limit. String.GetHashCode is randomized per process in .NET 6, so processes
      // may not derive the same name.
      // string.GetHashCode differs from process to process, so the name is hashed by content.
      var prefix = BitConverter.ToUInt32(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(folderToDelete)), 0).ToString();
      var shortName = Path.GetFileName(folderToDelete);
      // Semaphore name length has a limit of 260, some shenanigans to ensure
      // the hash part is always passed in full
      var overhead = 10 /* "Global\\TG_" */ + prefix.Length;
      if (shortName.Length + overhead > 260) {
        shortName = shortName.Substring(0, 260 - overhead);
      }
      prefix = @"Global\TG_" + shortName + prefix;

      // Outside Windows there are no named semaphores: a named mutex guards a count file instead.
      if (!OperatingSystem.IsWindows()) {
        _countName = prefix;
        Count(prefix, 1);
        _waited = true;
        return;
      }

      try {
        _semaphore = new Semaphore(initSemaphoreCount, initSemaphoreCount, prefix);
        _waited = _semaphore.WaitOne();
      }
      catch (Win32Exception exc) {
        // E_FAIL and access-denied errors leave the guard inactive. End then returns true.
        if (exc.ErrorCode != -2147467259) {
          throw;
        }
      }
      catch (UnauthorizedAccessException) {
      }
    }

    public bool End() {
      if (_countName != null) {
        var last = Count(_countName, -1) == 0;
        _countName = null;
        _waited = false;
        return last;
      }
      if (_semaphore == null) return true;

      var retVal = true;
      if (_waited) {
        var releaseCount = _semaphore.Release();
        // After the release, the previous count plus one equals the initial count only when no
        // other process still holds the semaphore. The return value is false when others remain.
        if (releaseCount + 1 != initSemaphoreCount) {
          retVal = false;
        }
        _waited = false;
      }

      _semaphore.Dispose();
      _semaphore = null;

      return retVal;
    }

    /// <summary>Adds delta to the number of guards on the folder and gives back the new number.</summary>
    private static int Count(string name, int delta) {
      using (var mutex = new Mutex(false, name)) {
        mutex.WaitOne();
        try {
          var file = Path.Combine(Path.GetTempPath(), name.Substring(@"Global\".Length) + ".count");
          var n = (File.Exists(file) ? int.Parse(File.ReadAllText(file)) : 0) + delta;
          if (n > 0) File.WriteAllText(file, n.ToString()); else File.Delete(file);
          return n;
        }
        finally {
          mutex.ReleaseMutex();
        }
      }
    }
  }
}
