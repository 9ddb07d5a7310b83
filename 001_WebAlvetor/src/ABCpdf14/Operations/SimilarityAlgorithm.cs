using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// An enumeration, where each member specifies a choice of algorithm to compare images.
/// </summary>
[Category("Settings")]
[Description("The source type of operations.")]
public enum SimilarityAlgorithm {
    /// <summary>
    /// No algorithm
    /// </summary>
    None = 0,
    /// <summary>
    /// Peak-Signal-To-Noise ratio value.
    /// </summary>
    PeakSignalToNoise = 1,
    /// <summary>
    /// Structural similarity. This algorithm does not use color or exact pixel comparison.
    /// </summary>
    StructuralSimilarityIndexMeasure = 2
};
