/*
 * Pairs a profile stream with its name; disposing releases the stream when one is present.
 */
using System;

namespace WebAlvetor.ABCpdf14.Exporters
{
    internal sealed class IccProfile : IDisposable
    {
        public System.IO.Stream Stream;
        public string Name;

        public void Dispose()
        {
            if (Stream != null)
            {
                Stream.Dispose();
            }
        }
    }
}
