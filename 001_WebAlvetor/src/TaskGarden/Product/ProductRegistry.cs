/*
 * Reads and writes the license string in a registry key under HKEY_LOCAL_MACHINE, alongside shared
 * name constants.
 */
using System;
using System.Globalization;
using System.Reflection;
using Microsoft.Win32;

namespace WebAlvetor.TaskGarden.Product {
    static class ProductRegistry {
        /// <summary>
        /// The key name ends in the assembly's major version, so each major version reads and
        /// writes its own key.
        /// </summary>
        static readonly string FullKeyName = SR.ProductKey + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString(CultureInfo.InvariantCulture.NumberFormat);

        public const string PipeNamePrefix = "TaskGarden_";
        public const string LauncherWindowStationName = "TaskGardenWinSta";
        public const string LauncherDefaultServerName = "TaskGardenLauncherService";
        public const string SyncPrefix = "TaskGarden";

        /// <summary>
        /// Any failure gives null: a missing key (null key), a value that isn't a string, or denied
        /// access.
        /// </summary>
        public static string LicenseString {
            get {
                try {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(FullKeyName)) {
                        return (string)(key.GetValue(SR.LicString));
                    }
                } catch (Exception) {
                    return null;
                }
            }
            // Creates the key if absent; writing under HKEY_LOCAL_MACHINE needs write access
            // there, and failures propagate.
            set {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(FullKeyName)) {
                    key.SetValue(SR.LicString, value, RegistryValueKind.String);
                }
            }
        }
    }
}
