/*
 * Makes sure the current user's registry has printer settings, copying them from the default user
 * profile when they are missing, and returns whether this succeeded.
 */
using System;
using Microsoft.Win32;
using static WebAlvetor.ABCpdf12.Internal.MSOfficeDetails.Helpers;

namespace WebAlvetor.ABCpdf12.Internal;

internal static class PrinterRegistry
{
    public static bool MakeSureRegistryHasPrinters()
    {
        try
        {
            RegistryKey defaultWindowsKey;
            using (RegistryKey windowsKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows"))
            {
                using RegistryKey devicesKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Devices");
                // Nothing is written when the Windows key has at least one value and the Devices
                // key has a non-empty entry for the XPS document writer; both conditions must
                // hold.
                if (windowsKey != null && windowsKey.GetValueNames().Length != 0 && devicesKey != null && !string.IsNullOrEmpty((string)devicesKey.GetValue("Microsoft XPS Document Writer")))
                {
                    return true;
                }
            }
            using RegistryKey writableWindowsKey = CreateOrOpenForWriting(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows");
            // Writable keys are created if absent. Every value in the .DEFAULT Windows key is
            // copied with its registry kind, overwriting values of the same name, and then the
            // printer's Devices entry is copied.
            using (RegistryKey writableDevicesKey = CreateOrOpenForWriting(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Devices"))
            {
                using (defaultWindowsKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows"))
                {
                    using RegistryKey defaultDevicesKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\Microsoft\\Windows NT\\CurrentVersion\\Devices");
                    string[] valueNames = defaultWindowsKey.GetValueNames();
                    foreach (string name in valueNames)
                    {
                        writableWindowsKey.SetValue(name, defaultWindowsKey.GetValue(name), defaultWindowsKey.GetValueKind(name));
                    }
                    writableDevicesKey.SetValue("Microsoft XPS Document Writer", defaultDevicesKey.GetValue("Microsoft XPS Document Writer"));
                }
            }
        }
        catch (Exception)
        {
            // Any failure, including a missing .DEFAULT key or printer entry, returns false
            // instead of throwing; values written before the failure stay in place.
            return false;
        }
        return true;
    }
}
