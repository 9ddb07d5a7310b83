namespace WebAlvetor.ABCpdf14.Python
{
    /// <summary>
    /// Stand-in for the hidden message table the Python classes read their messages through
    /// (Mi_0.Msg(key)). The table is not part of the source, so each lookup returns the key itself
    /// as a placeholder, never the text.
    /// </summary>
    internal static class Mi_0
    {
        internal static string Msg(int key)
        {
            return key.ToString();
        }
    }
}
