/*
 * Selects the Python engine, either none or PythonNet.
 */
namespace WebAlvetor.ABCpdf14.Python;

public enum PythonEngineType
{
    None,
    PythonNet
}
