/*
 * A disposable object that exposes a Python BorrowedReference through BorrowedRef.
 */
using System;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Python;

internal interface IPythonDependentRef : IDisposable
{
    BorrowedReference BorrowedRef { get; }
}
