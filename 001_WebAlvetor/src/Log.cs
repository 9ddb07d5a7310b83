/*
 * Writes error, success-audit and exception messages to the Windows Application event log under a
 * fixed source, creating the source on first use if it is missing. UniqueError drops repeated
 * messages and stops recording after 15 unique ones. Write catches every exception, so a failed
 * write is silently lost.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Collections.Generic;namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class Log
	{
		private static EventLog _Log = null;
		private static List<string> _Errors = new List<string>();
		/// <summary>
		/// Log's Type object is the shared monitor for both _Errors and the lazy creation of _Log.
		/// </summary>
		private static object Lock() { return typeof(Log); }

		public static void UniqueError(string inMsg)
		{
			UniqueError(inMsg, string.Empty);
		}
		public static void UniqueError(string inUniqueMsg, string inDescription)
		{
			int oldCount;
			lock (Lock())
			{
				oldCount = _Errors.Count;
				if (_Errors.Count >= 15) return;
				if (_Errors.Contains(inUniqueMsg)) return;
				_Errors.Add(inUniqueMsg);
				// Count stays at 15 after the entries are nulled, so the cap check returns early
				// on every later call.
				if (_Errors.Count >= 15) for (int i = 0; i < _Errors.Count; i++) _Errors[i] = null;
			}
			Error(inUniqueMsg + inDescription);
			// oldCount is read under the lock, so the notice follows only the 15th unique message
			// (oldCount 14 + 1 = 15).
			if (oldCount + 1 >= 15) Error("Only the first 15 unique errors will be recorded.");
		}
		public static void Error(string inMsg)
		{
			Write(inMsg, EventLogEntryType.Error);
		}
		public static void Success(string inMsg)
		{
			Write(inMsg, EventLogEntryType.SuccessAudit);
		}
		public static void ExceptionDetails(Exception e)
		{
			try
			{
				Write(string.Format("{0}\r\n{1}\r\n{2}", e.Source, e.Message, e.StackTrace), EventLogEntryType.Error);
			}
			catch { }
		}
		private static void Write(string inMsg, EventLogEntryType inType)
		{
			try
			{
				GetLog().WriteEntry(inMsg, inType);
			}
			catch { }
		}
		private static EventLog GetLog()
		{
			if (_Log != null) return _Log;
			lock (Lock())
			{
				// Checked again under the lock so that only one thread creates the EventLog.
				if (_Log != null) return _Log;
				string source = "ABCpdf";
				bool exists;
				try { exists = EventLog.SourceExists(source); } catch (SecurityException) { exists = false; }
				if (exists == false) EventLog.CreateEventSource(source, "Application");
				_Log = new EventLog("Application", ".", source);
			}
			return _Log;
		}
	}
}
