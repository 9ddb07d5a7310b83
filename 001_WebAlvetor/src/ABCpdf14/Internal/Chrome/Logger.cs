/*
 * Appends formatted lines to a log file while logfile is set. The first write deletes any existing
 * file, so the log starts empty.
 */
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Chrome {
internal static class Logger {
	static string logfile;
	static int firstrun = 0;
	
	public static void Log(string format, params object[] args) {
		if (logfile == null)
			return;
		
		// The lock is on the path string, so writes from different threads cannot interleave.
		lock(logfile) {
			// firstrun goes up on every call, so only the first call can delete the file.
			if ((firstrun++ == 0) && File.Exists(logfile))
				File.Delete(logfile);
			string s = string.Format(format, args);
            using (StreamWriter sw = File.AppendText(logfile))
            {
                sw.WriteLine(s);
            }
		}
	}
    public static void LogMessage(string format, ABCChromeMessage msg) {
        if (logfile == null)
            return;

        lock (logfile) {
            if ((firstrun++ == 0) && File.Exists(logfile))
                File.Delete(logfile);
            // The message is serialized into the single format argument.
            string s = string.Format(format, msg.Serialize());
            using (StreamWriter sw = File.AppendText(logfile)) {
                sw.WriteLine(s);
            }
        }
    }
}
}
