/*
 * Provides a base for classes that track an external application process by its id. It holds the
 * settings from the boot options, the Pid that a subclass records, and an optional name-to-string
 * parameter map. The typed GetParameter overloads all read through the string overload. A missing
 * map, missing key or blank value yields the default. Text that cannot be converted raises
 * FormatException naming the parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace WebAlvetor.ABCpdf14.Internal {
	using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
	internal abstract class BaseApplication {
		public BaseApplication(ApplicationBootOptions options) {
			this.mSettings = options.Settings;
		}

		protected ISettings Settings {
			get { return this.mSettings; }
		}
		
		public Dictionary<string, string> Parameters {
			get { return this.mParameters; }
			set { this.mParameters = value; }
		}

		public int Pid {
			get { return this.mPid; }
			protected set { this.mPid = value; }
		}

		public bool ProcessIsAlive() {
			return MSOfficeDetails.Helpers.ProcessExists(this.mPid);
		}

		/// <summary>
		/// Throws PDFException while Pid is still at its initial -1, or when it is 0. Otherwise the
		/// process is killed only if it still exists.
		/// </summary>
		public void Kill() {
			if (this.mPid <= 0) {
				throw PDFException.Create(ae.amy(-1438938583));
			}
			MSOfficeDetails.Helpers.KillProcessIfExists(this.mPid);
		}

		public string GetParameter(string name, string defaultValue) {
			if (this.Parameters == null) {
				return defaultValue;
			}
			string result = null;
			if (!this.Parameters.TryGetValue(name, out result)) {
				return defaultValue;
			}
			return result;
		}

		public int GetParameter(string name, int defaultValue) {
			string parameter = this.GetParameter(name, (string)null);
			if (string.IsNullOrWhiteSpace(parameter)) {
				return defaultValue;
			}
			// defaultValue doubles as the out target. int.TryParse allows surrounding spaces and a
			// sign, so " 42 " gives 42, while "4x" throws.
			if (!int.TryParse(parameter, out defaultValue)) {
				throw new FormatException(ae.amy(-1439009392) + name + ae.amy(-1439009348));
			}
			return defaultValue;
		}

		public bool GetParameter(string name, bool defaultValue) {
			string parameter = this.GetParameter(name, (string)null);
			if (string.IsNullOrWhiteSpace(parameter)) {
				return defaultValue;
			}
			// Four fixed spellings are recognized regardless of case, two meaning true and two
			// meaning false. Any other non-blank text throws.
			if (parameter.Equals(ae.amy(-1438951183), StringComparison.InvariantCultureIgnoreCase)) {
				return true;
			}
			if (parameter.Equals(ae.amy(-1438951196), StringComparison.InvariantCultureIgnoreCase)) {
				return false;
			}
			if (parameter.Equals(ae.amy(-1438952737), StringComparison.InvariantCultureIgnoreCase)) {
				return true;
			}
			if (parameter.Equals(ae.amy(-1438955452), StringComparison.InvariantCultureIgnoreCase)) {
				return false;
			}
			throw new FormatException(ae.amy(-1439009392) + name + ae.amy(-1439009368));
		}

		public T GetParameter<T>(string name, T defaultValue) where T : Enum {
			string parameter = this.GetParameter(name, (string)null);
			if (string.IsNullOrWhiteSpace(parameter)) {
				return defaultValue;
			}
			try {
				// This Enum.Parse call is case-sensitive and also accepts numeric text. Any
				// failure is rethrown as FormatException, with the original as the inner
				// exception.
				defaultValue = (T)Enum.Parse(typeof(T), parameter);
			} catch (Exception innerException) {
				throw new FormatException(ae.amy(-1439009392) + name + ae.amy(-1439009340), innerException);
			}
			return defaultValue;
		}

		protected Helpers.SmoothRide NewSmoothRide(MSOfficeAppType appType, IntPtr mainWindow) {
			return new Helpers.SmoothRide(appType, mainWindow, this.mPid, !this.mSettings.IsDiagnosticMode);
		}

		private ISettings mSettings;
		private Dictionary<string, string> mParameters;
		private int mPid = -1;
	}
}
