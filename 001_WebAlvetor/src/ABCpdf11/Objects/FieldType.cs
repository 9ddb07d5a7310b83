using System.ComponentModel;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// FieldType Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("FieldType Enumeration.")]
    public enum FieldType
    {
        /// <summary>
        /// Pushbutton Type.
        /// </summary>
        [Category("Settings"), Description("Pushbutton Type.")]
        Pushbutton = 0,

        /// <summary>
        /// Checkbox Type.
        /// </summary>
        [Category("Settings"), Description("Checkbox Type.")]
        Checkbox,

        /// <summary>
        /// Radio Type.
        /// </summary>
        [Category("Settings"), Description("Radio Type.")]
        Radio,

        /// <summary>
        /// Text Type.
        /// </summary>
        [Category("Settings"), Description("Text Type.")]
        Text,

        /// <summary>
        /// List Type.
        /// </summary>
        [Category("Settings"), Description("List Type.")]
        List,

        /// <summary>
        /// Combo Type.
        /// </summary>
        [Category("Settings"), Description("Combo Type.")]
        Combo,

        /// <summary>
        /// Signature Type.
        /// </summary>
        [Category("Settings"), Description("Signature Type.")]
        Signature,

        /// <summary>
        /// Unknown Type.
        /// </summary>
        [Category("Settings"), Description("Unknown Type.")]
        Unknown
    }
}
