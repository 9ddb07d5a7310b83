/*
 * Exposes Word's version and file version details, both read from the shared MSOfficeUtils Office
 * lookup for the Word app type.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf14.Internal;

[EditorBrowsable(EditorBrowsableState.Never)]
public static class WordUtils
{
  public static Version? GetVersion() => MSOfficeUtils.GetAppVersion(MSOfficeAppType.Word);

  public static FileVersionInfo? GetFileVersionInfo()
  {
    return MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.Word).FileVersion;
  }
}
