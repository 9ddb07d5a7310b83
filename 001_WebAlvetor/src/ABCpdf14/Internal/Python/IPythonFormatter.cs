/*
 * Reads and writes a PythonNetState from and to a stream, with the format left to each
 * implementation.
 */
using System.IO;
using WebAlvetor.PythonNet.Runtime.StateSerialization;

namespace WebAlvetor.ABCpdf14.Internal.Python;

internal interface IPythonFormatter
{
    PythonNetState Deserialize(Stream s);
    void Serialize(Stream s, PythonNetState o);
}
