/*
 * Exposes process-wide settings and license operations as static members, each forwarding to the
 * native NSettings layer or to ConfigSettings and PDFException.Options. The four Install methods
 * share one shape. A placeholder key such as "demo" turns throwing off, then the key is installed
 * through NSettings. Except for InstallSystemLicense, validity is then read back through
 * get_LicenseValid. Callers get either a bool or an exception. WicDecoders parses a preference
 * string into a cached list under a lock. GetEmbeddedFile uses a size-then-fill call pair with the
 * native side.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14
{
    // Class used to define various XSettings and retrieve settings information.
    // Example: XSettings.License = "license key";
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("XSettings Class.")]
    public static class XSettings
    {		//licensing settings
        /// <summary>
        /// The setter calls put_License directly, without the installed and valid checks the
        /// Install methods perform; the value reads back here and through LicenseDescription, which
        /// share get_License.
        /// </summary>
        [Obsolete("Use LicenseDescription and InstallRedistributionLicense instead.")]
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The current license for the software.")]
        public static string License                                       { get { return NSettings.get_License(); } set { NSettings.put_License(value); } }

        /// <summary>
        /// The native integer is cast straight to LicenseType, so a value with no matching enum
        /// member still comes back as an unnamed LicenseType value.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The current feature level for the software.")]
        public static LicenseType LicenseType                               { get { return (LicenseType)NSettings.LicenseType; } }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The current license for the software.")]
        public static string LicenseDescription	                            { get { return NSettings.get_License(); } }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The current licensee for the software.")]
        public static string Licensee                                       { get { return NSettings.get_Licensee(); } }

        //general settings
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether to log errors in the Application Event Log.")]
        public static bool LogErrors                                        { get { return NSettings.LogErrors; } set { NSettings.LogErrors = value; } }

        /// <summary>
        /// Returns the assembly that contains this class, not the calling application's assembly.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The current assembly.")]
        public static Assembly Assembly                                     { get { return Assembly.GetExecutingAssembly(); } }
        
        /// <summary>
        /// Status text read from the native preference store under the LibicuStatus key; hidden
        /// from debugger views.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)] 
		internal static string LibicuStatus                                 { get { return NSettings.GetPrefString("LibicuStatus"); } }
		
		/// <summary>
		/// A constant false here, whatever the build.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)] 
		internal static bool IsDebug                                        { get { return false; } }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The software version.")]
        public static int Version                                           { 
			// A native library without the Version entry point makes the call throw
			// EntryPointNotFoundException. That case is swallowed and 0 reported, so 0 means the
			// version could not be read. Any other exception still propagates.
			get {
			try {
				return NSettings.Version;
			}
			catch (EntryPointNotFoundException) { }
			return 0;
			} 
		}
        
		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Register and install trial license.")]
        public static void Register()
		{
			NSettings.Register();
		}

		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A trial license key used for remote deployment.")]
		public static string Key
		{
			get { return NSettings.get_Key(); }
		}

		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Install a license. Return true if license is valid.")]
        public static bool InstallLicense(string license, bool throwOnFailure = true)
        {
			// A null license gives a null switch value, which matches no case and falls to
			// default. The listed words match case-insensitively, so "DEMO" or "Eval" also turn
			// throwing off and the method just returns false for them.
			switch (license?.ToLowerInvariant())
			{
				case "eval":
				case "evaluation":
				case "invalid":
				case "demo":
					throwOnFailure = false;
			
					break;
				default:
					break;
			}
			// The false argument is what separates this call from InstallSystemLicense, which
			// passes true.
			bool installed = NSettings.InstallLicense(license, false);
			if (throwOnFailure && !installed)
			{
				throw new Exception("No new license was found.");
			}
			// The && short-circuits, so validity is only queried after a successful install; a
			// failed install yields false without reading the native flag.
			bool valid = installed && NSettings.get_LicenseValid();
			// With throwing on, a failed install already threw above, so this exception is reached
			// only when the install succeeded but the license is not valid.
			if (throwOnFailure && !valid)
			{
				throw new Exception("An invalid license was found.");
			}
			return valid;
        }

		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Install a redistribution license. Return true if license is valid.")]
        public static bool InstallRedistributionLicense(string license, bool throwOnFailure=true)
        {
			// Same flow as InstallLicense: the same placeholder words, the same native call with
			// false and the same two checks.
			switch (license?.ToLowerInvariant())
			{
				case "eval":
				case "evaluation":
				case "invalid":
				case "demo":
					throwOnFailure = false;
			
					break;
				default:
					break;
			}
			bool installed = NSettings.InstallLicense(license, false);
			if (throwOnFailure && !installed)
			{
				throw new Exception("No new license was found.");
			}
			bool valid = installed && NSettings.get_LicenseValid();
			if (throwOnFailure && !valid)
			{
				throw new Exception("An invalid license was found.");
			}
			return valid;
        }

		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Install a trial license.")]
        public static bool InstallTrialLicense(string license, bool throwOnFailure=true)
        {
			switch (license?.ToLowerInvariant())
			{
				case "eval":
				case "evaluation":
				case "invalid":
				case "demo":
					throwOnFailure = false;
			
					break;
				default:
					break;
			}

			// Uses the native trial installer, which takes no system flag; the result is then
			// checked exactly as in InstallLicense.
			bool installed = NSettings.InstallTrialLicense(license);
			if (throwOnFailure && !installed)
			{
				throw new Exception("No new license was found.");
			}
			bool valid = installed && NSettings.get_LicenseValid();
			if (throwOnFailure && !valid)
			{
				throw new Exception("An invalid license was found.");
			}
			return valid;
        }
        

		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Install a system license. Return true if license is installed.")]
        public static bool InstallSystemLicense(string license, bool throwOnFailure=true)
        {
			switch (license?.ToLowerInvariant())
			{
				case "eval":
				case "evaluation":
				case "invalid":
				case "demo":
					throwOnFailure = false;
			
					break;
				default:
					break;
			}
        	// Passes true to the native installer and, unlike the other installers, returns
        	// whether the install succeeded without consulting LicenseValid.
        	bool installed = NSettings.InstallLicense(license, true);
			if (throwOnFailure && !installed)
			{
				throw new Exception("No new license was found.");
			}
			return installed;
        }

		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the application configuration section.")]
        public static void SetConfigSection(ConfigSection section)
        {
			// The section goes to the ConfigSettings singleton, not to the native preference
			// store.
			ConfigSettings.Instance.SetSection(section);
		}

		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the application configuration using a Linux style config file.")]
        public static void SetConfigFile(string path)
        {
			// Stores the path in the native preference store under the ConfigFile key.
			NSettings.SetPrefString("ConfigFile", path);
		}
		
		[System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether the current license is valid in this particular process.")]
		public static bool LicenseValid
		{
			get { return NSettings.get_LicenseValid(); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Load color books for use when rendering spot color images.")]
		public static void LoadColorBooks(string path)
		{
			// Records the folder as the LibrariesPath preference; nothing is loaded in managed
			// code.
			NSettings.SetPrefString("LibrariesPath", path);
		}

		internal static byte[] GetEmbeddedFile(string name, string type)
		{
			// The first call passes a null buffer of size 0 to ask only for the length, and a
			// negative length is treated as failure and gives null. A length of 0 yields an empty
			// array. The second call fills a buffer sized from the first result.
			int length = NSettings.GetEmbeddedFile(name, type, null, 0);
			if (length<0) { return null; }
			byte[] ret = new byte[length];
			NSettings.GetEmbeddedFile(name, type, ret, ret.Length);
			return ret;
		}

		internal static  void SetPrecision(int digits)
		{
			// The native call reports whether the digit count is accepted; a rejected count
			// becomes ArgumentOutOfRangeException naming "precision".
			if (!NSettings.SetPrecision(digits))
			{
				throw new ArgumentOutOfRangeException("precision");
			}
		}

		/// <summary>
		/// One image decoder: its name and its file extensions, compared ignoring case so ".JPG"
		/// and ".jpg" count as one entry.
		/// </summary>
		internal class Codec
        {
            public string Name;
            public HashSet<string> Extensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		}
        [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static List<Codec> coll = new List<Codec>();
        [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static List<Codec> WicDecoders
        {
            get
            {
                lock (coll)
                {
                    // Parsing happens only while the list is empty, so a filled list is reused; if
                    // the preference yields no usable entries, parsing repeats on every access.
                    if (coll.Count == 0)
                    {
						foreach (var codec in NSettings.GetPrefString("WICDecoders").Split(';', System.StringSplitOptions.RemoveEmptyEntries))
                        {
                            // Entries are separated by ';' and look like Name (ext,ext). For "JPEG
                            // Decoder (.jpg,.jpeg)" the last '(' splits off the name "JPEG
                            // Decoder". The rest, ".jpg,.jpeg)", is trimmed of ')' and split on
                            // ',' into ".jpg" and ".jpeg". Using the last '(' lets a name contain
                            // its own parentheses; entries with no '(' are skipped.
                            var par = codec.LastIndexOf('(');
                            if (par >= 0)
							{
                                var info = new Codec();
                                info.Name = codec.Substring(0,par).Trim();
                                foreach (var ext in codec.Substring(par+1).Trim(')').Split(new[]{','},
								System.StringSplitOptions.RemoveEmptyEntries))
                                {
                                    info.Extensions.Add(ext.Trim());
                                }

                                coll.Add(info);
                            }
                        }
                    }
                }
                // The cached list is handed out outside the lock, so every caller gets the same
                // shared instance.
                return coll;
            }
        }

        /// <summary>
        /// Reads and replaces the debug log buffer held by PDFException.Options; the value set is
        /// passed through unchanged.
        /// </summary>
        public static StringBuilder Log
        {
            get
            {
                return PDFException.Options.DebugLog;
            }
            set
            {
                PDFException.Options.DebugLog = value;
            }
        }
    }
}
