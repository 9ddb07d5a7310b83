/*
 * Contract for filtering raw bytes, read with a given text encoding, into a FilterResult.
 */
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.BinaryFilter
{
	internal interface IBinaryFilter
	{
		FilterResult Filter(byte[] input, Encoding encoding);
	}
}
