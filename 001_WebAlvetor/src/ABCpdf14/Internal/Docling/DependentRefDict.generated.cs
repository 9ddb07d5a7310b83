#nullable enable
namespace WebAlvetor.ABCpdf14.Internal.Docling;

using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

/// <summary>
/// Bridge to a Python dictionary for CachingDependentRefs.
/// </summary>
internal sealed class DependentRefDict<KeyT, ValueT> : DependentRefDictBase<KeyT, ValueT>
    where ValueT : CachingDependentRef
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly BorrowedReference _valueClassRef;

    /// <summary>Create a new wrapper around an existing Python object.</summary>
    public DependentRefDict(
        DocumentCache cache, PythonDependentRef.ByRefT byRef, ref NewReference reference, BorrowedReference valueClassRef)
        : base(cache, byRef, ref reference)
    {
        // The class reference is borrowed, so the Python class must outlive this dict.
        _valueClassRef = valueClassRef;
    }

    /// <summary>Create a new wrapper around an existing Python object, stealing the reference.</summary>
    public DependentRefDict(
        DocumentCache cache, in NewReference reference, BorrowedReference valueClassRef)
        : base(cache, in reference)
    {
        _valueClassRef = valueClassRef;
    }
    
    /// <summary>Create a new wrapper around an existing Python object.</summary>
    public DependentRefDict(
        DocumentCache cache, BorrowedReference reference, BorrowedReference valueClassRef)
        : base(cache, reference)
    {
        _valueClassRef = valueClassRef;
    }
    
    
    /// <summary>
    /// Set the placeholder.
    /// </summary>
    public DependentRefDict<KeyT, ValueT> SetPlaceHolder(ValueT v)
    {
        // Setting a placeholder makes ContainsKey, Contains and Add cache it for found keys, and
        // TryGetValue then converts the real value on demand.
        _placeHolder = v;
        return this;
    }

    /// <inheritdoc />
    protected override ValueT? ToValue(BorrowedReference reference) => 
        CachingDependentRef.ConvertToRef<ValueT>(_cache, reference, _valueClassRef);
}
