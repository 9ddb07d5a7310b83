/*
 * Disposable reference over either of two CachingDependentRef types, tied to a DocumentCache, with
 * an accessor for each type.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.Python;

namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal interface IRefUnion<T1, T2> : IPythonDependentRef, IDisposable
	where T1 : CachingDependentRef
	where T2 : CachingDependentRef
{
	DocumentCache Cache { get; }
	int TypeNum { get; }
	T1 AsType1 { get; }
	T2 AsType2 { get; }
}
