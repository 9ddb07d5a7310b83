/*
 * Pairs a disposable resource with an exception; Dispose disposes the resource when one is set and
 * leaves the exception untouched.
 */
using System;
namespace WebAlvetor.ABCpdf14.Internal.ManagedResource
{
    internal sealed class HandleResource : IDisposable
    {
        public enum Subtype : int { None = 0, File = 1 }
        public IDisposable Res;
        public Exception Exc;

        public HandleResource(IDisposable res, Exception exc)
        {
            Res = res;
            Exc = exc;
        }

        public void Dispose()
        {
            if (Res != null)
                Res.Dispose();
        }
    }
}
