using messenger_6.Common;
using System.IO;
using System.Text;

namespace messenger_6_logging
{
    /// <summary>
    /// How serious a logged error is. Both spellings of the lowest level are used by callers.
    /// </summary>
    public enum ErrorSeverity
    {
        Informational,
        Low,
        LOW = Low,
        Medium,
        Error,
        Critical
    }

    /// <summary>
    /// Writes the client's log to a daily file under the application data folder. The level set
    /// in the settings (LoggingLevel) decides what is written: None writes nothing,
    /// WarningsErrors writes errors and exceptions, Debug and Trace also write debug lines.
    /// </summary>
    public class LogHelper
    {
        private static readonly object fileLock = new object();
        private LoggingLevel level;

        public LogHelper(string logFolder, int logLevel)
        {
            LogFolder = logFolder;
            level = (LoggingLevel)logLevel;
        }

        public string LogFolder { get; }

        public void UpdatedLogLevel(int logLevel)
        {
            level = (LoggingLevel)logLevel;
        }

        public void Write(string message)
        {
            Append("INFO", message);
        }

        public void WriteDebug(string message, string source = null, string method = null, string detail = null)
        {
            if (level == LoggingLevel.Debug || level == LoggingLevel.Trace)
            {
                Append("DEBUG", Join(message, source, method, detail));
            }
        }

        public void WriteError(string message, ErrorSeverity severity = ErrorSeverity.Error, string source = null, string method = null, string detail = null)
        {
            if (level != LoggingLevel.None)
            {
                Append("ERROR " + severity, Join(message, source, method, detail));
            }
        }

        public void WriteException(Exception exception, ErrorSeverity severity = ErrorSeverity.Error, string source = null, string method = null, string detail = null)
        {
            if (level != LoggingLevel.None)
            {
                Append("EXCEPTION " + severity, Join(exception?.ToString(), source, method, detail));
            }
        }

        private static string Join(string message, string source, string method, string detail)
        {
            StringBuilder text = new StringBuilder(message);
            foreach (string part in new[] { source, method, detail })
            {
                if (!string.IsNullOrEmpty(part))
                {
                    text.Append(" | ").Append(part);
                }
            }
            return text.ToString();
        }

        private void Append(string kind, string message)
        {
            try
            {
                lock (fileLock)
                {
                    Directory.CreateDirectory(LogFolder);
                    string path = Path.Combine(LogFolder, "messenger_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + kind + "] " + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
                // a log line that cannot be written is dropped, the client goes on
            }
        }
    }
}
