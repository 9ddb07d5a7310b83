namespace WebAlvetor.ABCpdf14.Python;

using Internal.PythonCore;

/// <summary>
/// Wraps an internal RunOptions value.
/// </summary>
public struct PythonRunOptions
{
    internal RunOptions V;
}
