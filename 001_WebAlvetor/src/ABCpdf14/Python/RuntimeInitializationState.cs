/*
 * Separate values 0x01 and 0x100 record automatic versus user initialization, and 0 means
 * uninitialized.
 */
namespace WebAlvetor.ABCpdf14.Python;

public enum RuntimeInitializationState : int
{
    Uninitialized = 0,
    AutoInitialized = 0x01,
    UserInitialized = 0x100
}
