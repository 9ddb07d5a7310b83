using System;

namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Types of adjustments when adding text markup information in an Annotation
/// </summary>
[Flags]
public enum TextMarkupAdjust {
    /// <summary>
    /// Ignore Quadpoints generation, just Adding markup information
    /// </summary>
    None = 0,
    /// <summary>
    /// Uses Acrobat's adjustment. There are situations when it needs to use Adobe's adjustment
    /// </summary>
    Adobe = 0x01,
    /// <summary>
    /// Uses the Rectangle of the annotation to construct QuadPoints
    /// </summary>
    Rect = 0x0100,
    /// <summary>
    /// The document page that this annotation is on has rotation set, So for AutoFrame some
    /// transformation is required.
    /// </summary>
    NoRotate = 0x010000,
    /// <summary>
    /// Combo is (RectNoRotate = Rect | NoRotate)
    /// </summary>
    RectNoRotate = Rect | NoRotate,
};
