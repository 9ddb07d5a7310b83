/*
 * Wraps a Python key-value item, built from either a new or a borrowed reference through the
 * FloatingItem base; disposal releases its graph wrapper only when the accessor's HasRefFlags is
 * nonzero, then disposes the base.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling;
/// <summary>
/// Represents one key-value item.
/// </summary>
internal sealed class KeyValueItem : FloatingItem
{
  public KeyValueItem(DocumentCache cache, in NewReference reference) : base(cache, in reference)
  {
  }

  public KeyValueItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
  {
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private RefAccessor _accessor;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private GraphData _graph;

  /// <inheritdoc />
  public override void Dispose()
  {
    // The graph wrapper is released only inside this gate, but base.Dispose runs either way.
    if (_accessor.HasRefFlags != 0)
    {
      _graph?.Dispose();
    }

    base.Dispose();
  }
}
