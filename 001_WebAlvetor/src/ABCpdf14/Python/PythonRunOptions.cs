/*
 * Public struct that wraps an internal RunOptions value in field V.
 */
namespace WebAlvetor.ABCpdf14.Python;

using static Internal.PythonCore;

public struct PythonRunOptions
{
    internal RunOptions V;
}
