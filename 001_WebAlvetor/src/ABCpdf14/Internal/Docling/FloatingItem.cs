using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  /// <summary>
  /// Base for items that carry captions, footnotes, references and an image.
  /// </summary>
  internal class FloatingItem: DocItem {
    public FloatingItem(DocumentCache cache, in NewReference reference): base(cache, reference) {
    }
    public FloatingItem(DocumentCache cache, BorrowedReference reference): base(cache, reference) {
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] CachingDependentRef.RefAccessor _r;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] DependentRefList<RefItem> _captionsGrouped;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] DependentRefList<RefItem> _footnotesGrouped;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] DependentRefList<RefItem> _referencesGrouped;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] ImageRef _imageRef;

    public override void Dispose() {
      // The grouped lists and _imageRef are released only when reference flags are set.
      // The base release runs last, so children go before their parent reference.
      if (_r.HasRefFlags != 0) {
        _captionsGrouped?.Dispose();
        _footnotesGrouped?.Dispose();
        _referencesGrouped?.Dispose();
        _imageRef?.Dispose();
      }
      base.Dispose();
    }
  }
}
