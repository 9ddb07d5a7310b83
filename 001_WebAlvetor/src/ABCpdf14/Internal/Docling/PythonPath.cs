/*
 * Wraps a Python path object and lets it act as the second case of a two-way union with BaseUrl.
 * It reports type number 2, answers null as the first type and itself as the second, and exposes
 * its document cache through the union.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
internal class PythonPath : CachingDependentRef, IRefUnion<BaseUrl, PythonPath>, IPythonDependentRef, IDisposable
{
	DocumentCache? IRefUnion<BaseUrl, PythonPath>.Cache => _cache;

	int IRefUnion<BaseUrl, PythonPath>.TypeNum => 2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	BaseUrl? IRefUnion<BaseUrl, PythonPath>.AsType1 => null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	PythonPath IRefUnion<BaseUrl, PythonPath>.AsType2 => this;

	public PythonPath(DocumentCache cache, in NewReference reference)
		: base(cache, in reference)
	{
	}

	public PythonPath(DocumentCache cache, BorrowedReference reference)
		: base(cache, reference)
	{
	}
}
