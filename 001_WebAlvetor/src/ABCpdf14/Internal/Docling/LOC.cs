namespace WebAlvetor.ABCpdf.Language;

/// <summary>
/// Stand-in for the localized string table, which is not part of the source: each lookup returns its key
/// as a placeholder, never the text.
/// </summary>
internal static class LOC
{
    public static string MapString(int key) => key.ToString("X", System.Globalization.CultureInfo.InvariantCulture);
}
