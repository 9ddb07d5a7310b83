/*
 * Kinds of text markup, numbered from 0: underline, highlight, strike-out and squiggly.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
    internal enum TextMarkupTypeT
    {
        Underline,
        Highlight,
        StrikeOut,
        Squiggly,
    }
}
