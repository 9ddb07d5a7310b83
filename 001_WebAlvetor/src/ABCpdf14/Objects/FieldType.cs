using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Types of <see cref="FormFieldAnnotation"/> controls.
/// </summary>
[Category("Settings")]
[Description("FieldType Enumeration.")]
public enum FieldType {
    /// <summary>
    /// <see cref="FormFieldAnnotation"/> that is a Push Button.
    /// </summary>
    [Category("Settings")]
    [Description("Pushbutton Type.")]
    Pushbutton = 0,
    /// <summary>
    /// <see cref="FormFieldAnnotation"/> that is a Check Box.
    /// </summary>
    [Category("Settings")]
    [Description("Checkbox Type.")]
    Checkbox = 1,
    /// <summary>
    /// <see cref="FormFieldAnnotation"/> that is a radio button.
    /// </summary>
    [Category("Settings")]
    [Description("Radio Type.")]
    Radio = 2,
    /// <summary>
    /// <see cref="FormFieldAnnotation"/> that is a text box.
    /// </summary>
    [Category("Settings")]
    [Description("Text Type.")]
    Text = 3,
    /// <summary>
    /// <see cref="FormFieldAnnotation"/> that is a list box.
    /// </summary>
    [Category("Settings")]
    [Description("List Type.")]
    List = 4,
    /// <summary>
    /// <see cref="FormFieldAnnotation"/> that is a combo box.
    /// </summary>
    [Category("Settings")]
    [Description("Combo Type.")]
    Combo = 5,
    /// <summary>
    /// <see cref="FormFieldAnnotation"/> that is a signature field.
    /// </summary>
    [Category("Settings")]
    [Description("Signature Type.")]
    Signature = 6,
    /// <summary>
    /// <see cref="FormFieldAnnotation"/> that is of unkown type.
    /// </summary>
    [Category("Settings")]
    [Description("Unknown Type.")]
    Unknown = 7
};
