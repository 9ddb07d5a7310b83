/*
 * Finds installed Office applications by reading the Office and App Paths registry keys. Each
 * lookup tries the default registry view first and then the view of the other bitness.
 * GetOfficeInfo builds one MSOfficeInfo per app type and caches it in a static array until
 * ClearOfficeInfo empties it. MSOfficeInfo holds the install folder, version and process model,
 * and derives the executable paths and shared folders from them. HasFixedFormatAddIn uses those
 * shared folders to look for the PDF and XPS add-in files. ExtensionToApp maps a file extension to
 * an app type.
 */
using System;
using System.IO;
using System.Security;

#pragma warning disable 618 // Suppress "X is obsolete" warnings
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.Internal
{
	#region MSOfficeUtils

	internal static class MSOfficeUtils
	{
		#region Instance Members

		public const string   WordRegKey = "Word";
		public const string  ExcelRegKey = "Excel";
		public const string  PowerPointRegKey = "PowerPoint";
		public const string InfoPathRegKey = "InfoPath";
		public const string  OneNoteRegKey = "OneNote";
		public const string PublisherRegKey = "Publisher";
		public const string    ProjectRegKey = "Project";
		public const string     VisioRegKey = "Visio";
		public const string    OutlookRegKey = "Outlook";

		public const string   WordApp = "winword.exe";
		public const string  ExcelApp = "excel.exe";
		public const string  PowerPointApp = "powerpnt.exe";
		public const string InfoPathApp = "infopath.exe";
		public const string  OneNoteApp = "onenote.exe";
		public const string PublisherApp = "mspub.exe";
		public const string    ProjectApp = "winproj.exe";
		public const string     VisioApp = "visio.exe";
		public const string    OutlookApp = "outlook.exe";

		#endregion

		#region MSOfficeInfo

		/// <summary>
		/// Records where a folder was found: None for the default view, x86 for the 32-bit view,
		/// and W6432 for the 64-bit view seen from a 32-bit process.
		/// </summary>
		internal enum Wow64
		{
			None,
			x86,
			W6432
		}

		internal sealed class MSOfficeInfo
		{
			public readonly string  InstallFolder;
			public readonly string  Version;
			public readonly int     MajorVersion;
			public readonly Wow64   ProcessModel;
			string[]                fileFolder;

			public System.Diagnostics.FileVersionInfo FileVersion;

			#region MSOfficeInfo()

			/// <summary>
			/// Reads the executable's file version when the file exists. Any failure leaves
			/// FileVersion null, including a null install folder or an app type with no file name,
			/// either of which makes Path.Combine throw.
			/// </summary>
			public MSOfficeInfo(string installFolder, string version, int majorVersion,
				Wow64 wow64, MSOfficeAppType app)
			{
				InstallFolder = installFolder;
				Version       = version;
				MajorVersion  = majorVersion;
				ProcessModel  = wow64;

				try
				{
					string test = Path.Combine(InstallFolder, GetAppFileName(app));

					if (File.Exists(test))
					{
						FileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(test);
					}
				}
				catch
				{
				}
			}

			#endregion

			#region WordExe

			/// <summary>
			/// The executable path is built without checking that the file exists. It throws only
			/// when no install folder was found; the three properties below follow the same rule.
			/// </summary>
			public string WordExe
			{
				get
				{
					if (InstallFolder == null)
					{
						throw PDFException.Create("No install path found");
					}

					return Path.Combine(InstallFolder, WordApp);
				}
			}

			#endregion

			#region ExcelExe

			public string ExcelExe
			{
				get
				{
					if (InstallFolder == null)
					{
						throw PDFException.Create("No install path found");
					}

					return Path.Combine(InstallFolder, ExcelApp);
				}
			}

			#endregion

			#region PowerPointExe

			public string PowerPointExe
			{
				get
				{
					if (InstallFolder == null)
					{
						throw PDFException.Create("No install path found");
					}

					return Path.Combine(InstallFolder, PowerPointApp);
				}
			}

			#endregion

			#region PublisherExe

			public string PublisherExe
			{
				get
				{
					if (InstallFolder == null)
					{
						throw PDFException.Create("No install path found");
					}

					return Path.Combine(InstallFolder, PublisherApp);
				}
			}

			#endregion

			#region FolderCount

			/// <summary>
			/// Version 15 and later have two shared-folder candidates, the AppVLP root at
			/// precedence 0 and the common-files location at precedence 1. Earlier versions have
			/// only the common-files one.
			/// </summary>
			public int FolderCount
			{
				get
				{
					if (MajorVersion >= 15)
					{
						return 2;
					}

					return 1;
				}
			}

			#endregion

			#region GetOfficeSharedFolder()

			/// <summary>
			/// Results are cached in fileFolder. An empty array means no folder can exist, and an
			/// empty string in a slot means that precedence was tried and not found; in both cases
			/// null is returned without recomputing.
			/// </summary>
			public string GetOfficeSharedFolder(int precedence)
			{
				int count = FolderCount;

				if (precedence < 0 || precedence >= count)
				{
					return null;
				}

				if (fileFolder != null)
				{
					if (precedence >= fileFolder.Length)
					{
						return null;
					}

					if (fileFolder[precedence] != null)
					{
						if (fileFolder[precedence].Length > 0)
						{
							return fileFolder[precedence];
						}

						return null;
					}
				}

				if (InstallFolder == null)
				{
					fileFolder = new string[0];

					return null;
				}

				// The install folder's parent must be named Office-something. With InstallFolder
				// "C:\PF\Microsoft Office\Office15\", the parent is "C:\PF\Microsoft
				// Office\Office15" and name is "Office15".
				string parentFolder = Path.GetDirectoryName(InstallFolder);
				string name = Path.GetFileName(parentFolder);

				if (name == null || !name.StartsWith("Office", StringComparison.OrdinalIgnoreCase))
				{
					fileFolder = new string[0];

					return null;
				}

				string prefixPath;

				// For precedence 0 on version 15 or later, that example gives "C:\PF\Microsoft
				// Office\Client\AppVLP\root64-x64\microsoft shared\Office15". The x86 root is
				// chosen for the 32-bit view, or when no view was recorded and this process is
				// 32-bit.
				if (MajorVersion >= 15 && precedence <= 0)
				{
					if (ProcessModel == Wow64.x86 ||
						(ProcessModel != Wow64.W6432 && IntPtr.Size == 4))
					{
						prefixPath = @"root64-x86";
					}
					else
					{
						prefixPath = @"root64-x64";
					}

					prefixPath = System.IO.Path.Combine(
						System.IO.Path.GetDirectoryName(parentFolder),
						@"Client\AppVLP" + Path.DirectorySeparatorChar + prefixPath);
				}
				else
				{
					// Otherwise an environment variable chosen by ProcessModel supplies the
					// common-files prefix.
					prefixPath = "CommonFilesX64";

					switch (ProcessModel)
					{
						case Wow64.x86: prefixPath = "CommonFilesX86"; break;
						case Wow64.W6432: prefixPath = "CommonW6432Dir"; break;
					}

					prefixPath = SafeUtils.GetEnvironmentVariable(prefixPath);

					// When the variable is missing, the miss is cached: with one candidate the
					// whole object is marked empty, and with two only this precedence is marked
					// empty.
					if (prefixPath == null)
					{
						if (count <= 1)
						{
							fileFolder = new string[0];
						}
						else
						{
							if (fileFolder == null)
							{
								fileFolder = new string[count];
							}

							fileFolder[precedence] = string.Empty;
						}

						return null;
					}
				}

				if (fileFolder == null)
				{
					fileFolder = new string[count];
				}

				fileFolder[precedence] = Path.Combine(prefixPath, Path.Combine("microsoft shared", name));

				return fileFolder[precedence];
			}

			#endregion
		}

		#endregion

		#region Static Members

		static readonly MSOfficeInfo[] officeInfo = new MSOfficeInfo[13];

		/// <summary>
		/// A 64-bit process falls back to the 32-bit view, and a 32-bit process under WOW64 falls
		/// back to the 64-bit view. Default means there is no second view to try.
		/// </summary>
		static Microsoft.Win32.RegistryView NonDefaultRegistryView()
		{
			if (IntPtr.Size == 8)
			{
				return Microsoft.Win32.RegistryView.Registry32;
			}

			if (IntPtr.Size == 4 && MSOfficeDetails.Helpers.IsWow64)
			{
				return Microsoft.Win32.RegistryView.Registry64;
			}

			return Microsoft.Win32.RegistryView.Default;
		}

		#region IsMSOfficeExtension()

		public static bool IsMSOfficeExtension(string ext)
		{
			return ExtensionToApp(ext) != MSOfficeAppType.None;
		}

		#endregion

		#region ExtensionToApp()

		/// <summary>
		/// Compares a hash of the extension against fixed values for each app type; anything not
		/// listed gives None.
		/// </summary>
		public static MSOfficeAppType ExtensionToApp(string ext)
		{
			switch (StringHash.ComputeStringHash(ext))
			{
				case 803946455:
				case 988500264:
				case 632477576:
				case 447923767:
				case 3932734293:
				case 3546849056:
				case 1154463311:
					return MSOfficeAppType.Word;

				case 423578234:
				case 104803473:
				case 457574757:
				case 642128566:
				case 4282327436:
				case 3178397606:
				case 3228730463:
					return MSOfficeAppType.Excel;

				case 2961733881:
				case 3280508642:
				case 2213162860:
				case 2431271907:
				case 2929017286:
				case 3281347285:
				case 1655371702:
				case 1470817893:
				case 1736401595:
				case 1429431836:
				case 1820289690:
				case 3359134538:
					return MSOfficeAppType.PowerPoint;

				case 3632923510:
				case 3767144462:
					return MSOfficeAppType.InfoPath;

				case 1534231524:
					return MSOfficeAppType.Publisher;

				case 3123124719:
				case 2144852719:
					return MSOfficeAppType.OneNote;

				case 3648624696:
				case 3984177076:
				case 3715735172:
				case 3766068029:
				case 3514403744:
					return MSOfficeAppType.Project;

				case 2152920990:
				case 2385689085:
				case 2471695751:
				case 2354252418:
				case 2421362894:
				case 2388352109:
				case 2404585275:
					return MSOfficeAppType.Visio;

				case 3766509314:
					return MSOfficeAppType.Outlook;
			}

			return MSOfficeAppType.None;
		}

		#endregion

		#region GetAppFileName()

		public static string GetAppFileName(MSOfficeAppType app)
		{
			string outRegKey;

			return GetAppFileName(app, out outRegKey);
		}

		/// <summary>
		/// Also returns the registry key name under the Office key. Unknown app types give null for
		/// both.
		/// </summary>
		public static string GetAppFileName(MSOfficeAppType app, out string outRegKey)
		{
			switch (app)
			{
				case MSOfficeAppType.Word: outRegKey = WordRegKey; return WordApp;
				case MSOfficeAppType.Excel: outRegKey = ExcelRegKey; return ExcelApp;
				case MSOfficeAppType.PowerPoint: outRegKey = PowerPointRegKey; return PowerPointApp;
				case MSOfficeAppType.InfoPath: outRegKey = InfoPathRegKey; return InfoPathApp;
				case MSOfficeAppType.OneNote: outRegKey = OneNoteRegKey; return OneNoteApp;
				case MSOfficeAppType.Publisher: outRegKey = PublisherRegKey; return PublisherApp;
				case MSOfficeAppType.Project: outRegKey = ProjectRegKey; return ProjectApp;
				case MSOfficeAppType.Visio: outRegKey = VisioRegKey; return VisioApp;
				case MSOfficeAppType.Outlook: outRegKey = OutlookRegKey; return OutlookApp;
			}

			outRegKey = null;

			return null;
		}

		#endregion

		#region GetAppVersion()

		/// <summary>
		/// Parses the stored version string, for example "16.0" becomes 16.0. It returns null when
		/// no install was found.
		/// </summary>
		public static Version GetAppVersion(MSOfficeAppType app)
		{
			MSOfficeInfo officeInfo = GetOfficeInfo(app);

			if (officeInfo != null && officeInfo.Version != null)
			{
				return new Version(officeInfo.Version);
			}

			return null;
		}

		#endregion

		#region GetAppFolder()

		/// <summary>
		/// The other registry view is consulted only when the default view finds nothing.
		/// </summary>
		public static string GetAppFolder(string fileName, ref string outFilePath)
		{
			// 64-bit POV
			string folder = GetAppFolder(Microsoft.Win32.RegistryView.Default, fileName, ref outFilePath);	// includes outFilePath

			Microsoft.Win32.RegistryView view = folder != null
				? Microsoft.Win32.RegistryView.Default
				: NonDefaultRegistryView();

			if (view != Microsoft.Win32.RegistryView.Default)
			{
				// we don't support Itanium - not sure anyone does these days (RegistryView.Registry64)
				// on 32-bit systems, it will be the 64-bit registry
				return GetAppFolder(view, fileName, ref outFilePath);
			}

			return folder;
		}

		[SecuritySafeCritical]
		[System.Security.Permissions.RegistryPermission(System.Security.Permissions.SecurityAction.Assert,
			Read = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths")]
		static string GetAppFolder(Microsoft.Win32.RegistryView view, string fileName, ref string outFilePath)
		{
			try
			{
				string filePath = Generated.AppPathLocation + @"\" + fileName;

                using (var localMachine =
					Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, view))
				{
                    using (var extendedMachineKeyName =
							localMachine == null ? null : localMachine.OpenSubKey(filePath))
					{
						if (extendedMachineKeyName != null)
						{
							string folder = extendedMachineKeyName.GetValue(Generated.PathValueName) as string;

							if (folder != null)
							{
								string result = Path.Combine(folder, fileName);

								if (FileUtils.FileExists(result))
								{
									outFilePath = result;

									return folder;
								}
							}
						}
					}
				}
			}
			catch
			{
			}

			return null;
		}

		#endregion

		#region HasFixedFormatAddIn()

		/// <summary>
		/// Majors 9 to 11 always report false. Otherwise it returns true when any shared folder
		/// holds both add-in files. The result of GetOfficeInfo is used without a null check.
		/// </summary>
		public static bool HasFixedFormatAddIn(MSOfficeAppType app)
		{
			MSOfficeInfo officeInfo = GetOfficeInfo(app);

			if (officeInfo.MajorVersion == 9 ||
				officeInfo.MajorVersion == 10 ||
				officeInfo.MajorVersion == 11)
			{
				return false;
			}

			for (var i = 0; i < officeInfo.FolderCount; i++)
			{
				string folder = officeInfo.GetOfficeSharedFolder(i);

				if (folder != null)
				{
					if (FileUtils.FileExists(
						Path.Combine(folder, Generated.PDFAddInFileName)) &&
						FileUtils.FileExists(
						Path.Combine(folder, Generated.XPSAddInFileName)))
					{
						return true;
					}
				}
			}

			return false;
		}

		#endregion

		#region GetOfficeInfo()

		/// <summary>
		/// The cache is indexed by the enum's integer value, and values outside the array return
		/// null. Failed lookups are cached as an info object with a null folder, so they are not
		/// repeated until ClearOfficeInfo.
		/// </summary>
		internal static MSOfficeInfo GetOfficeInfo(MSOfficeAppType app)
		{
			if ((int)app < 0 || (int)app >= officeInfo.Length)
			{
				return null;
			}

			MSOfficeInfo oi = officeInfo[(int)app];

			if (oi == null)
			{
				// None is allowed even though it has no file name; it is then looked up under the
				// fallback registry key, with no executable check.
				if (app == MSOfficeAppType.None ||
					GetAppFileName(app) != null)
				{
					string fileName = null; // ignored
					string version;
					int majorVersion;
					Wow64 model;

					oi = new MSOfficeInfo(InternalGetMSOfficeFolder(app, ref fileName, out version, out majorVersion, out model),
						version, majorVersion, model, app);

					officeInfo[(int)app] = oi;
				}
				else
				{
					return null;
				}
			}

			return oi;
		}

		public static void ClearOfficeInfo()
		{
			Array.Clear(officeInfo, 0, officeInfo.Length);
		}

		#endregion

		#region MSOfficeInstalled()

		public static bool MSOfficeInstalled(MSOfficeAppType app)
		{
			string outFilePath = null;

			return GetMSOfficeFolder(app, ref outFilePath) != null;
		}

		#endregion

		#region GetMSOfficeFolder()

		public static string GetMSOfficeFolder(MSOfficeAppType app, ref string outFilePath)
		{
			string version;
			int majorVersion;
			Wow64 model;

			return InternalGetMSOfficeFolder(app, ref outFilePath, out version, out majorVersion, out model);
		}

		#endregion

		#region InternalGetMSOfficeFolder()

		/// <summary>
		/// Runs at most two passes: first with the app's registry key, then with the fallback key
		/// "ABCpdf.Test" when the first pass finds no folder. Whether the executable was found is
		/// detected by outFilePath no longer referring to the caller's original string.
		/// </summary>
		static string InternalGetMSOfficeFolder(MSOfficeAppType app,
			ref string outFilePath,
			out string outVersion,
			out int outMajorVersion,
			out Wow64 model)
		{
			string regKey;
			string app64bit = GetAppFileName(app, out regKey);

			outVersion = null;
			outMajorVersion = 0;

			string originalFilePath = outFilePath;
			string tryFolder;

			for (;;)
			{
				// common part

				tryFolder = InternalGetMSOfficeFolder(
					Microsoft.Win32.RegistryView.Default, // 64-bit POV
					regKey ?? "ABCpdf.Test",
					app64bit,
					ref outFilePath,
					ref outVersion,
					ref outMajorVersion
				);

				// The second view is skipped when the default view found the executable, or found
				// a folder for a lookup that has no file name to check.
				Microsoft.Win32.RegistryView view =
					!ReferenceEquals(outFilePath, originalFilePath) || (tryFolder != null && app64bit == null)
					? Microsoft.Win32.RegistryView.Default
					: NonDefaultRegistryView();

				if (view != Microsoft.Win32.RegistryView.Default)
				{
					// we don't support Itanium - not sure anyone does these days (RegistryView.Registry64)
					// on 32-bit systems, it will be the 64-bit registry

					string secondFolder = InternalGetMSOfficeFolder(
						view,
						regKey ?? "ABCpdf.Test",
						app64bit,
						ref outFilePath,
						ref outVersion,
						ref outMajorVersion
					);

					// only use this second folder if we don't find it in the 64-bit one
					if (tryFolder == null || !ReferenceEquals(outFilePath, originalFilePath))
					{
						// The second view's result wins when the default view found nothing or the
						// second view found the executable. The process model records which view
						// that was.
						model = view == Microsoft.Win32.RegistryView.Registry32
							? Wow64.x86
							: Wow64.W6432;

						return secondFolder;
					}
				}

				if (tryFolder != null || regKey == null)
				{
					break;
				}

				regKey = null;
			}

			// Reaching here means the result came from the default view, or nothing was found; in
			// both cases the model is None.
			model = Wow64.None;

			return tryFolder;
		}

		[SecuritySafeCritical]
		[System.Security.Permissions.RegistryPermission(System.Security.Permissions.SecurityAction.Assert,
			Read = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office")]
		static string InternalGetMSOfficeFolder(Microsoft.Win32.RegistryView view, string msOffice, string name,
			ref string outFilePath, ref string outVersion, ref int outMajorVersion)
		{
			int i;

			string[] versions = new string[]
			{
				"16.0",
				"15.0",
				"14.0",
				"12.0",
				"11.0",
				"10.0",
				"9.0",
			};

			// Must stay the same length and order as versions, because both arrays are read with
			// the same index.
			int[] versionMajor = new int[]
			{
				16,
				15,
				14,
				12,
				11,
				10,
				9,
			};

			string retPath = null;

			for (i = 0; i < versions.Length; i++)
			{
				string officeLocation = Generated.OfficeLocation + @"\" +
					versions[i] + @"\" +
					msOffice + @"\InstallRoot";

				try
				{
					string installPath;

                    using (var localMachine =
						Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, view))
					{
                        using (var officeNameKey = localMachine == null ? null : localMachine.OpenSubKey(officeLocation))
						{
							if (officeNameKey == null)
							{
								continue;
							}

							installPath = officeNameKey.GetValue(Generated.PathValueName) as string;
						}
					}

					if (installPath == null)
					{
						continue;
					}

					string folderPath = null;

					if (name == null || FileUtils.FileExists(folderPath = Path.Combine(installPath, name)))
					{
						outFilePath = folderPath;
						outVersion = versions[i];
						outMajorVersion = versionMajor[i];

						return installPath;
					}

					// The outputs are set only for the first install without the file, so a later
					// hit overwrites them but a later miss does not.
					if (retPath == null)
					{
						outVersion = versions[i];
						outMajorVersion = versionMajor[i];
						retPath = installPath;

						// Conitnue to next version (we may have hit a miss where the installation was corrupted)
					}
				}
				catch
				{
				}
			}

			return retPath;
		}
		#endregion
		#endregion
	}
	#endregion
}
#pragma warning restore 618
#pragma warning restore 1591
