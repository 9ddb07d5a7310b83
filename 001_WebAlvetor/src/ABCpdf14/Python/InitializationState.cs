/*
 * Python lifecycle stages with fixed values from Uninitialized = 0 to ShuttingDown = 3.
 */
namespace WebAlvetor.ABCpdf14.Python;

public enum InitializationState : int
{
    Uninitialized = 0,
    Initializing = 1,
    Initialized = 2,
    ShuttingDown = 3
}
