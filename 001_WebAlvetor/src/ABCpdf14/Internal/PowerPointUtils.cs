/*
 * Reports the installed PowerPoint version, both as a Version and as file version info, by passing
 * the PowerPoint app type to MSOfficeUtils.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class PowerPointUtils
    {
        public static Version GetVersion()
        {
            return MSOfficeUtils.GetAppVersion(MSOfficeAppType.PowerPoint);
        }

        public static FileVersionInfo GetFileVersionInfo()
        {
            return MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.PowerPoint).FileVersion;
        }
    }
}
