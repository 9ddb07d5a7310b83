/*
 * Wraps a Python page item and reads page_no as a long, passing -1 as the fallback to GetAttr.
 * Disposal releases the size and image wrappers before the base, only when the accessor's
 * HasRefFlags is nonzero, and skips either one if it is null.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.PythonNet.Runtime;
using BorrowedReference = WebAlvetor.PythonNet.Runtime.BorrowedReference;
using NewReference = WebAlvetor.PythonNet.Runtime.NewReference;

namespace WebAlvetor.ABCpdf14.Internal.Docling;
/// <summary>
/// Represents one page item.
/// </summary>
internal sealed class PageItem : CachingDependentRef
{
  public PageItem(DocumentCache cache, in NewReference reference) : base(cache, in reference)
  {
  }

  public PageItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
  {
  }

  /// <summary>
  /// Gets the page number.
  /// </summary>
  public long PageNo => GetAttr<long>("page_no", -1L);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private RefAccessor _accessor;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Size _size;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ImageRef? _image;

  /// <inheritdoc />
  public override void Dispose()
  {
    // This gates only the field wrappers; base.Dispose runs either way.
    if (_accessor.HasRefFlags != 0)
    {
      _size?.Dispose();
      _image?.Dispose();
    }

    base.Dispose();
  }
}
