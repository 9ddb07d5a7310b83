/*
 * Exception type that carries only a message string and adds no other data.
 */
using System;
namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class RenderDeserializeException : Exception
	{
		public RenderDeserializeException(string msg)
			: base(msg)
		{
		}
	}
}
