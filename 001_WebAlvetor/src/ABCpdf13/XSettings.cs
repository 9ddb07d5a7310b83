using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

#nullable enable

namespace WebAlvetor.ABCpdf13 {
    /// <summary>
    /// XSettings Class.
    /// </summary>
    [Category("Component"), Description("XSettings Class.")]
    public static class XSettings {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly List<Codec> _wicDecoders = new();

        /// <summary>
        /// Gets or sets the current license.
        /// </summary>
        [Category("Settings"), Description("The current license for the software.")]
        [Obsolete("Use LicenseDescription and InstallRedistributionLicense instead.")]
        public static string? License {
            get { return NSettings.License; }
            set { NSettings.License = value; }
        }

        /// <summary>
        /// Gets the current software license type.
        /// </summary>
        [Category("Settings"), Description("The current feature level for the software.")]
        public static LicenseType LicenseType
            => (LicenseType)NSettings.LicenseType;

        /// <summary>
        /// Gets the current license description for the software.
        /// </summary>
        [Category("Settings"), Description("The current license for the software.")]
        public static string LicenseDescription
            => NSettings.License!;

        /// <summary>
        /// Gets current software licensee.
        /// </summary>
        [Category("Settings"), Description("The current licensee for the software.")]
        public static string? Licensee
            => NSettings.Licensee;

        /// <summary>
        /// Gets or sets whether errors are logged in the Application Event Log.
        /// </summary>
        [Category("Settings"), Description("Whether to log errors in the Application Event Log.")]
        public static bool LogErrors {
            get { return NSettings.LogErrors; }
            set { NSettings.LogErrors = value; }
        }

        /// <summary>
        /// Gets the current assembly.
        /// </summary>
        [Category("Settings"), Description("The current assembly.")]
        public static Assembly Assembly {
            get { return Assembly.GetExecutingAssembly(); }
        }

        internal static string? LibicuStatus {
            get { return NSettings.GetPrefString("libicu.status"); }
        }

        /// <summary>
        /// Gets the software version.
        /// </summary>
        [Category("Settings"), Description("The software version.")]
        public static int Version {
            get {
                // Returns 0 when the native library lacks the Version entry point, so callers can
                // spot an older native build without an exception being raised.
                try { return NSettings.Version; }
                catch (EntryPointNotFoundException) { }
                return 0;
            }
        }

        /// <summary>
        /// Activates a trial license.
        /// </summary>
        [Category("Settings"), Description("Register and install trial license.")]
        public static void Register() {
            NSettings.Register();
        }

        /// <summary>
        /// Gets the key name for a remote trial activation
        /// </summary>
        [Category("Settings"), Description("A trial license key used for remote deployment.")]
        public static string? Key {
            get { return NSettings.Key; }
        }

        /// <summary>
        /// Installs a license.
        /// </summary>
        [Category("Settings"), Description("Install a license. Return true if license is valid.")]
        public static bool InstallLicense(string license) {
            // Both install calls use the non-system path, so InstallLicense and
            // InstallRedistributionLicense behave the same here.
            return NSettings.InstallLicense(license, false) && NSettings.LicenseValid;
        }

        /// <summary>
        /// Installs a redistribution license.
        /// </summary>
        [Category("Settings"), Description("Install a redistribution license. Return true if license is valid.")]
        public static bool InstallRedistributionLicense(string license) {
            return NSettings.InstallLicense(license, false) && NSettings.LicenseValid;
        }

        /// <summary>
        /// Installs a trial license.
        /// </summary>
        [Category("Settings"), Description("Install a trial license.")]
        public static bool InstallTrialLicense(string license) {
            return NSettings.InstallTrialLicense(license) && NSettings.LicenseValid;
        }

        /// <summary>
        /// Installs a system license.
        /// </summary>
        [Category("Settings"), Description("Install a system license. Return true if license is installed.")]
        public static bool InstallSystemLicense(string license) {
            // Returns the install result alone, without checking LicenseValid for this process.
            return NSettings.InstallLicense(license, true);
        }

        /// <summary>
        /// Sets the section with the current configuration information.
        /// </summary>
        [Category("Settings"), Description("Set the application configuration section.")]
        public static void SetConfigSection(WebAlvetor.ABCpdf14.ConfigSection section) {
            ConfigSettings.Instance.SetSection(section);
        }

        /// <summary>
        /// Sets the path to a configuration file containing Linux style definitions.
        /// </summary>
        [Category("Settings"), Description("Set the application configuration using a Linux style config file.")]
        public static void SetConfigFile(string? path) {
            NSettings.SetPrefString("abcpdf.config", path);
        }

        /// <summary>
        /// Gets whether the current license is valid.
        /// </summary>
        [Category("Settings"), Description("Whether the current license is valid in this particular process.")]
        public static bool LicenseValid {
            get { return NSettings.LicenseValid; }
        }

        /// <summary>
        /// Loads color books for use when rendering spot color images.
        /// </summary>
        [Category("Settings"), Description("Load color books for use when rendering spot color images.")]
        public static void LoadColorBooks(string? path) {
            NSettings.SetPrefString("colorbooks", path);
        }

        internal static byte[]? GetEmbeddedFile(string name, string type) {
            // The first call, with a null buffer and length 0, asks only for the size; a negative
            // result means the file is absent, and a size of 0 gives an empty array.
            var a = NSettings.GetEmbeddedFile(name, type, null, 0);
            if (a < 0) return null;

            var result = new byte[a];
            NSettings.GetEmbeddedFile(name, type, result, result.Length);
            return result;
        }

        internal static void SetPrecision(int digits) {
            if (!NSettings.SetPrecision(digits)) {
                throw new ArgumentOutOfRangeException(nameof(digits));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static List<Codec> WicDecoders {
            get {
                // The lock guards the lazy fill, but the shared list is returned and then used
                // without the lock.
                lock (_wicDecoders) {
                    // An empty list causes a reparse, so when the preference holds no usable
                    // entries parsing is attempted again on every access.
                    if (_wicDecoders.Count == 0) {
                        var entries = NSettings.GetPrefString(am.bkj(1513025949))!
                            .Split(am.bkj(1512982615).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        foreach (var entry in entries) {
                            // The last '(' splits the name from the extension list, so names that
                            // contain parentheses still parse; entries with no '(' are skipped.
                            var open = entry.LastIndexOf('(');
                            if (open < 0) continue;

                            var codec = new Codec();
                            codec.Name = entry.Substring(0, open).Trim();
                            var extensions = entry.Substring(open + 1).Trim(am.bkj(1513025891).ToCharArray())
                                .Split(am.bkj(1512983197).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                            foreach (var extension in extensions) {
                                codec.Extensions.Add(extension.Trim());
                            }
                            _wicDecoders.Add(codec);
                        }
                    }
                }
                return _wicDecoders;
            }
        }

        /// <summary>
        /// Gets a string containing a log of logged messages.
        /// By default is is null and has no cost. You can set DebugLog = new StringBuilder()
        /// to activate it.
        /// </summary>
        public static StringBuilder? Log {
            // Sets the shared debug log used across the library; null switches logging off.
            get => WebAlvetor.ABCpdf14.PDFException.Options.DebugLog;
            set => WebAlvetor.ABCpdf14.PDFException.Options.DebugLog = value;
        }

        internal class Codec {
            public string? Name;
            /// <summary>
            /// Extensions are compared without regard to case, so "JPG" and "jpg" match and are
            /// stored only once.
            /// </summary>
            public HashSet<string> Extensions = new(StringComparer.OrdinalIgnoreCase);
        }
    }
}
