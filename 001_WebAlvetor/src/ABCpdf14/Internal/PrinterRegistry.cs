/*
 * Makes sure the current user's registry lists printer devices and a default Device. When they are
 * missing, it copies them from the .DEFAULT user profile. It returns true when the entries were
 * already present or the copy finished, and false on any exception.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal {
	static class PrinterRegistry {

		public static bool MakeSureRegistryHasPrinters() {
			try {
				using (var hkcuDevices = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Devices"))
				using (var hkcuWindows = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows")) {
					// Nothing is written when Devices has at least one value and Windows has a
					// non-empty Device string.
					if (hkcuDevices != null && hkcuDevices.GetValueNames().Length > 0 && hkcuWindows != null && !String.IsNullOrEmpty((String)hkcuWindows.GetValue("Device"))) {
						return true;
					}
				}
				using (var hkcuDevices = Helpers.CreateOrOpenForWriting(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Devices")) {
					using (var hkcuWindows = Helpers.CreateOrOpenForWriting(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows")) {
						using (var hkluDefaultDevices = Microsoft.Win32.Registry.Users.OpenSubKey(@".DEFAULT\Software\Microsoft\Windows NT\CurrentVersion\Devices"))
						using (var hkluDefaultWindows = Microsoft.Win32.Registry.Users.OpenSubKey(@".DEFAULT\Software\Microsoft\Windows NT\CurrentVersion\Windows")) {
							// Every Devices value is copied with its original registry value kind,
							// and the Device value is copied after it.
							foreach (var name in hkluDefaultDevices.GetValueNames()) {
								hkcuDevices.SetValue(name, hkluDefaultDevices.GetValue(name), hkluDefaultDevices.GetValueKind(name));
							}
							hkcuWindows.SetValue("Device", hkluDefaultWindows.GetValue("Device"));
						}
					}
				}
			} catch (Exception) {
				// Any exception gives false, for example access denied or an absent key under
				// .DEFAULT. Values copied before the failure stay in place.
				return false;
			}
			return true;
		}
	}
}
