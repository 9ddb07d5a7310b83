#nullable enable
namespace WebAlvetor.ABCpdf14.Internal.Docling;

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

/// <summary>
/// Handles a list or tuple of base classes or union of two object types which can be converted from a ClassRef.
/// </summary>
/// <typeparam name="BaseT">Base class Type.</typeparam>
/// <typeparam name="T1">Union class 1 type.</typeparam>
/// <typeparam name="T2">Union class 2 type.</typeparam>
/// <typeparam name="ClassRefT1">The ClassRef type for converting to/from T1.</typeparam>
/// <typeparam name="ClassRefT2">The ClassRef type for converting to/from T2.</typeparam>
internal sealed class DependentRefBaseUnionList<BaseT, T1, T2, ClassRefT1, ClassRefT2> : DependentRefListBase<BaseT>
    where BaseT : CachingDependentRef
    where T1 : BaseT where T2 : BaseT
    where ClassRefT1 : CachingDependentRef.IConvertToRef<T1> where ClassRefT2 : CachingDependentRef.IConvertToRef<T2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ClassRefT1 _classRef1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ClassRefT2 _classRef2;

    /// <summary>Create a new wrapper around an existing Python object.</summary>
    public DependentRefBaseUnionList(
        DocumentCache cache, PythonDependentRef.ByRefT byRef, 
        ref NewReference reference, in ClassRefT1 classRef1, in ClassRefT2 classRef2)
        : base(cache, byRef, ref reference)
    {
        // The converters are copied into fields because ToItem passes them by ref, letting a
        // converter keep state between items.
        _classRef1 = classRef1;
        _classRef2 = classRef2;
    }

    /// <summary>Create a new wrapper around an existing Python object, stealing the reference.</summary>
    public DependentRefBaseUnionList(
        DocumentCache cache, in NewReference reference, 
        in ClassRefT1 classRef1, in ClassRefT2 classRef2)
        : base(cache, in reference)
    {
        _classRef1 = classRef1;
        _classRef2 = classRef2;
    }

    /// <summary>Create a new wrapper around an existing Python object.</summary>
    public DependentRefBaseUnionList(
        DocumentCache cache, BorrowedReference reference,
        in ClassRefT1 classRef1, in ClassRefT2 classRef2)
        : base(cache, reference)
    {
        _classRef1 = classRef1;
        _classRef2 = classRef2;
    }


    /// <inheritdoc />
    protected override BaseT ToItem(BorrowedReference reference) => 
        CachingDependentRef.ConvertToRefBaseUnion<BaseT, T1, T2, ClassRefT1, ClassRefT2>(
            _cache, reference, ref _classRef1, ref _classRef2);
}
