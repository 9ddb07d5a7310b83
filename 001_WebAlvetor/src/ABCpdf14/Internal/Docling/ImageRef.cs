/*
 * Wraps one image reference. Mimetype and dpi are read on each access, while a size and a location
 * are child wrappers that Dispose releases, when _r has flags, before the base reference.
 */
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  internal sealed class ImageRef: CachingDependentRef {
    public ImageRef(DocumentCache cache, in NewReference reference): base(cache, reference) {
    }
    public ImageRef(DocumentCache cache, BorrowedReference reference): base(cache, reference) {
    }

    public string MimeType { get => GetAttr<string>(am.bkj(1512865848) /* "mimetype" */); }

    public long Dpi { get => GetAttr<long>(am.bkj(1512866064) /* "dpi" */, -1); }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] CachingDependentRef.RefAccessor _r;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] Size _size;
    /// <summary>
    /// The location is held as an IRefUnion of BaseUrl and PythonPath, so Dispose releases it the
    /// same way whichever of the two it holds.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] IRefUnion<BaseUrl, PythonPath> _location;

    public override void Dispose() {
      if (_r.HasRefFlags != 0) {
        _size?.Dispose();
        _location?.Dispose();
      }
      base.Dispose();
    }
  }
}
