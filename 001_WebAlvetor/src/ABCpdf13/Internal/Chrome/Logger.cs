/*
 * Appends formatted diagnostic lines to LogFile and does nothing while LogFile is null. The first
 * call deletes any existing file, so each run starts with an empty log. Each write opens, appends
 * to and closes the file under a lock on the LogFile string.
 */
using System.IO;

namespace WebAlvetor.ABCpdf13.Internal.Chrome
{
    internal static class Logger
    {
        private static string LogFile;
        private static int LogLines;

        public static void Log(string format, params object[] args)
        {
            if (LogFile == null)
                return;
            lock (LogFile)
            {
                if( LogLines++ == 0 && File.Exists(LogFile))
                    File.Delete(LogFile);

                string s = string.Format(format, args);
                using (StreamWriter w = File.AppendText(LogFile))
                    w.WriteLine(s);
            }
        }

        public static void LogMessage(string format, ABCChromeMessage msg)
        {
            if (LogFile == null)
                return;
            lock (LogFile)
            {
                if (LogLines++ == 0 && File.Exists(LogFile))
                    File.Delete(LogFile);

                // The message's serialized text fills the single placeholder in format.
                string s = string.Format(format, msg.Serialize());
                using (StreamWriter w = File.AppendText(LogFile))
                    w.WriteLine(s);
            }
        }
    }
}
