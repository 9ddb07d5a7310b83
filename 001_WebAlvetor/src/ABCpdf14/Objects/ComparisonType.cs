using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Indicates the methodology to use when comparing two <see cref="PdfIndirectObject"/> instances.
/// </summary>
///<remarks>
/// <para>
/// Different responses may result by modification of this parameter. 
/// Some instances may require examining the Data contents to determine equality, while others require ID.
/// </para>
/// </remarks>
[Category("Settings")]
[Description("ComparisonType Enumeration.")]
[Flags]
public enum ComparisonType {
    /// <summary>
    /// Performs no comparison. All objects will be considered as unique entries in the document.
    /// </summary>
    [Category("Settings")]
    [Description("Nothing.")]
    None = 0,
    /// <summary>
    /// Considers the overall structure containment i.e. <see cref="Atoms.DictAtom"/> and <see cref="Atoms.StreamAtom"/>
    /// dependencies.
    /// </summary>
    [Category("Settings")]
    [Description("Consider Object.")]
    Object = 1,
    /// <summary>
    /// Considers uniqueness defined by Object ID (number and generation).
    /// </summary>
    [Category("Settings")]
    [Description("Consider ID.")]
    ID = unchecked((int)0x80000000),
    /// <summary>
    /// Considers uniqueness defined exclusively by Atom.
    /// </summary>
    [Category("Settings")]
    [Description("Consider Atom.")]
    Atom = 0x40000000,
    /// <summary>
    /// Considers uniqueness defined by Data; if no data exists for an instance, compare on Atom.
    /// </summary>
    [Category("Settings")]
    [Description("Consider Data.")]
    Data = 0x20000000,
};
