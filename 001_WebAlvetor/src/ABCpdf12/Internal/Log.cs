/*
 * Writes error and success entries to a Windows event log, creating the event source on first use.
 * UniqueError skips repeated messages and stops after 15 distinct ones. All writes go through
 * _log, which builds one shared EventLog lazily under a lock and ignores any failure.
 */
namespace WebAlvetor.ABCpdf12.Internal {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Security;
	using System.Security.Permissions;

	internal static class Log {
		private static EventLog _eventLog = null;
		private static List<string> _uniqueErrors = new List<string>();
		static object sysTypeObject() {
			return typeof(Log);
		}

		public static void UniqueError(string message) {
			UniqueError(message, string.Empty);
		}
		public static void UniqueError(string message, string details) {
			int originalCount;
			lock (sysTypeObject()) {
				originalCount = _uniqueErrors.Count;
				// Once 15 are recorded, every later call returns here.
				if (_uniqueErrors.Count >= 15) return;
				if (_uniqueErrors.Contains(message)) return;
				_uniqueErrors.Add(message);
				if (_uniqueErrors.Count >= 15) {
					//reduce memory footprint
					for (int i = 0; i < _uniqueErrors.Count; i++) _uniqueErrors[i] = null;
				}
			}

			Log.Error(message + details);
			// With 14 recorded, originalCount is 14: the 15th message is logged, then one extra
			// entry.
			if (originalCount + 1 >= 15) Log.Error(ae.amy(-1438678442));
		}

		public static void Error(string message) {
			_log(message, EventLogEntryType.Error);
		}
		public static void Success(string message) {
			_log(message, EventLogEntryType.SuccessAudit);
		}
		public static void ExceptionDetails(Exception _ex) {
			try {
				_log(string.Format(ae.amy(-1438675530), _ex.Source, _ex.Message, _ex.StackTrace), EventLogEntryType.Error);
			}
			catch { }
		}

		[SecuritySafeCritical, EventLogPermission(SecurityAction.Assert, PermissionAccess = EventLogPermissionAccess.Write)]
		static void _log(string message, EventLogEntryType type) {
			try {
				getEventLog().WriteEntry(message, type);
			}
			catch { }
		}

		[SecuritySafeCritical, EventLogPermission(SecurityAction.Assert, PermissionAccess = EventLogPermissionAccess.Write)]
		static EventLog getEventLog() {
			if (_eventLog != null) return _eventLog;
			lock (sysTypeObject()) {
				// Recheck inside the lock so two threads cannot both create the log.
				if (_eventLog != null) return _eventLog;

				string source = ae.amy(-1438675490);
				bool sourceExists;
				try {
					sourceExists = EventLog.SourceExists(source);
				}
				catch (SecurityException) {
					// If CreateEventSource then throws, _log discards it and _eventLog stays null,
					// so the next write retries.
					sourceExists = false;
				}
				if (!sourceExists) EventLog.CreateEventSource(source, ae.amy(-1438675517));
				_eventLog = new EventLog(ae.amy(-1438675517), ae.amy(-1438944102), source);
			}
			return _eventLog;
		}
	}
}
