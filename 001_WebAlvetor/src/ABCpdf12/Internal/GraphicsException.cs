/*
 * Exception carrying only a message, raised by GeometryManager on bad input.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal
{
    sealed class GraphicsException : Exception
    {
        public GraphicsException(string message)
            : base(message)
        {
        }
    }
}
