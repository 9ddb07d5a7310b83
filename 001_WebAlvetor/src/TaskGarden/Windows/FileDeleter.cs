/*
 * Deletes files and directories, either right away with errors ignored or later through a detached
 * shell process. DeleteWithDelay builds a delete command, probes once per process whether the
 * shell accepts the timeout form of its wait, and starts a shell that waits about numSeconds
 * before running the command.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden.Windows {
    internal sealed class FileDeleter {
        string _path;
        static int _supportsTimeout;

        public FileDeleter(string path) {
            _path = path;
        }

        /// <summary>
        /// Event-handler signatures so deletion can be hooked to events; all errors are swallowed.
        /// </summary>
        public void HandleDeleteFile(object sender, EventArgs e) {
            try {
                File.Delete(_path);
            } catch {
            }
        }

        public void HandleDeleteDirectory(object sender, EventArgs e) {
            try {
                Directory.Delete(_path, true);
            } catch {
            }
        }

        public static void DeleteSilently(string path) {
            SafePInvoke.DeleteFile(path);
        }

        /// <summary>
        /// Throws FileNotFoundException if the path is neither a file nor a directory. The shell is
        /// started without waiting, so this returns before anything is deleted.
        /// </summary>
        public static void DeleteWithDelay(string path, int numSeconds) {
            Process p;
            string working = null;
            string command;
            if (File.Exists(path)) {
                command = string.Format(CultureInfo.InvariantCulture, @"del /q ""{0}""", path);
            } else if (Directory.Exists(path)) {
                //
                // Move the directory to an unused random name next to it, then remove it.
                //
                string dir = Path.GetDirectoryName(path);

                int num = 0;
                string final;
                string name;
                // Picks a random name beside the directory, trying at most five times; after the
                // fifth try the last name is used even if taken.
                do {
                    name = Guid.NewGuid().ToString();
                    final = Path.Combine(dir, name);
                } while ((++num < 5) && (File.Exists(final) || Directory.Exists(final)));
                command = string.Format(CultureInfo.InvariantCulture, @"(del /s /a >NUL) & (echo E | move ""{0}"" ""{1}"") & (rd /s /q ""{2}"")", path, final, final);

                path = Utils.GetFullPath(path);
                string current = System.Environment.CurrentDirectory;
                // If the current directory is the target or lies inside it, the shell runs in the
                // parent. For C:\a\b, current C:\a\b\c matches, since C:\a\b\c has a separator at
                // index 6, while C:\a\bc does not.
                if (current.StartsWith(path, StringComparison.OrdinalIgnoreCase)) {
                    //
                    // Don't run inside the directory being removed
                    //
                    if ((current.Length <= path.Length) || (current[path.Length] == Path.DirectorySeparatorChar)) {
                        working = dir;
                    }
                }
            } else {
                throw new FileNotFoundException(path + " doesn't exist.");
            }
            string shell = Environment.GetEnvironmentVariable("ComSpec");

            //
            // Check once whether the shell supports the timeout form
            //
            if (0 == _supportsTimeout) {
                using (p = new Process()) {
                    try {
                        p.StartInfo.FileName = shell;
                        p.StartInfo.Arguments = @"/c ping -n 2 127.0.0.1 >NUL && printf --t >NUL || printf %~dpnx0 >NUL";
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.CreateNoWindow = true;
                        p.Start();
                        if (p.WaitForExit(5000) && (0 == p.ExitCode)) {
                            Interlocked.CompareExchange(ref _supportsTimeout, 1, 0);
                        }
                    } catch {
                        // ignore
                    } finally {
                        if (!p.HasExited) {
                            try {
                                p.Kill();
                            } catch {}
                        }
                        p.Close();
                        Interlocked.CompareExchange(ref _supportsTimeout, 2, 0);
                    }
                }
            }

            string arguments = string.Format(CultureInfo.InvariantCulture, (1 == _supportsTimeout) ? @"/c ping -n {0} --timeout=1000000 127.0.0.1 >NUL & ({1})" : @"/c ping -n {0}.8 127.0.0.1 >NUL & ({1})", numSeconds, command);
            p = new Process();
            try {
                p.StartInfo.FileName = shell;
                p.StartInfo.Arguments = arguments;
                if (null != working) {
                    p.StartInfo.WorkingDirectory = working;
                }
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // Close releases only this process's handle; the shell keeps running.
                p.Close();
            } finally {
                p.Dispose();
            }
        }
    }
}
