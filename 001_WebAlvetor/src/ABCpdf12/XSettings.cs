/*
 * Provides process-wide settings as static members that mostly forward to NSettings: license
 * install and query, logging, version, preference strings and embedded resources. Most license
 * install methods combine an install call with a validity query; the system variant reports only
 * the install result. WicDecoders lazily parses a preference string into a cached list of codec
 * names and file extensions, guarded by a lock on that list.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12 {
[Category("Component")]
[Description("XSettings Class.")]
public static class XSettings {

	[Obsolete("Use LicenseDescription and InstallRedistributionLicense instead.")]
	[Category("Settings")]
	[Description("The current license for the software.")]
	public static string License {
		// Obsolete. LicenseDescription returns the same value from get_License but offers no
		// setter.
		get { return NSettings.get_License(); }
		set { NSettings.put_License(value); }
	}
	[Category("Settings")]
	[Description("The current feature level for the software.")]
	public static LicenseType LicenseType {
		get { return (LicenseType)NSettings.LicenseType; }
	}
	[Category("Settings")]
	[Description("The current license for the software.")]
	public static string LicenseDescription {
		get { return NSettings.get_License(); }
	}
	[Category("Settings")]
	[Description("The current licensee for the software.")]
	public static string Licensee {
		get { return NSettings.get_Licensee(); }
	}
	[Category("Settings")]
	[Description("Whether to log errors in the Application Event Log.")]
	public static bool LogErrors {
		get { return NSettings.LogErrors; }
		set { NSettings.LogErrors = value; }
	}
	[Category("Settings")]
	[Description("The current assembly.")]
	public static System.Reflection.Assembly Assembly {
		// Returns the assembly that contains this class's code, not the calling assembly.
		get { return System.Reflection.Assembly.GetExecutingAssembly(); }
	}
	[Category("Settings")]
	[Description("The software version.")]
	public static int Version {
		get {
			try {
				// Returns 0 instead of throwing when the underlying entry point cannot be found.
				return NSettings.Version;
			} catch (EntryPointNotFoundException) {
				return 0;
			}
		}
	}
	[Category("Settings")]
	[Description("Register and install trial license.")]
	public static void Register() {
		NSettings.Register();
	}

	[Category("Settings")]
	[Description("A trial license key used for remote deployment.")]
	public static string Key {
		get { return NSettings.get_Key(); }
	}
	[Category("Settings")]
	[Description("Install a license. Return true if license is valid.")]
	public static bool InstallLicense(string license) {
		// The && short-circuits, so validity is queried only after a successful install. False is
		// passed as the second argument, unlike in InstallSystemLicense.
		return (NSettings.InstallLicense(license, false) && NSettings.get_LicenseValid());
	}

	[Category("Settings")]
	[Description("Install a redistribution license. Return true if license is valid.")]
	public static bool InstallRedistributionLicense(string license) {
		// Makes the same calls as InstallLicense.
		return (NSettings.InstallLicense(license, false) && NSettings.get_LicenseValid());
	}
	[Category("Settings")]
	[Description("Install a trial license.")]
	public static bool InstallTrialLicense(string license) {
		return (NSettings.InstallTrialLicense(license) && NSettings.get_LicenseValid());
	}

	[Category("Settings")]
	[Description("Install a system license. Return true if license is installed.")]
	public static bool InstallSystemLicense(string license) {
		// Passes true and returns the install result alone, without checking LicenseValid.
		return (NSettings.InstallLicense(license, true));
	}

	[Category("Settings")]
	[Description("Set the application configuration section.")]
	public static void SetConfigSection(WebAlvetor.ABCpdf14.ConfigSection section) {
		WebAlvetor.ABCpdf14.Internal.ConfigSettings.Instance.SetSection(section);
	}

	internal static void SetConfigFile(string path) {
		NSettings.SetPrefString("SC1008", path);
	}

	[Category("Settings")]
	[Description("Whether the current license is valid in this particular process.")]
	public static bool LicenseValid {
		get { return NSettings.get_LicenseValid(); }
	}
	[Category("Settings")]
	[Description("Load color books for use when rendering spot color images.")]
	public static void LoadColorBooks(string path) {
		NSettings.SetPrefString("SC0362", path);
	}

	static internal byte[] GetEmbeddedFile(string name, string type) {
		// Two-call pattern: a null buffer of length 0 asks for the size, and a negative size means
		// no such file and yields null. A second call then fills a buffer of exactly that size; a
		// size of 0 yields an empty array.
		int n = NSettings.GetEmbeddedFile(name, type, null, 0);
		if (n < 0) return null;
		byte[] buffer = new byte[n];
		NSettings.GetEmbeddedFile(name, type, buffer, buffer.Length);
		return buffer;
	}

	static internal void SetPrecision(int digits) {
		// A rejected digit count surfaces as ArgumentOutOfRangeException carrying the string
		// SC1010 as its parameter name.
		if (!NSettings.SetPrecision(digits))
			throw new ArgumentOutOfRangeException("SC1010");
	}

	internal class Codec {
		public string Name;
		/// <summary>
		/// Extension lookups ignore case, so .PNG and .png count as one entry.
		/// </summary>
		public HashSet<string> Extensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	static List<Codec> fWicDecoders = new List<Codec>();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	static internal List<Codec> WicDecoders {
		get {
			// Locking the list makes concurrent first reads parse and fill it only once. If
			// parsing yields no codecs, the list stays empty and is parsed again on the next read.
			lock (fWicDecoders) {
				if (fWicDecoders.Count == 0) {
					// Entries are comma separated; empty ones are dropped and any entry without
					// '(' is skipped. For example "Sample Decoder (.abc#.xyz)" gives Name "Sample
					// Decoder" and extensions .abc and .xyz.
					foreach (string s in NSettings.GetPrefString("SC0762").Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries)) {
						// LastIndexOf lets the name itself contain parentheses; only the final
						// group lists extensions.
						int p = s.LastIndexOf('(');
						if (p >= 0) {
							Codec codec = new Codec();
							codec.Name = s.Substring(0, p).Trim();
							foreach (String ext in s.Substring(p + 1).Trim(new char[]{')'}).Split(new char[]{'#'}, StringSplitOptions.RemoveEmptyEntries)) {
								codec.Extensions.Add(ext.Trim());
							}
							fWicDecoders.Add(codec);
						}
					}
				}
			}
			// Returns the shared cached list itself, not a copy.
			return fWicDecoders;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static System.Text.StringBuilder Log {
		// Forwards reads and writes to PDFException.Options.DebugLog.
		get { return WebAlvetor.ABCpdf14.PDFException.Options.DebugLog; }
		set { WebAlvetor.ABCpdf14.PDFException.Options.DebugLog = value; }
	}
}
}
