namespace WebAlvetor.ABCpdf14.JavaScript
{
    /// <summary>
    /// Stand-in for the hidden string lookup that the JavaScript classes read their messages
    /// through (key.ToComString()). The table is not part of the source, so the lookup returns
    /// the key itself as a placeholder, never the text.
    /// </summary>
    internal static class ComStrings
    {
        internal static string ToComString(this int key)
        {
            return key.ToString();
        }
    }
}
