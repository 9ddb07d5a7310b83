/*
 * Implemented by types that write their own state into a SerInfo, given an integer context.
 */
namespace WebAlvetor.ABCpdf14.Internal.Python;

internal interface ISer
{
    void GetObjectData(SerInfo serializationInfo, int context);
}
