/*
 * Appends formatted lines to a log file, guarded by a lock on the path. The first call deletes any
 * existing file. Log does nothing while sLogPath is null.
 */
using System.IO;

namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
	class Logger
	{
		static string sLogPath = null;
		static int sTrace = 0;

		public static void Log(string format, params object[] args)
		{
			if (sLogPath == null)
				return;
			lock (sLogPath)
			{
				string[] arrArgs = null;
				if (args != null)
				{
					arrArgs = new string[args.Length];
					for (int i = 0; i < args.Length; i++)
					{
						arrArgs[i] = args[i].ToString();
					}
				}
				if (sTrace++ == 0 && File.Exists(sLogPath))
					File.Delete(sLogPath);
				string str = string.Format(format, arrArgs);
				using (StreamWriter sw = File.AppendText(sLogPath))
				{
					sw.WriteLine(str);
				}
			}
		}

	}
}
