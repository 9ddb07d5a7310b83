/*
 * Wraps a Python node item and exposes its self_ref string and its children as a list of RefItem
 * wrappers, fetched through the accessor with the children field passed by ref. Disposal releases
 * the parent and children wrappers before the base wrapper, but only when the accessor's
 * HasRefFlags is nonzero.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.PythonNet.Runtime;
using BorrowedReference = WebAlvetor.PythonNet.Runtime.BorrowedReference;
using NewReference = WebAlvetor.PythonNet.Runtime.NewReference;

namespace WebAlvetor.ABCpdf14.Internal.Docling;
/// <summary>
/// Represents one node item.
/// </summary>
internal class NodeItem : CachingDependentRef
{
  public NodeItem(DocumentCache cache, in NewReference reference) : base(cache, in reference)
  {
  }

  public NodeItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
  {
  }

  /// <summary>
  /// Gets the self ref.
  /// </summary>
  public string? SelfRef => GetAttr<string?>("self_ref", null);

  /// <summary>
  /// The children, as references to the items.
  /// </summary>
  public DependentRefList<RefItem> Children => _accessor.GetAttrRefList(this, ref _children, 2, "children", _cache.RefItemClass);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private RefAccessor _accessor;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private RefItem _parent;

  /// <summary>
  /// Children passes this field by ref to GetAttrRefList together with the cache's RefItemClass;
  /// Dispose releases whatever it holds.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private DependentRefList<RefItem> _children;

  /// <inheritdoc />
  public override void Dispose()
  {
    if (_accessor.HasRefFlags != 0)
    {
      _parent?.Dispose();
      _children?.Dispose();
    }

    base.Dispose();
  }
}
