using System.ComponentModel;

namespace WebAlvetor.ABCpdf10
{
    /// <summary>
    /// The CSS media type to use.
    /// </summary>
    [Category("Settings"), Description("The CSS media type to use.")]
    public enum MediaType
    {
        /// <summary>
        /// Print.
        /// </summary>
        [Category("Settings")]
        Print,
        /// <summary>
        /// Screen.
        /// </summary>
        [Category("Settings")]
        Screen
    }
}
