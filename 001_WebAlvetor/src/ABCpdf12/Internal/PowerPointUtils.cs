/*
 * Reports the installed PowerPoint version in two forms, both looked up through the shared Office
 * utilities for the PowerPoint app type.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf12.Internal;

[EditorBrowsable(EditorBrowsableState.Never)]
public static class PowerPointUtils
{
    public static Version GetVersion()
    {
        return MSOfficeUtils.GetAppVersion(MSOfficeAppType.PowerPoint);
    }

    /// <summary>
    /// FileVersion is taken from the Office info record for the same app type.
    /// </summary>
    public static FileVersionInfo GetFileVersionInfo()
    {
        return MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.PowerPoint).FileVersion;
    }
}
