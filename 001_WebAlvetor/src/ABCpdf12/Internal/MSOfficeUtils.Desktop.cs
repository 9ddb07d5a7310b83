/*
 * Locates installed Office applications from the Windows registry and describes them. File
 * extensions map to an application type, and each type maps to an executable name and a registry
 * key name. GetAppFolder searches HKLM\SOFTWARE\Microsoft\Office\<version>\<key>\InstallRoot from
 * 16.0 down to 9.0, in the default registry view and then in the other 32/64-bit view.
 * GetOfficeInfo caches one MSOfficeInfo per application type in s_appVers until ClearOfficeInfo
 * empties it. MSOfficeInfo works out the Office shared folders that HasFixedFormatAddIn searches
 * for the PDF export add-in.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

using Microsoft.Win32;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal static class MSOfficeUtils
	{
        /// <summary>
        /// Registry key names used under each Office version's key; GetAppFileName hands the same
        /// names out through its regKey parameter.
        /// </summary>
        public const string WordRegKey = "Word";
        public const string ExcelRegKey = "Excel";
        public const string PowerPointRegKey = "PowerPoint";
        public const string InfoPathRegKey = "InfoPath";
        public const string OneNoteRegKey = "OneNote";
        public const string PublisherRegKey = "Publisher";
        public const string ProjectRegKey = "Project";
        public const string VisioRegKey = "Visio";
        public const string OutlookRegKey = "Outlook";

        /// <summary>
        /// Executable names, looked up in install folders and under the App Paths registry key.
        /// </summary>
        public const string WordApp = "winword.exe";
        public const string ExcelApp = "excel.exe";
        public const string PowerPointApp = "powerpnt.exe";
        public const string InfoPathApp = "infopath.exe";
        public const string OneNoteApp = "onenote.exe";
        public const string PublisherApp = "mspub.exe";
        public const string ProjectApp = "winproj.exe";
        public const string VisioApp = "visio.exe";
        public const string OutlookApp = "outlook.exe";

        /// <summary>
        /// Indexed by the integer value of MSOfficeAppType; types whose value is 13 or more never
        /// get a cache slot.
        /// </summary>
        static readonly MSOfficeInfo[] s_appVers = new MSOfficeInfo[13];

        public static bool IsMSOfficeExtension(string s)
        {
            return ExtensionToApp(s) != MSOfficeAppType.None;
        }

        /// <summary>
        /// Matching is exact and case-sensitive and the extension takes no leading dot: "docx"
        /// gives Word, while "DOCX" or ".docx" gives None.
        /// </summary>
        public static MSOfficeAppType ExtensionToApp(string s)
        {
            switch (s)
            {
                case "doc":
                case "dot":
                case "docx":
                case "docm":
                case "dotx":
                case "dotm":
                case "rtf":
                    return MSOfficeAppType.Word;

                case "xls":
                case "xlt":
                case "xlsb":
                case "xlsx":
                case "xlsm":
                case "xltx":
                case "xltm":
                    return MSOfficeAppType.Excel;

                case "ppt":
                case "pot":
                case "pps":
                case "pptx":
                case "pptm":
                case "potx":
                case "potm":
                case "ppsx":
                case "ppsm":
                    return MSOfficeAppType.PowerPoint;

                case "xsf":
                case "xsn":
                    return MSOfficeAppType.InfoPath;

                case "pub":
                    return MSOfficeAppType.Publisher;

                case "one":
                    return MSOfficeAppType.OneNote;

                case "mpp":
                case "mpt":
                    return MSOfficeAppType.Project;

                case "vsd":
                case "vst":
                case "vss":
                    return MSOfficeAppType.Visio;

                case "msg":
                    return MSOfficeAppType.Outlook;
            }

            return MSOfficeAppType.None;
        }

        public static string GetAppFileName(MSOfficeAppType app)
        {
            string n;
            return GetAppFileName(app, out n);
        }

        /// <summary>
        /// None and any unlisted type give a null executable name and a null registry key;
        /// GetAppFolder then uses the "Common" key.
        /// </summary>
        public static string GetAppFileName(MSOfficeAppType app, out string regKey)
        {
            switch (app)
            {
                case MSOfficeAppType.Word:              regKey = "Word";            return "winword.exe";
                case MSOfficeAppType.Excel:             regKey = "Excel";           return "excel.exe";
                case MSOfficeAppType.PowerPoint:        regKey = "PowerPoint";      return "powerpnt.exe";
                case MSOfficeAppType.InfoPath:          regKey = "InfoPath";        return "infopath.exe";
                case MSOfficeAppType.OneNote:           regKey = "OneNote";         return "onenote.exe";
                case MSOfficeAppType.Publisher:         regKey = "Publisher";       return "mspub.exe";
                case MSOfficeAppType.Project:           regKey = "Project";         return "winproj.exe";
                case MSOfficeAppType.Visio:             regKey = "Visio";           return "visio.exe";
                case MSOfficeAppType.Outlook:           regKey = "Outlook";         return "outlook.exe";
                default:                                regKey = null;              return null;
            }
        }

        /// <summary>
        /// The version comes from the registry key the folder was found under, so "16.0" gives
        /// Version 16.0; null is returned when no version was found.
        /// </summary>
        public static Version GetAppVersion(MSOfficeAppType app)
        {
            MSOfficeInfo info = GetOfficeInfo(app);
            string verS;
            if ((info != null) && ((verS = info.Version) != null))
                return new Version(verS);
            else
                return null;
        }

        /// <summary>
        /// Returns the registry view other than the process's own: the 32-bit view for a 64-bit
        /// process, the 64-bit view for a 32-bit process on WOW64, and Default on a 32-bit system,
        /// where no other view exists.
        /// </summary>
        static RegistryView GetMaxRegView()
        {
            if (IntPtr.Size == 8)
            {
                return RegistryView.Registry32;
            }
            else if ((IntPtr.Size == 4) && MSOfficeDetails.Helpers.IsWow64)
            {
                return RegistryView.Registry64;
            }
            return RegistryView.Default;
        }

        /// <summary>
        /// The default view is searched first; the other view is searched only when that fails, and
        /// its result, which may also be null, is returned.
        /// </summary>
        public static string GetAppFolder(string fileName, ref string fileFullName)
        {
            string s = GetAppFolder(RegistryView.Default, fileName, ref fileFullName);
            RegistryView rv = (s != null) ? RegistryView.Default : GetMaxRegView();
            return (rv != RegistryView.Default) ? GetAppFolder(rv, fileName, ref fileFullName) : s;
        }

        [SecuritySafeCritical]
        [RegistryPermission(SecurityAction.Assert, Read = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths")]
        static string GetAppFolder(RegistryView regsView, string fileName, ref string fileFullName)
        {
            // Reads the PATH value under App Paths\<fileName>; the folder counts only if the
            // executable exists inside it, and only then is fileFullName set.
            string regSubKeyRoot = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + fileName;
            try
            {
                using (RegistryKey regKeyBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regsView))
                using (RegistryKey regKey = regKeyBase?.OpenSubKey(regSubKeyRoot))
                {
                    if (regKey != null)
                    {
                        if (regKey.GetValue("PATH") is string folder)
                        {
                            string s = Path.Combine(folder, fileName);
                            if (FileUtils.FileExists(s))
                            {
                                fileFullName = s;
                                return folder;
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

        public static bool HasFixedFormatAddIn(MSOfficeAppType appId)
        {
            MSOfficeInfo info = GetOfficeInfo(appId);
            // Major versions 9, 10 and 11 always report false without checking any folder.
            if (info.MajorVersion == 11 || info.MajorVersion == 10 || info.MajorVersion == 9)
                return false;
            int n = 0, m = info.FolderCount;
            while (n < m)
            {
                string folder = info.GetOfficeSharedFolder(n++);
                if (folder != null)
                {
                    // Both the add-in library and its manifest must be present in the same shared
                    // folder.
                    if (FileUtils.FileExists(Path.Combine(folder, "ExportPDF.dll")) && FileUtils.FileExists(Path.Combine(folder, "ExportPDF.dll.manifest")))
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Describes one application's install: its folder, the registry version string and major
        /// number, which registry view it came from, and the executable's file version. The shared
        /// folders are worked out on demand and cached.
        /// </summary>
        internal sealed class MSOfficeInfo
        {
            public readonly string InstallFolder;
            public readonly string Version;
            public readonly int MajorVersion;
            public readonly Wow64 ProcessModel;
            string[] _sharedFolders;
            public FileVersionInfo FileVersion;

            /// <summary>
            /// installFolder may be null when nothing was found; Path.Combine then throws, the
            /// catch absorbs it, and FileVersion stays null.
            /// </summary>
            public MSOfficeInfo(string installFolder, string version, int majorVersion, Wow64 wow64, MSOfficeAppType app)
            {
                InstallFolder = installFolder;

                Version = version;
                MajorVersion = majorVersion;
                ProcessModel = wow64;
                try
                {
                    string fileName = Path.Combine(InstallFolder, MSOfficeUtils.GetAppFileName(app));
                    if (File.Exists(fileName))
                        FileVersion = FileVersionInfo.GetVersionInfo(fileName);
                }
                catch
                {
                }

            }

            public string WordExe
            {
                get
                {
                    // Each executable-path property throws this PDFException when no install
                    // folder was found.
                    if (InstallFolder == null)
                        throw PDFException.Create("7712");
                    return Path.Combine(InstallFolder, "winword.exe");
                }
            }

            public string ExcelExe
            {
                get
                {
                    if (InstallFolder == null)
                        throw PDFException.Create("7712");
                    return Path.Combine(InstallFolder, "excel.exe");
                }
            }

            public string PowerPointExe
            {
                get
                {
                    if (InstallFolder == null)
                        throw PDFException.Create("7712");
                    return Path.Combine(InstallFolder, "powerpnt.exe");
                }
            }

            public string PublisherExe
            {
                get
                {
                    if (InstallFolder == null)
                        throw PDFException.Create("7712");
                    return Path.Combine(InstallFolder, "mspub.exe");
                }
            }

            /// <summary>
            /// Versions 15 and later have two shared-folder candidates, earlier versions have one.
            /// </summary>
            public int FolderCount
            {
                get
                {
                    return (MajorVersion >= 15) ? 2 : 1;
                }
            }

            /// <summary>
            /// Cache states: null means nothing computed yet; an empty array means no folder for
            /// any index; an empty string in a slot records a failed lookup for that index.
            /// </summary>
            public string GetOfficeSharedFolder(int n)
            {
                string processModel;
                int folderCnt = FolderCount;
                if ((n < 0) || (n >= folderCnt))
                    return null;
                if (_sharedFolders != null)
                {
                    if (n >= _sharedFolders.Length)
                        return null;
                    string s = _sharedFolders[n];
                    if (s != null)
                        return (s.Length > 0) ? s : null;                       // cache failure to get folder
                }

                if (InstallFolder == null)
                {
                    _sharedFolders = new String[0];
                    return null;
                }
                // InstallFolder needs a trailing separator: for "C:\Program Files\Microsoft
                // Office\Office16\" this gives officeFolder "...\Office16" and versionFolder
                // "Office16". Without the separator the parent folder's name is used instead, and
                // that usually fails the "Office" test.
                string officeFolder = Path.GetDirectoryName(InstallFolder);
                string versionFolder = Path.GetFileName(officeFolder);
                if (versionFolder == null || !versionFolder.StartsWith("Office", StringComparison.OrdinalIgnoreCase))
                {
                    _sharedFolders = new String[0];
                    return null;
                }
                string sharedFolder;
                // For versions 15 and later, index 0 is built from the folder above officeFolder
                // plus "Microsoft Office\<client folder>", with the 32-bit client folder picked
                // for an x86 install or a 32-bit process not marked W6432.
                if (MajorVersion >= 15 && n <= 0)
                {
                    processModel = ((ProcessModel == Wow64.x86) || ((ProcessModel != Wow64.W6432) && (IntPtr.Size == 4))) ? "mso40win32client" : "mso40uiwin32client";
                    sharedFolder = Path.Combine(Path.GetDirectoryName(officeFolder), "Microsoft Office" + Path.DirectorySeparatorChar + processModel);
                }
                else
                {
                    processModel = "COMMONFILES";
                    // The Common Files environment variable is chosen by the registry view the
                    // install was found in.
                    switch (ProcessModel)
                    {
                        case Wow64.x86: processModel = "COMMONFILES(X86)"; break;
                        case Wow64.W6432: processModel = "CommonProgramW6432"; break;
                    }
                    string commonFilesFolder = SafeUtils.GetEnvironmentVariable(processModel);
                    if (commonFilesFolder == null)
                    {
                        // With one candidate the whole result is cached as missing; with two, only
                        // this index is marked failed, so the other index can still be resolved.
                        if (folderCnt <= 1)
                            _sharedFolders = new String[0];
                        else
                        {
                            if (_sharedFolders == null)
                                _sharedFolders = new String[folderCnt];
                            _sharedFolders[n] = String.Empty;
                        }
                        return null;
                    }
                    sharedFolder = commonFilesFolder;
                }
                if (_sharedFolders == null)
                    _sharedFolders = new String[folderCnt];
                // Example: a shared folder "C:\Common" and version folder "Office16" give
                // "C:\Common\microsoft shared\Office16", which is cached for index n.
                return _sharedFolders[n] = Path.Combine(sharedFolder, Path.Combine("microsoft shared", versionFolder));
            }
        }

        internal enum Wow64
        {
            None = 0,
            x86 = 1,
            W6432 = 2,
        }

        /// <summary>
        /// Clears every cached MSOfficeInfo, so the next GetOfficeInfo call reads the registry
        /// again.
        /// </summary>
        public static void ClearOfficeInfo()
        {
            Array.Clear(s_appVers, 0, s_appVers.Length);
        }

        /// <summary>
        /// Returns null for values outside the cache and for types with no executable name other
        /// than None. Otherwise it caches an MSOfficeInfo even when no install was found (folder
        /// null), so that result stands until ClearOfficeInfo.
        /// </summary>
        internal static MSOfficeInfo GetOfficeInfo(MSOfficeAppType app)
        {
            if ((int)app < 0 || (int)app >= s_appVers.Length)
                return null;
            MSOfficeInfo info = s_appVers[(int)app];
            if (info == null)
            {
                if ((app != MSOfficeAppType.None) && (GetAppFileName(app) == null))
                    return null;
                string exeFullName = null;
                string folder = GetAppFolder(app, ref exeFullName, out string version, out int majorVersion, out Wow64 wow64);
                info = new MSOfficeInfo(folder, version, majorVersion, wow64, app);
                s_appVers[(int)app] = info;
            }

            return info;
        }


        public static bool MSOfficeInstalled(MSOfficeAppType app)
        {
            string n = null;
            return GetMSOfficeFolder(app, ref n) != null;
        }

        public static string GetMSOfficeFolder(MSOfficeAppType app, ref string mainExeFullName)
        {
            // Returns the install folder; version, major number and registry view are discarded.
            return GetAppFolder(app, ref mainExeFullName, out _, out _, out _);
        }


        /// <summary>
        /// Returns the install folder; the registry version string comes out through secStr and the
        /// major number through majorVersion. wow64 records whether the folder came from the other
        /// registry view (x86 or W6432) or the default view (None).
        /// </summary>
        static string GetAppFolder(MSOfficeAppType app, ref string mainExeFullName, out string secStr, out int majorVersion, out Wow64 wow64)
        {
            secStr = null;
            majorVersion = 0;
            string subKeyName = GetAppFileName(app, out string regKeyS);
            string version;
            RegistryView regsView;
            string mainExeFullName0 = mainExeFullName;
            while (true)
            {
                //
                // First use default view.
                //
                version = GetClickToRunVersion(RegistryView.Default, regKeyS ?? "Common", subKeyName, ref mainExeFullName, ref secStr, ref majorVersion);
                // The other view is searched when the default view did not set the executable path
                // (the reference is still the caller's) and either found no folder or an
                // executable name is being looked for.
                if (ReferenceEquals(mainExeFullName, mainExeFullName0) && (version == null || subKeyName != null)
                 && ((regsView = GetMaxRegView()) != RegistryView.Default))
                {
                    string opath = GetClickToRunVersion(regsView, regKeyS ?? "Common", subKeyName, ref mainExeFullName, ref secStr, ref majorVersion);

                    // The other view's result is used when the default view found nothing or the
                    // other view set the executable path. Example: Word registered only in the
                    // 32-bit view of a 64-bit process comes back with wow64 = x86.
                    if (version == null || !ReferenceEquals(mainExeFullName, mainExeFullName0))
                    {
                        wow64 = (regsView == RegistryView.Registry32) ? Wow64.x86 : Wow64.W6432;
                        return opath;
                    }
                }

                // A second pass runs only when no folder was found under the application's own
                // key; it uses the "Common" key, and because regKeyS is then null the loop cannot
                // run a third time.
                if ((version != null) || (regKeyS == null))
                    break;
                //
                // We try general registry key. This should be rare case.
                //
                regKeyS = null;
            }
            wow64 = Wow64.None;
            return version;
        }

        [SecuritySafeCritical]
        [RegistryPermission(SecurityAction.Assert, Read = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office")]
        static string GetClickToRunVersion(RegistryView regsView, string regKey, string subKeyName, ref string fileFullName, ref string secStr, ref int majorVer)
        {
            int n;
            string[] verKeys =
            {
                "16.0", "15.0", "14.0", "12.0", "11.0", "10.0", "9.0",
            };
            RegistryKey regKeyBase, regKeyHklm;
            string dirStr;
            string exeFullName;
            string opath = null;
            // Parallel to verKeys: both arrays must keep the same order and length.
            int[] verInts = {16, 15, 14, 12, 11, 10, 9};
            for (n = 0; n < verKeys.Length; n++)
            {
                string sk = @"SOFTWARE\Microsoft\Office\" + verKeys[n] + @"\" + regKey + @"\InstallRoot";
                try
                {
                    using (regKeyBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regsView))
                    using (regKeyHklm = regKeyBase?.OpenSubKey(sk))
                    {
                        if (regKeyHklm != null)
                        {
                            dirStr = regKeyHklm.GetValue("PATH") as string;
                            if (dirStr != null)
                            {
                                exeFullName = null;
                                // When no version's folder holds the executable, the newest folder
                                // seen is returned with its version, and fileFullName is left as
                                // the caller passed it. Example: 16.0 lacks winword.exe and 14.0
                                // has it, so the 14.0 folder wins with major 14.
                                if (subKeyName == null || FileUtils.FileExists(exeFullName = Path.Combine(dirStr, subKeyName)))
                                {
                                    fileFullName = exeFullName;
                                    secStr = verKeys[n];
                                    majorVer = verInts[n];
                                    return dirStr;
                                }
                                // Record others version found; maybe someone will give us better version...
                                if (opath == null)
                                {
                                    secStr = verKeys[n];
                                    majorVer = verInts[n];
                                    opath = dirStr;
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            return opath;
        }
    }
}
